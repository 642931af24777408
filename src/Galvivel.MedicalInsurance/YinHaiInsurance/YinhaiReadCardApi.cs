/*
 * Defines the JSON request and response shapes for a card-reading component, plus a static gateway
 * that calls it. CallBusiness serializes a YinhaiShanxiApiInData and passes the text to yh_call,
 * which creates a fresh interop COM object for each call. When the component's code is zero or
 * above, it deserializes the returned JSON into YinhaiShanxiApiOutData; otherwise it returns null.
 * RegYinHaiDll and Init only check prerequisites: that regsvr32 is present and that the ProgID
 * resolves to a COM type. The P/Invoke declarations expose native card-reader and transport
 * functions directly to callers.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using interop.yh_sxyb_20231008;
using Galvivel.Windows.Common;
using Newtonsoft.Json;
using NLog;


namespace Galvivel.MedicalInsurance.YinHaiInsurance
{
  /// <summary>
  /// Request sent to the component; the property names are the JSON keys, so renaming one changes
  /// what the component receives.
  /// </summary>
  public class YinhaiShanxiApiInData
  {
    public string trns_type { get; set; }
    public string read_way { get; set; }
    public string medins_no { get; set; }
    public string fixmedins_name { get; set; }
    public string businessType { get; set; }
    public string opter { get; set; }
    public string opter_name { get; set; }
    public string opter_type { get; set; }
    public string dept_no { get; set; }
    public string dept_name { get; set; }
    public string mdtrtarea_admvs { get; set; }
    public string infver { get; set; }
    /// <summary>
    /// The only non-string field here, so its text form is decided by the serializer rather than by
    /// the caller.
    /// </summary>
    public DateTime inf_time { get; set; }
    public string dev_no { get; set; }
    public string begntime { get; set; }
    public string sign_no { get; set; }
    public string dev_safe_info { get; set; }
    public string cainfo { get; set; }
    public string signtype { get; set; }
  }
  /// <summary>
  /// Response envelope; output holds the card data and stays null when the JSON carries no output
  /// object.
  /// </summary>
  public class YinhaiShanxiApiOutData
  {
    public int infcode { get; set; }
    public string inf_refmsgid { get; set; }
    public string refmsg_time { get; set; }
    public string respond_time { get; set; }
    public string err_msg { get; set; }
    public YinhaiShanxiApiOutput output { get; set; }
  }
  public class YinhaiShanxiApiOutput
  {
    public string mdtrt_cert_type { get; set; }
    public string mdtrt_cert_no { get; set; }
    public string card_sn { get; set; }
    public string pw_ec_token { get; set; }
    public YinhaiShanxiApiOutDataBaseinfo baseinfo { get; set; }
    /// <summary>
    /// One entry per insurance record; the list stays null rather than empty when the key is
    /// absent.
    /// </summary>
    public System.Collections.Generic.List<YinhaiShanxiApiOutDataInsuinfo> insuinfo { get; set; }
    public System.Collections.Generic.List<YinhaiShanxiApiOutDataIdetinfo> idetinfo { get; set; }

  }
  public class YinhaiShanxiApiOutDataBaseinfo
  {
    /// <summary>
    /// These JsonProperty names equal the property names, which keeps the JSON keys fixed even if a
    /// property is later renamed.
    /// </summary>
    [JsonProperty("psn_no")]
    public string psn_no { get; set; }
    [JsonProperty("psn_cert_type")]
    public string psn_cert_type { get; set; }
    [JsonProperty("certno")]
    public string certno { get; set; }
    [JsonProperty("psn_name")]
    public string psn_name { get; set; }
    [JsonProperty("gend")]
    public string gend { get; set; }
    [JsonProperty("naty")]
    public string naty { get; set; }
    [JsonProperty("brdy")]
    public string brdy { get; set; }
    /// <summary>
    /// Nullable, so a response without age leaves it null instead of 0.
    /// </summary>
    [JsonProperty("age")]
    public decimal? age { get; set; }
    [JsonProperty("exp_content")]
    public YinhaiShanxiApiOutDataBaseinfoExpContent exp_content { get; set; }
  }
  public class YinhaiShanxiApiOutDataBaseinfoExpContent
  {
    [JsonProperty("business_token")]
    public string business_token { get; set; }
  }
  public class YinhaiShanxiApiOutDataInsuinfo
  {
    /// <summary>
    /// A plain decimal, so an absent balc stays 0 and cannot be told apart from a real zero
    /// balance.
    /// </summary>
    [JsonProperty("balc")]
    public decimal balc { get; set; }
    [JsonProperty("insutype")]
    public string insutype { get; set; }
    [JsonProperty("psn_type")]
    public string psn_type { get; set; }
    [JsonProperty("psn_insu_stas")]
    public string psn_insu_stas { get; set; }
    [JsonProperty("psn_insu_date")]
    public string psn_insu_date { get; set; }
    [JsonProperty("paus_insu_date")]
    public string paus_insu_date { get; set; }
    [JsonProperty("cvlserv_flag")]
    public string cvlserv_flag { get; set; }
    [JsonProperty("insuplc_admdvs")]
    public string insuplc_admdvs { get; set; }
    [JsonProperty("emp_name")]
    public string emp_name { get; set; }

  }

  public class YinhaiShanxiApiOutDataIdetinfo
  {
    [JsonProperty("psn_idet_type")]
    public string psn_idet_type { get; set; }
    [JsonProperty("psn_type_lv")]
    public string psn_type_lv { get; set; }
    [JsonProperty("memo")]
    public string memo { get; set; }
    [JsonProperty("begntime")]
    public string begntime { get; set; }
    [JsonProperty("endtime")]
    public string endtime { get; set; }

  }
  public static class YinhaiReadCardApi
  {
    private static readonly ILogger logger = LogManager.GetCurrentClassLogger();
    // DLL 文件系统路径常量
    private const string DLLSystemDirPath32 = @"C:\Windows\System32\";
    private const string DLLSystemDirPath64 = @"C:\Windows\SysWOW64\";
    private static readonly string[] DllNameArray = new[]
    {
      "yh_sxyb.dll"
    };

    /// <summary>
    /// Not readonly, because Init repeats the lookup when this first one returned null.
    /// </summary>
    private static Type yh = Type.GetTypeFromProgID("YinHai.ShanXi.Interface");

    private static readonly object yhObject;

    /// <summary>
    /// Native code writes the reply into the builder's buffer, so the caller must give outputData
    /// enough capacity beforehand.
    /// </summary>
    [DllImport("NationECCode.dll")]
    public static extern int NationEcTrans(string url, string inputData, StringBuilder outputData);
    /// <summary>
    /// Each ref byte passes the address of a single byte, so a caller passing ref buf[0] lets the
    /// native side fill the whole array buf.
    /// </summary>
    [DllImport("sxsscard.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl, EntryPoint = "checkpin3")]
    public static extern bool checkpin3(int itype, int yxsybz, ref byte kh, ref byte shbzhm, ref byte bce013, ref byte readersn, ref byte errmsg);
    /// <summary>
    /// This import is StdCall while the other sxsscard.dll imports are Cdecl. Each must match how
    /// its export was built, or the stack is left unbalanced after the call.
    /// </summary>
    [DllImport("sxsscard.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, EntryPoint = "readcardbas")]
    public static extern bool readcardbas(int itype, string bae140, ref byte ksbm, ref byte fkdxzqh, ref byte shbzhm, ref byte kh, ref byte xm, ref byte expiredate, ref byte bce013, ref byte readersn, ref byte bcc001, ref byte aae140, ref byte aab301, ref byte errmsg);
    [DllImport("sxsscard.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl, EntryPoint = "readLast4", ExactSpelling = true)]
    public static extern bool readLast4(int itype, ref byte last4, ref byte errmsg);
    [DllImport("sxsscard.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl, EntryPoint = "readpsamid")]
    public static extern bool readpsamid(int itype, string last4, string errmsg);

    #region
    /// <summary>
    /// Only checks that regsvr32.exe exists in System32 or SysWOW64, and nothing is registered
    /// here. When neither exists, msg still names every DLL in DllNameArray.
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
          // 拼接 regsvr32 路径
          var path1 = DLLSystemDirPath32 + "regsvr32.exe";
          var path2 = DLLSystemDirPath64 + "regsvr32.exe";

          if (!File.Exists(path1) && !File.Exists(path2))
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

    /// <summary>
    /// GetTypeFromProgID returns null for an unregistered ProgID instead of throwing. As a result,
    /// this returns true even when yh is still null, and it returns false only if the lookup
    /// throws.
    /// </summary>
    public static bool Init(out string msg)
    {
      try
      {
        if (yh == null)
        {
          yh = Type.GetTypeFromProgID("YinHai.ShanXi.Interface");
        }

        msg = string.Empty;

        return true;
      }
      catch (COMException ex)
      {
        logger.Error(string.Format("COM Exception caught. ErrorCode: {0}, Message: {1}", ex.ErrorCode, ex.Message));
        msg = ex.Message;
        return false;
      }
      catch (Exception ex)
      {
        logger.Error(ex.Message);
        msg = ex.Message;
        return false;
      }
    }

    public static YinhaiShanxiApiOutData CallBusiness(YinhaiShanxiApiInData input)
    {
      var ls_out_data = string.Empty;
      var appcode = 0;
      var appmsg = string.Empty;

      // The bool from yh_call is ignored; success is judged from appcode alone, which the
      // component writes back by reference.
      string ls_in_data = ConvertUtil.SerializeObject(input);
      logger.Info("调用山西读卡组件输入：" + ls_in_data);
      yh_call(ls_in_data, ref ls_out_data, ref appcode, ref appmsg);

      if (appcode >= 0)
      {
        // Turns escaped quotes back into plain ones before parsing, so {\"infcode\":0} becomes
        // {"infcode":0}.
        var result = ls_out_data.Replace("\\\"", "\"");
        logger.Info("调用山西读卡组件输出：" + result);
        return ConvertUtil.DeserializeJsonToObject<YinhaiShanxiApiOutData>(result);
      }
      else
      {
        // A negative code is logged at Info level together with the component's message, and the
        // caller gets null, so callers need a null check.
        logger.Info($"调用山西读卡组件出错：{appcode}，{appmsg}");
        return null;
      }
    }

    /// <summary>
    /// 释放组件
    /// </summary>
    /// <returns></returns>
    public static bool yh_CHS_destroy()
    {
      // Exceptions are written to Trace and reported only as a false return.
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
    /// Builds a new CoClass_n_yh_interfaceClass on every call, so no component instance is kept
    /// between calls. An exception is logged and turned into false, and the return value is true
    /// only when appcode is zero or more.
    /// </summary>
    public static bool yh_call(string ls_in_data, ref string ls_out_data, ref int appcode, ref string appmsg)
    {
      try
      {
        var yhInterface = new CoClass_n_yh_interfaceClass();
        yhInterface.yh_call(ls_in_data, ref ls_out_data, ref appcode, ref appmsg);
        return appcode >= 0;
      }
      catch (Exception ex)
      {
        logger.Error($"调用银海组件出错：{ex.Message}");
        return false;
      }

    }
    /// <summary>
    /// 功能: 注册DLL文件
    /// </summary>
    /// <param name="regPath"></param>
    /// <param name="dllPath"></param>
    private static void RegDll(string regPath, string dllPath)
    {
      // UseShellExecute must be false for the output redirection to work, and /s keeps regsvr32
      // from showing dialogs.
      var startInfo = new ProcessStartInfo
      {
        FileName = regPath,
        Arguments = " /s " + dllPath,
        UseShellExecute = false,
        CreateNoWindow = true,
        RedirectStandardOutput = true,
        RedirectStandardError = true
      };

      // Waits for regsvr32 to exit, then reads all it printed and echoes it to the console;
      // standard error is printed only when it is non-empty.
      using (var process = Process.Start(startInfo))
      {
        process.WaitForExit();
        var standardOutput = process.StandardOutput.ReadToEnd();
        var standardError = process.StandardError.ReadToEnd();
        Console.WriteLine(standardOutput);
        if (!string.IsNullOrEmpty(standardError))
        {
          Console.Error.WriteLine(standardError);
        }
      }
    }
    #endregion
  }
}
