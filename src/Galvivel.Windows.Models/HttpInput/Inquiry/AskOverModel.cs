namespace Galvivel.Windows.Models.HttpInput.Inquiry
{
    /// <summary>评价模型</summary>
    public class AskOverModel
    {
        /// <summary>医生ID</summary>
        public string doctorId { get; set; }

        /// <summary>咨询记录ID</summary>
        public string recordId { get; set; }
    }
}
