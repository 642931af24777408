/*
 * Declares a subclass that adds nothing to its NeusoftApi base.
 */
using System.Net.Http.Headers;
using System.Net.Http;
using Galvivel.Windows.Common;

namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance.PlcLoc
{
    public class JiLinApi : NeusoftApi
    {
    }
}
