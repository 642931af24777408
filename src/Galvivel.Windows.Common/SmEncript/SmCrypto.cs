/*
 * Wraps BouncyCastle's SM4 and SM2 and builds message signing and payload encryption on them.
 * SMUtil.sign flattens a JObject into a sorted key=value string and signs it with SM2.
 * SMUtil.encrypt and decrypt first derive a data key by SM4-encrypting appId, then apply SM4 with
 * that key to the payload.
 */
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Asn1.GM;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Encoders;
using System;
using System.Linq;
using System.Text;

namespace Galvivel.Windows.Common.SmEncript
{
    /// <summary>
    /// 国密SM4（ECB/PKCS7）：密钥取字符串UTF8字节的前16字节，密文为大写十六进制
    /// </summary>
    public static class SM4Utils
    {
        public static string EncryptECB(string key, string plainText)
        {
            // A 5-byte input pads to one 16-byte block, giving 32 uppercase hex characters.
            return Hex.ToHexString(Transform(key, Encoding.UTF8.GetBytes(plainText), true)).ToUpper();
        }

        public static string DecryptECB(string key, string cipherText)
        {
            return Encoding.UTF8.GetString(Transform(key, Hex.Decode(cipherText), false));
        }

        private static byte[] Transform(string key, byte[] data, bool encrypt)
        {
            var cipher = CipherUtilities.GetCipher("SM4/ECB/PKCS7Padding");
            // The key is padded with '0' to 16 characters, UTF-8 encoded and cut to 16 bytes;
            // "abc" becomes "abc0000000000000".
            cipher.Init(encrypt, new KeyParameter(Encoding.UTF8.GetBytes(key.PadRight(16, '0')).Take(16).ToArray()));
            return cipher.DoFinal(data);
        }
    }

    /// <summary>
    /// 国密SM2签名（SM3摘要），私钥为十六进制，签名为Base64（DER）
    /// </summary>
    public static class SM2Util
    {
        public static string SignSm3WithSm2(string message, string userId, string privateKeyHex)
        {
            var curve = GMNamedCurves.GetByName("sm2p256v1");
            var domain = new ECDomainParameters(curve.Curve, curve.G, curve.N, curve.H);
            var signer = new SM2Signer();
            // The private key hex is parsed as a base-16 integer. The userId bytes enter the
            // signature, so a verifier must use the same ID.
            signer.Init(true, new ParametersWithID(new ECPrivateKeyParameters(new BigInteger(privateKeyHex, 16), domain), Encoding.UTF8.GetBytes(userId)));
            var data = Encoding.UTF8.GetBytes(message);
            signer.BlockUpdate(data, 0, data.Length);
            return Convert.ToBase64String(signer.GenerateSignature());
        }
    }
}

namespace Galvivel.Windows.Common
{
    using Galvivel.Windows.Common.SmEncript;

    /// <summary>
    /// 电子处方报文签名与加解密：
    /// 签名原文为按键名排序的“键=值&amp;”串（不含signData、encData，值为空的略过）后接“key=appSecret”，用SM2签名；
    /// 业务数据用SM4加密，密钥为 appId 用 appSecret 做SM4加密后十六进制的前16位
    /// </summary>
    public static class SMUtil
    {
        public static string sign(JObject body, string appSecret, string privateKey)
        {
            // Null and empty values, signData and encData are skipped. Names are sorted ordinally,
            // so uppercase names come before lowercase. String values are written raw and all
            // other values as compact JSON. For example, {"b":"x","a":1,"c":""} gives
            // "a=1&b=x&key=S".
            var text = string.Concat(body.Properties()
                .Where(p => p.Name != "signData" && p.Name != "encData" && p.Value.Type != JTokenType.Null && p.Value.ToString() != "")
                .OrderBy(p => p.Name, StringComparer.Ordinal)
                .Select(p => $"{p.Name}={(p.Value.Type == JTokenType.String ? (string)p.Value : p.Value.ToString(Newtonsoft.Json.Formatting.None))}&")) + "key=" + appSecret;
            // The signer always receives this fixed userId string.
            return SM2Util.SignSm3WithSm2(text, "1234567812345678", privateKey);
        }

        public static string encrypt(string json, string appId, string appSecret)
        {
            return SM4Utils.EncryptECB(DataKey(appId, appSecret), json);
        }

        public static string decrypt(string encData, string appId, string appSecret)
        {
            return SM4Utils.DecryptECB(DataKey(appId, appSecret), encData);
        }

        private static string DataKey(string appId, string appSecret)
        {
            // appId is SM4-encrypted under appSecret, and the first 16 uppercase hex characters
            // are kept. These are 16 ASCII characters, so they become the 16-byte key without
            // padding.
            return SM4Utils.EncryptECB(appSecret, appId).Substring(0, 16);
        }
    }
}
