// STAND-IN: the Yinhai medical-insurance COM components (yh_gxyb / yh_sxyb and their late-bound ProgID
// "YinHai.XJ.Actual.Interface.New"), which need Windows COM and a card reader. Mono has no COM, so the client's
// App.config maps the ProgID to COClass_n_yh_interface_newClass here. A card read returns the card in the "reader":
// the first entry of insurance-cards.json beside this assembly.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;

namespace interop.yh_gxyb_20250804
{
    /// <summary>
    /// 银海接口组件
    /// </summary>
    public class COClass_n_yh_interface_newClass
    {
        /// <summary>
        /// 读卡：infno 1401（读卡并校验密码）
        /// </summary>
        public void gxyb_call(string infno, string input, ref string output)
        {
            output = YinHaiCard.Call(infno);
        }

        public void yh_interface_destroy()
        {
        }
    }

    internal static class YinHaiCard
    {
        public static string Call(string infno)
        {
            var now = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            var reply = new JObject { ["infcode"] = -1, ["inf_refmsgid"] = now, ["refmsg_time"] = now, ["respond_time"] = now };
            if (infno != "1401")
            {
                reply["err_msg"] = "不支持的交易：" + infno;
                return reply.ToString(Formatting.None);
            }
            var path = Path.Combine(Path.GetDirectoryName(typeof(YinHaiCard).Assembly.Location), "insurance-cards.json");
            var cards = File.Exists(path) ? JArray.Parse(File.ReadAllText(path)) : new JArray();
            if (cards.Count == 0)
            {
                reply["err_msg"] = "读卡器中没有卡";
                return reply.ToString(Formatting.None);
            }
            var card = (JObject)cards[0];
            reply["infcode"] = 0;
            reply["err_msg"] = "";
            reply["output"] = new JObject
            {
                ["mdtrt_cert_type"] = card["mdtrt_cert_type"],
                ["mdtrt_cert_no"] = card["card_no"],
                ["card_sn"] = card["card_sn"],
                ["psn_cert_type"] = card["psn_cert_type"],
                ["certno"] = card["certno"],
                ["psn_name"] = card["psn_name"],
                ["baseinfo"] = card
            };
            return reply.ToString(Formatting.None);
        }
    }
}

namespace interop.yh_sxyb_20231008
{
    /// <summary>
    /// 银海山西医保接口组件
    /// </summary>
    public class CoClass_n_yh_interfaceClass
    {
        public void yh_call(string inData, ref string outData, ref int appcode, ref string appmsg)
        {
            var infno = (string)JObject.Parse(inData)["infno"];
            outData = interop.yh_gxyb_20250804.YinHaiCard.Call(infno);
            appcode = (int)JObject.Parse(outData)["infcode"];
            appmsg = (string)JObject.Parse(outData)["err_msg"];
        }
    }
}
