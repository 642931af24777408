/*
 * Groups symmetric and asymmetric helpers built on System.Security.Cryptography and BouncyCastle.
 * It covers AES and DES for strings and files, chunked RSA public-key encryption, a repeating-key
 * XOR transform and MD5 hashing. String methods encode text as UTF-8 and ciphertext as Base64. The
 * AES paths all go through CreateAes, so output from AESEncrypt, AESEncryptFile and
 * AESEncryptBigFile can be reversed with the same key by AESDecrypt or AESDecryptFile.
 */
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Galvivel.Windows.Common
{
    /// <summary>
    /// 加解密工具类
    /// AES：ECB/PKCS7，密钥为字符串的UTF8字节，密文Base64；
    /// RSA：PKCS1，按密钥长度分段加密，密文Base64。
    /// </summary>
    public static class EncriptUtil
    {
        /// <summary>
        /// 数据中心下发文件与本地备份文件使用的AES密钥
        /// </summary>
        public const string FileAesKey = "BACKUP_AES_KEY16";

        /// <summary>
        /// XorEncrypt and XorDecrypt both use this fixed key, so each one reverses the other.
        /// </summary>
        private const string XorKey = "Galvivel";

        #region AES
        public static string AESEncrypt(string plainText, string key)
        {
            return Convert.ToBase64String(AESTransform(Encoding.UTF8.GetBytes(plainText), key, true));
        }

        public static string AESDecrypt(string cipherText, string key)
        {
            return Encoding.UTF8.GetString(AESTransform(Convert.FromBase64String(cipherText), key, false));
        }

        /// <summary>
        /// 加密文件，成功返回空字符串，否则返回错误信息
        /// </summary>
        public static string AESEncryptFile(string sourceFile, string key, string targetFile)
        {
            try
            {
                // The whole file is read into memory; AESEncryptBigFile produces the same output
                // by streaming.
                var data = AESTransform(File.ReadAllBytes(sourceFile), key, true);
                File.WriteAllBytes(targetFile, data);
                // An empty string signals success, so callers test the result against
                // string.Empty.
                return string.Empty;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// 流式加密大文件，成功返回空字符串，否则返回错误信息
        /// </summary>
        public static string AESEncryptBigFile(string sourceFile, string key, string targetFile)
        {
            try
            {
                // The using blocks dispose the CryptoStream first, which writes the final padded
                // block into target before target is closed.
                using (var aes = CreateAes(key))
                using (var source = File.OpenRead(sourceFile))
                using (var target = File.Create(targetFile))
                using (var crypto = new CryptoStream(target, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    source.CopyTo(crypto);
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// 解密文件内容
        /// </summary>
        public static byte[] AESDecryptFile(string path, string key = FileAesKey)
        {
            return AESTransform(File.ReadAllBytes(path), key, false);
        }

        private static Aes CreateAes(string key)
        {
            var aes = Aes.Create();
            // The UTF-8 key must be 16, 24 or 32 bytes long (for example, a 16-character ASCII key
            // gives AES-128); any other length throws here. ECB uses no IV, so none is set.
            aes.Key = Encoding.UTF8.GetBytes(key);
            aes.Mode = CipherMode.ECB;
            aes.Padding = PaddingMode.PKCS7;
            return aes;
        }

        private static byte[] AESTransform(byte[] data, string key, bool encrypt)
        {
            using (var aes = CreateAes(key))
            using (var transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor())
            {
                // The whole buffer is transformed in one call, which adds PKCS7 padding when
                // encrypting and removes it when decrypting.
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }
        #endregion

        #region RSA
        /// <summary>
        /// RSA公钥加密
        /// </summary>
        /// <param name="isPemKey">true：PEM或Base64(X.509)格式公钥；false：.NET XML格式公钥</param>
        public static string RsaEncryptByKey(string content, string publicKey, bool isPemKey = true)
        {
            return Convert.ToBase64String(RsaEncrypt(Encoding.UTF8.GetBytes(content), publicKey, isPemKey));
        }

        /// <summary>
        /// RSA加密文件，返回加密后的文件路径
        /// </summary>
        public static string RsaEncryptFile(string sourceFile, string publicKey, bool isPemKey = true)
        {
            // The output path is always source + ".rsa", and any existing file at that path is
            // overwritten.
            var targetFile = sourceFile + ".rsa";
            File.WriteAllBytes(targetFile, RsaEncrypt(File.ReadAllBytes(sourceFile), publicKey, isPemKey));
            return targetFile;
        }

        private static byte[] RsaEncrypt(byte[] data, string publicKey, bool isPemKey)
        {
            using (var rsa = new RSACryptoServiceProvider())
            {
                if (isPemKey)
                {
                    // Armor lines that start with "-----" are dropped, and the remaining lines are
                    // trimmed and joined. A bare single-line Base64 key passes through unchanged.
                    var base64 = string.Concat(publicKey.Split('\n').Select(l => l.Trim()).Where(l => !l.StartsWith("-----")));
                    // The bytes are parsed as an X.509 SubjectPublicKeyInfo; the cast fails for a
                    // key that is not RSA.
                    var key = (RsaKeyParameters)PublicKeyFactory.CreateKey(Convert.FromBase64String(base64));
                    rsa.ImportParameters(DotNetUtilities.ToRSAParameters(key));
                }
                else
                {
                    rsa.FromXmlString(publicKey);
                }
                // PKCS#1 v1.5 padding uses 11 bytes of each block. A 2048-bit key therefore takes
                // 245-byte chunks, so 500 bytes are split into 245, 245 and 10 bytes and produce 3
                // × 256 = 768 output bytes. Empty data yields empty output.
                int blockSize = rsa.KeySize / 8 - 11;
                var result = new List<byte>();
                for (int offset = 0; offset < data.Length; offset += blockSize)
                {
                    var block = data.Skip(offset).Take(blockSize).ToArray();
                    // Each chunk is encrypted on its own and the results are concatenated, so a
                    // decryptor must split the ciphertext by key size.
                    result.AddRange(rsa.Encrypt(block, false));
                }
                return result.ToArray();
            }
        }
        #endregion

        #region DES
        public static string DesEncrypt(string plainText, string key)
        {
            using (var des = CreateDes(key))
            using (var transform = des.CreateEncryptor())
            {
                var data = Encoding.UTF8.GetBytes(plainText);
                return Convert.ToBase64String(transform.TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string DesDecrypt(string cipherText, string key)
        {
            using (var des = CreateDes(key))
            using (var transform = des.CreateDecryptor())
            {
                var data = Convert.FromBase64String(cipherText);
                return Encoding.UTF8.GetString(transform.TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// DES：取密钥前8字节作为Key和IV
        /// </summary>
        private static DES CreateDes(string key)
        {
            // The key is padded with spaces to 8 characters, encoded as UTF-8 and cut to 8 bytes;
            // "abc" becomes "abc" plus five spaces. The same 8 bytes serve as both Key and IV.
            var keyBytes = Encoding.UTF8.GetBytes(key.PadRight(8)).Take(8).ToArray();
            var des = DES.Create();
            des.Key = keyBytes;
            des.IV = keyBytes;
            return des;
        }
        #endregion

        #region XOR
        public static string XorEncrypt(string plainText)
        {
            // A null input is treated as empty, which returns an empty string.
            return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(plainText ?? string.Empty)));
        }

        public static string XorDecrypt(string cipherText)
        {
            return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(cipherText ?? string.Empty)));
        }

        private static byte[] Xor(byte[] data)
        {
            var key = Encoding.UTF8.GetBytes(XorKey);
            // Byte i is XORed with key byte i mod key length; applying it twice restores the
            // input.
            return data.Select((b, i) => (byte)(b ^ key[i % key.Length])).ToArray();
        }
        #endregion

        #region MD5
        /// <summary>
        /// MD5（小写十六进制）
        /// </summary>
        public static string GetMD5String(string text, Encoding encoding = null)
        {
            using (var md5 = MD5.Create())
            {
                // Null text is hashed as empty, the encoding defaults to UTF-8, and the result is
                // 32 lowercase hex characters.
                var hash = md5.ComputeHash((encoding ?? Encoding.UTF8).GetBytes(text ?? string.Empty));
                return BitConverter.ToString(hash).Replace("-", "").ToLower();
            }
        }
        #endregion
    }
}
