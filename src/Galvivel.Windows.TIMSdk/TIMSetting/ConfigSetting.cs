/*
 * Builds the SDK's startup settings: two folders under the application directory, one for
 * persisted config and one for logs, plus default-constructed app info and runtime options. The
 * constructor sets the paths before it creates the folders. CreatePath only traces its failures,
 * so construction still succeeds when a folder cannot be made.
 */
using System;
using System.Diagnostics;
using System.IO;
using Galvivel.Windows.Common;

namespace Galvivel.Windows.TIMSdk.TIMSetting
{
    public class ConfigSetting
    {
        public ConfigSetting()
        {
            sdkConfig = new SdkConfig
            {
                kTIMSdkConfigConfigFilePath = Path.Combine(CommonUtils.GetApplicationDirectory(), "TIMConfig"),
                kTIMSdkConfigLogFilePath = Path.Combine(CommonUtils.GetApplicationDirectory(), "TIMLogs")
            };

            // Directory creation must follow the assignments above, because CreatePath reads the
            // paths that were just set.
            CreatePath(sdkConfig.kTIMSdkConfigConfigFilePath);
            CreatePath(sdkConfig.kTIMSdkConfigLogFilePath);

            // New SdkInfo and TIMSetConfig instances hold type defaults: id 0, null strings and
            // objects, false flags.
            sdkInfo = new SdkInfo();
            tIMSetConfig = new TIMSetConfig();
        }




        /// <summary>
        /// Any exception, such as missing permission or an invalid path, is written to Trace and
        /// swallowed, so the caller never sees the failure.
        /// </summary>
        private void CreatePath(string path)
        {
            try { 
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }



        public SdkInfo sdkInfo { get; set; }

        public SdkConfig sdkConfig { get; set; }

        public TIMSetConfig tIMSetConfig { get; set; }
    }
}
