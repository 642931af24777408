/*
 * File helpers for text, bytes and JSON, plus file MD5 and running a shell command. Writes go
 * through CreateDirectory first so the target's parent folder exists. Text reads and JSON saves
 * use UTF-8. ReadFile and DeleteFile tolerate a missing file, while the other reads let IO
 * exceptions through.
 */
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Galvivel.Windows.Common
{
    /// <summary>
    /// 文件工具类
    /// </summary>
    public static class FileUtil
    {
        /// <summary>
        /// 保存文本文件（目录不存在时创建）
        /// </summary>
        public static void SaveTextFile(string text, string path, Encoding encoding)
        {
            CreateDirectory(path);
            // An existing file is overwritten.
            File.WriteAllText(path, text, encoding);
        }

        public static string ReadFileString(string path)
        {
            return File.ReadAllText(path, Encoding.UTF8);
        }

        /// <summary>
        /// 文件MD5（小写十六进制）
        /// </summary>
        public static string GetFileMd5(string path)
        {
            using (var md5 = MD5.Create())
            using (var stream = File.OpenRead(path))
            {
                // The hash is computed from a stream rather than a loaded buffer, and the format
                // matches EncriptUtil.GetMD5String.
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLower();
            }
        }

        public static void DeleteFile(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// 以json格式保存对象
        /// </summary>
        public static void SaveFile(string path, object content)
        {
            // This overload takes the path first, the reverse of the byte[] overload.
            SaveTextFile(JsonConvert.SerializeObject(content), path, Encoding.UTF8);
        }

        public static void SaveFile(byte[] content, string path)
        {
            CreateDirectory(path);
            File.WriteAllBytes(path, content);
        }

        /// <summary>
        /// 读取json文件为对象
        /// </summary>
        public static T ReadFile<T>(string path)
        {
            // A missing file gives default(T), which is null for reference types; invalid JSON
            // throws from the deserializer.
            return File.Exists(path) ? JsonConvert.DeserializeObject<T>(ReadFileString(path)) : default(T);
        }

        /// <summary>
        /// 在指定目录执行命令
        /// </summary>
        public static void RunCommand(string workingDirectory, string arguments)
        {
            // /c makes cmd exit after running the arguments. Output is not redirected and no
            // window is shown.
            var startInfo = new ProcessStartInfo("cmd.exe", "/c " + arguments)
            {
                WorkingDirectory = workingDirectory,
                UseShellExecute = false,
                CreateNoWindow = true
            };
            using (var process = Process.Start(startInfo))
            {
                // The caller blocks until the command finishes; there is no timeout.
                process.WaitForExit();
            }
        }

        /// <summary>
        /// base64字符串保存为图片文件
        /// </summary>
        public static void SaveBase64StringToImg(string base64, string path)
        {
            SaveFile(Convert.FromBase64String(base64), path);
        }

        private static void CreateDirectory(string path)
        {
            // Relative paths resolve against the current directory, so a bare file name checks the
            // current directory, which already exists.
            var dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
        }
    }
}
