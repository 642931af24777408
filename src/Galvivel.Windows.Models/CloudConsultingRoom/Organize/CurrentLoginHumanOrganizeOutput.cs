/*
 * Describes one organization linked to the logged-in person, with its province, city, district,
 * address and shop name.
 */
namespace Galvivel.Windows.Models.CloudConsultingRoom.Organize
{
    public class CurrentLoginHumanOrganizeOutput
    {
        public string caOrganizeAddress { get; set; }
        public string caOrganizeCity { get; set; }
        public string caOrganizeDistrict { get; set; }
        public string caOrganizeId { get; set; }
        public string caOrganizeName { get; set; }
        public string caOrganizeProvince { get; set; }
        public string organizeId { get; set; }
        public string shopName { get; set; }

        /// <summary>
        /// IsCurrentLoginOrganize is the only bool and the only PascalCase name here, so its
        /// serialized key differs in style from the others.
        /// </summary>
        public bool IsCurrentLoginOrganize { get; set; }
    }
}
