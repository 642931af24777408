/*
 * Wraps a COM insurance interface and a set of native national-cipher exports behind static
 * methods. RegYinHaiDll registers the interface DLL through regsvr32. Init creates the COM object
 * from the ProgID and runs its initialisation, and yh_CHS_call and yh_CHS_destroy then reuse that
 * object through late-bound InvokeMember, so Init has to run first. SetKeys stores the key pair in
 * static fields that the signing, encryption and decryption wrappers read on every call.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using NLog;

namespace Galvivel.MedicalInsurance.YinHaiInsurance
{
  public static class YinhaiApi
  {
    private static readonly ILogger logger = LogManager.GetCurrentClassLogger();

    // DLL 文件系统路径常量
    private const string DLLSystemDirPath32 = @"C:\Windows\System32\";
    private const string DLLSystemDirPath64 = @"C:\Windows\SysWOW64\";
    /// <summary>
    /// Each name is looked up in System32 first, then SysWOW64, so adding a name here makes
    /// RegYinHaiDll try to register it too.
    /// </summary>
    private static readonly string[] DllNameArray = new[]
    {
      "yh_interface_chs.dll"
    };

    private static readonly Type yh = Type.GetTypeFromProgID("YinHai.CHS.InterfaceSCS");
    /// <summary>
    /// Set only by Init; yh_CHS_call and yh_CHS_destroy invoke on whatever instance it holds at the
    /// time.
    /// </summary>
    private static object yhObject;

    #region 国密算法加解密相关

    [DllImport("hsafsiyhsafe.dll", EntryPoint = "gm_ecb_encrypt_key@16", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern int gm_ecb_encrypt_key(byte[] pub_key, byte[] plain, int plain_len, byte[] cipher);

    [DllImport("hsafsiyhsafe.dll", EntryPoint = "gm_ecb_decrypt_key@16", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern int gm_ecb_decrypt_key(byte[] pub_key, byte[] cipher, int cipher_len, byte[] plain);

    [DllImport("hsafsitool.dll", EntryPoint = "gm_keygen@8", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern int gm_keygen(byte[] pub_key, byte[] prv_key);

    [DllImport("hsafsitool.dll", EntryPoint = "gm_sign_key@24", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern int gm_sign_key(byte[] userid, byte[] prv_key, byte[] pub_key, byte[] msg, int msg_len, byte[] singrs);

    [DllImport("hsafsitool.dll", EntryPoint = "gm_verify_key@20", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern int gm_verify_key(byte[] userid, byte[] pub_key, byte[] msg, int msg_len, byte[] singrs);

    /// <summary>
    /// Empty until SetKeys runs; the cipher wrappers encode whatever these fields hold at call
    /// time.
    /// </summary>
    private static string publicKey = ""; // 医社保公钥
    private static string privateKey = ""; // 医疗机构私钥

    #endregion

    #region 注册和接口相关

    /// <summary>
    /// Returns false if any DLL is missing or registering it throws, but the loop still goes on
    /// with the remaining names. msg gets one "未找到文件name;" entry per missing file, and a throw adds
    /// nothing to msg.
    /// </summary>
    public static bool RegYinHaiDll(out string msg)
    {
      msg = "";
      var blResult = true; // 函数执行结果
      // 遍历DLL文件
      for (int i = 0; i < DllNameArray.Length; i++)
      {
        try
        {
          // 拼接 DLL 文件路径
          var path1 = DLLSystemDirPath32 + DllNameArray[i];
          var path2 = DLLSystemDirPath64 + DllNameArray[i];
          if (File.Exists(path1))
          {
            RegDll(path1); // 注册 DLL
          }
          else if (File.Exists(path2))
          {
            RegDll(path2); // 注册 DLL
          }
          else
          {
            blResult = false;
            msg = msg + "未找到文件" + DllNameArray[i] + ";";
          }
        }
        catch (Exception)
        {
          blResult = false;
        }
      }
      return blResult;
    }

    public static bool Init(out string msg)
    {
      int appcode = -1;
      msg = string.Empty;

      // The array is both input and output: because the modifiers mark both slots as by-reference,
      // InvokeMember writes the component's code and message back into inargs[0] and inargs[1].
      object[] inargs = new object[2];
      inargs[0] = appcode;
      inargs[1] = msg;

      // 创建对象
      yhObject = Activator.CreateInstance(yh);

      System.Reflection.ParameterModifier modifier = new System.Reflection.ParameterModifier(2);
      modifier[0] = true;
      modifier[1] = true;

      System.Reflection.ParameterModifier[] modifiers = { modifier };

      // 调用初始化方法
      yh.InvokeMember(
           "yh_CHS_init", System.Reflection.BindingFlags.InvokeMethod,
           null, yhObject, inargs, modifiers,
           System.Globalization.CultureInfo.CurrentCulture, null);
      string appcodeStr = inargs[0].ToString(), appmsg = inargs[1].ToString();


      // Only a negative code fails; for example, -1 returns false with the component's message,
      // while zero or any positive code returns true with msg left empty.
      if (Convert.ToInt32(appcodeStr) < 0)
      {
        msg = appmsg;
        return false;
      }
      else
      {
        return true;
      }
    }

    /// <summary>
    /// 释放组件
    /// </summary>
    /// <returns></returns>
    public static bool yh_CHS_destroy()
    {
      try
      {
        // 调用方法
        yh.InvokeMember(
            "yh_CHS_destroy", System.Reflection.BindingFlags.InvokeMethod,
            null, yhObject, null);
        return true;
      }
      catch (Exception ex)
      {
        Trace.Write(ex.Message);
        return false;
      }
    }

    /// <summary>
    /// Only the third slot is marked by-reference, so output is replaced with the text written back
    /// into outargs[2]; exceptions from the COM call are not caught here.
    /// </summary>
    public static void yh_CHS_call(string infno, string input, ref string output)
    {
      object[] outargs = { infno, input, output };
      // 创建参数修改器
      System.Reflection.ParameterModifier modifier = new System.Reflection.ParameterModifier(3);
      modifier[0] = false;
      modifier[1] = false;
      modifier[2] = true;
      System.Reflection.ParameterModifier[] modifiers = { modifier };
      // 调用交易方法
      yh.InvokeMember(
           "yh_CHS_call", System.Reflection.BindingFlags.InvokeMethod,
           null, yhObject, outargs, modifiers,
           System.Globalization.CultureInfo.CurrentCulture, null);
      output = outargs[2].ToString();
    }

    /// <summary>
    /// 功能: 注册DLL文件
    /// </summary>
    /// <param name="dllPath"></param>
    private static void RegDll(string dllPath)
    {
      // /s suppresses regsvr32's dialog boxes, and the quotes keep a path with spaces as one
      // argument.
      var procStartInfo = new ProcessStartInfo("Regsvr32.exe", "/s \"" + dllPath + "\"");
      var proc = new Process
      { StartInfo = procStartInfo };
      proc.Start();
    }

    #endregion

    /// <summary>
    /// 设置公私钥
    /// </summary>
    /// <param name="publicKeyParam">公钥</param>
    /// <param name="privateKeyParam">私钥</param>
    public static void SetKeys(string publicKeyParam, string privateKeyParam)
    {
      // A null key is stored as given and makes Encoding.UTF8.GetBytes throw in the next cipher
      // call.
      publicKey = publicKeyParam;
      privateKey = privateKeyParam;
    }

    /// <summary>
    /// 加签
    /// </summary>
    /// <param name="data">加签内容</param>
    /// <returns></returns>
    public static string gm_sign_key(string data)
    {

      var bPublicKey = Encoding.UTF8.GetBytes(publicKey);

      var bPrivateKey = Encoding.UTF8.GetBytes(privateKey);

      var sUserId = "";
      var bUserId = Encoding.UTF8.GetBytes(sUserId);
      var bMsg = Encoding.UTF8.GetBytes(data);
      // A positive return from the export counts as success; the 1024-byte buffer is then read as
      // UTF-8 with NUL padding removed, and any other return yields an empty string.
      var sgin_rs = new byte[1024];
      if (gm_sign_key(bUserId, bPrivateKey, bPublicKey, bMsg, bMsg.Length, sgin_rs) > 0)
      {
        return Encoding.UTF8.GetString(sgin_rs).Replace("\0", "").Trim();
      }

      return "";
    }


    /// <summary>
    /// 国密加密
    /// </summary>
    /// <param name="data">加密内容</param>
    /// <returns></returns>
    public static string gm_ecb_encrypt_key(string data)
    {

      var bPlainText = Encoding.UTF8.GetBytes(data);
      // The output buffer is the input length plus 2048 bytes; for example, 100 bytes of UTF-8
      // text gives a 2148-byte buffer. The unused trailing zeros are stripped before Trim.
      var bCipherText = new byte[bPlainText.Length + 2048];
      if (gm_ecb_encrypt_key(Encoding.UTF8.GetBytes(publicKey), bPlainText, bPlainText.Length, bCipherText) > 0)
      {
        return Encoding.UTF8.GetString(bCipherText).Replace("\0", "").Trim();
      }

      return "";

    }

    /// <summary>
    /// 国密解密
    /// </summary>
    /// <param name="data">解密内容</param>
    /// <returns></returns>
    public static string gm_ecb_decrypt_key(string data)
    {

      var bPublicKey = Encoding.UTF8.GetBytes(publicKey);
      var bCipherText = Encoding.UTF8.GetBytes(data);
      // The buffer is sized by the same length-plus-2048 rule as encryption, and the same
      // positive-return test applies.
      var bPlainText = new byte[bCipherText.Length + 2048];
      if (gm_ecb_decrypt_key(bPublicKey, bCipherText, bCipherText.Length, bPlainText) > 0)
      {
        return Encoding.UTF8.GetString(bPlainText).Replace("\0", "").Trim();
      }

      return "";
    }
  }
}
