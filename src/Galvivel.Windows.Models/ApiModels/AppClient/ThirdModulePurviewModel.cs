/*
 * One third-party module entry: code, name, remark and whether it is enabled.
 */
namespace Galvivel.Windows.Models.ApiModels.AppClient
{
    public class ThirdModulePurviewModel
    {
        public string code { get; set; }

        public string name { get; set; }

        public string remark { get; set; }

        public bool enable { get; set; }
    }
}
