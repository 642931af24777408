/*
 * Input that holds custom settings as a map from names to untyped values.
 */
using Galvivel.Windows.BaseModel;
using System.Collections.Generic;

namespace Galvivel.Windows.AppBusiness.Communication.Inputs.Common
{
    public class CustomSettingsInput
    {
        public Dictionary<string, object> customSettings { get; set; }
    }
}
