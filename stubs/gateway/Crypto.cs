// STAND-IN (gateway): the gateway's side of the client's EncriptUtil: AES ECB/PKCS7 with the key's UTF8 bytes and
// Base64 text; RSA PKCS#1 v1.5 in key-size blocks, public key handed out as Base64 X.509 (SubjectPublicKeyInfo).
using System.Security.Cryptography;
using System.Text;

namespace Galvivel.Gateway.Stub
{
    public static class Crypto
    {
        public static string AesEncrypt(string text, string key) => Convert.ToBase64String(Aes(Encoding.UTF8.GetBytes(text), key, true));

        public static string AesDecrypt(string text, string key) => Encoding.UTF8.GetString(Aes(Convert.FromBase64String(text), key, false));

        private static byte[] Aes(byte[] data, string key, bool encrypt)
        {
            using var aes = System.Security.Cryptography.Aes.Create();
            aes.Key = Encoding.UTF8.GetBytes(key);
            return encrypt ? aes.EncryptEcb(data, PaddingMode.PKCS7) : aes.DecryptEcb(data, PaddingMode.PKCS7);
        }

        /// <summary>新的RSA密钥对：(Base64公钥, Base64 PKCS#8私钥)</summary>
        public static (string publicKey, string privateKey) NewRsaKey()
        {
            using var rsa = RSA.Create(2048);
            return (Convert.ToBase64String(rsa.ExportSubjectPublicKeyInfo()), Convert.ToBase64String(rsa.ExportPkcs8PrivateKey()));
        }

        public static string RsaDecrypt(string base64, string privateKey)
        {
            using var rsa = RSA.Create();
            rsa.ImportPkcs8PrivateKey(Convert.FromBase64String(privateKey), out _);
            var data = Convert.FromBase64String(base64);
            int block = rsa.KeySize / 8;
            var plain = new List<byte>();
            for (int offset = 0; offset < data.Length; offset += block)
            {
                plain.AddRange(rsa.Decrypt(data.AsSpan(offset, Math.Min(block, data.Length - offset)).ToArray(), RSAEncryptionPadding.Pkcs1));
            }
            return Encoding.UTF8.GetString(plain.ToArray());
        }

        public static string Md5(byte[] data) => Convert.ToHexString(MD5.HashData(data)).ToLowerInvariant();

        public static string Md5(string text) => Md5(Encoding.UTF8.GetBytes(text));
    }
}
