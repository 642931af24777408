/*
 * Reads and writes objects as JSON files, located relative to the directory of the executing
 * assembly, using Newtonsoft.Json's streaming serializer. Three folder paths are built once, when
 * the type initializes, each ending in a separator so that file names can be appended directly.
 * The read overloads return default(T) when the file does not exist, rather than throwing. The
 * write overloads replace any existing file, and only the overload with a subfolder creates that
 * folder first.
 */
using Newtonsoft.Json;
using System.Reflection;
using System.IO;

namespace Galvivel.Windows.Common.Utils
{
    public class ConfigHelper
    {
        /// <summary>
        /// Ends with a separator, so the value looks like "&lt;app dir&gt;\ConfigFiles\" on
        /// Windows.
        /// </summary>
        public static readonly string ConfigFolder = Path.Combine(GetAppLocation(), "ConfigFiles") + Path.DirectorySeparatorChar;

        public static readonly string DatabaseDataFolder = Path.Combine(GetAppLocation(), "DbFiles") + Path.DirectorySeparatorChar;

        public static readonly string DataBackupFolder = Path.Combine(GetAppLocation(), "DataBackup") + Path.DirectorySeparatorChar;

        private static string GetAppLocation()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        public static T ReadConfig<T>(string fileName)
        {
            string filePath = Path.Combine(GetAppLocation(), fileName);
            // A missing file yields default(T): null for reference types, and a zero-valued
            // instance for structs.
            if (File.Exists(filePath))
            {
                var serializer = new JsonSerializer();
                using (StreamReader sr = new StreamReader(filePath))
                {
                    using (JsonReader reader = new JsonTextReader(sr))
                    {
                        return serializer.Deserialize<T>(reader);
                    }
                }
            }
            return default(T);
        }

        public static T ReadConfig<T>(string subPath, string fileName)
        {
            string filePath = Path.Combine(GetAppLocation(), subPath, fileName);
            if (File.Exists(filePath))
            {
                var serializer = new JsonSerializer();
                using (StreamReader sr = new StreamReader(filePath))
                {
                    using (JsonReader reader = new JsonTextReader(sr))
                    {
                        return serializer.Deserialize<T>(reader);
                    }
                }
            }
            return default(T);
        }

        public static void SaveConfig<T>(string fileName, T data)
        {
            var serializer = new JsonSerializer();
            // StreamWriter truncates an existing file, and it throws when the folder does not
            // exist; the nested usings flush the JSON writer before the stream closes.
            using (StreamWriter sw = new StreamWriter(Path.Combine(GetAppLocation(), fileName)))
            {
                using (JsonWriter writer = new JsonTextWriter(sw))
                {
                    serializer.Serialize(writer, data);
                }
            }
        }

        public static void SaveConfig<T>(string subPath, string fileName, T data)
        {
            var serializer = new JsonSerializer();
            string filePathWithFolder = Path.Combine(GetAppLocation(), subPath);
            // Creating the folder lets the first save under a new subPath succeed instead of
            // failing on the missing directory.
            if (!Directory.Exists(filePathWithFolder))
            {
                Directory.CreateDirectory(filePathWithFolder);
            }
            using (StreamWriter sw = new StreamWriter(Path.Combine(filePathWithFolder, fileName)))
            {
                using (JsonWriter writer = new JsonTextWriter(sw))
                {
                    serializer.Serialize(writer, data);
                }
            }
        }
    }
}
