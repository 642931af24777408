/*
 * Numbers inquiry roles from 1; the default value 0 matches no member.
 */
namespace Galvivel.Windows.Contract.Enums
{
    public enum InquiryUserRole
    {
        Doctor = 1,
        Pharmacy = 2,
        Unknown = 3
    }
}
