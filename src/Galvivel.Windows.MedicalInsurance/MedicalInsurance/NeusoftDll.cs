using System.Text;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance
{
    public static class NeusoftDll
    {

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="msg"></param>
        [DllImport("SiInterface_hsf.dll", EntryPoint = "INIT")]
        public static extern int INIT(StringBuilder msg);


        //调用此接口功能函数
        /// <summary>
        /// 调用此接口功能函数
        /// </summary>
        /// <param name="inputData">功能函数输入</param>
        /// <param name="outputData">功能函数输出</param>
        [DllImport("SiInterface_hsf.dll", EntryPoint = "BUSINESS_HANDLE")]
        public static extern int BUSINESS_HANDLE(string inputData, StringBuilder outputData);

        //调用此接口功能函数
        /// <summary>
        /// 调用此接口功能函数 下载
        /// </summary>
        /// <param name="inputData">功能函数输入</param>
        /// <param name="outputData">功能函数输出</param>
        [DllImport("SiInterface_hsf.dll", EntryPoint = "BUSINESS_HANDLE")]
        public static extern int BUSINESS_HANDLEDownload(string inputData, [Out] byte[] outputData);

        //调用此接口功能函数
        /// <summary>
        /// 调用此接口功能函数 上传
        /// </summary>
        /// <param name="inputData">功能函数输入</param>
        /// <param name="outputData">功能函数输出</param>
        [DllImport("SiInterface_hsf.dll", EntryPoint = "BUSINESS_HANDLE")]
        public static extern int BUSINESS_HANDLEUpload(byte[] inputData, StringBuilder outputData);



        //调用此接口功能函数
        /// <summary>
        /// 处方上传
        /// </summary>
        /// <param name="url">服务地址</param>
        /// <param name="inputData">待上传处方数据</param>
        /// <param name="outputData">输出的交易返回报文</param>
        [DllImport("NationECCode.dll", EntryPoint = "NationEcTrans")]
        public static extern int NationEcTrans(string url, string inputData, StringBuilder outputData);


        #region  读卡证
        /// <summary>
        /// 横琴卡证初始化
        /// </summary>
        /// <param name="pInitInfo">输入数据</param>
        /// <param name="pOutBuff">返回错误信息</param>
        [DllImport("HeaSecReadInfo.dll", EntryPoint = "Init")]
        public static extern int HeaInit(StringBuilder pInitInfo, StringBuilder pOutBuff);

        /// <summary>
        /// 横琴获取读卡识别码
        /// </summary>
        /// <param name="pOutBuff">返回code和结果</param>
        [DllImport("HeaSecReadInfo.dll", EntryPoint = "GetClientID")]
        public static extern int HeaGetClientID(StringBuilder pOutBuff);

        /// <summary>
        /// 横琴读卡证
        /// </summary>
        /// <param name="pCardInfo">证件人信息</param>
        /// <param name="pBusiCardInfo"></param>
        [DllImport("HeaSecReadInfo.dll", EntryPoint = "ReadCardBas")]
        public static extern int ReadCardBas(StringBuilder pCardInfo, StringBuilder pBusiCardInfo);
        #endregion




    }
}
