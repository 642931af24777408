/*
 * Builds absolute endpoint addresses for the broker's HTTP calls by appending fixed relative paths
 * to one shared, settable base address.
 */
namespace Galvivel.Windows.Broker
{
    public static class BrokerApiUrl
    {
        /// <summary>
        /// Every property below reads this value at call time, so changing it redirects all
        /// endpoints at once. While it is null, each getter returns just the relative path, because
        /// C# string concatenation treats null as empty.
        /// </summary>
        public static string BaseUrl{get;set;}
        public static string LoginUrl => BaseUrl + "/vdcenter/vchfb/login";
        public static string QueryNodeIdByDeviceUniqueIdAndDataOwnerOrg=> BaseUrl + "/vdcenter/vchfb/queryNodeIdByDeviceUniqueIdAndDataOwnerOrg";
        public static string QueryNodeBaseInfoUrl => BaseUrl + "/vdcenter/vchfb/queryNodeBaseInfo";
        public static string QueryNodeDbVersionUrl => BaseUrl + "/vdcenter/vchfb/queryNodeDbVersion";
        public static string QueryNodeDbVersionListUrl => BaseUrl + "/vdcenter/vchfb/queryNodeDbVersionList";
        public static string ReportNodeConsumeFailureUrl => BaseUrl + "/vdcenter/vchfb/handleReportNodeDbDataChangeDownloadConsumeFailure";
        public static string QueryNodeDbDataChangeInfoUrl => BaseUrl + "/vdcenter/vchfb/queryNodeDbDataChangeInfo";
        public static string ReportDataChangeInfoUrl => BaseUrl + "/vdcenter/vchfb/reportDataChangeInfo";
        public static string ReportNodeDbStructureErrorUrl => BaseUrl + "/vdcenter/vchfb/reportNodeDbStructureError";
        public static string QueryNodeDbDataChangeInfoTotalNumForHttpUrl => BaseUrl + "/vdcenter/vchfb/queryNodeDbDataChangeInfoTotalNumForHttp";
        public static string QueryOffLineTimeByNodeIdUrl => BaseUrl + "/vdcenter/vchfb/queryOffLineTimeByNodeId";
        public static string ReportNodeDBBackUpUrl => BaseUrl + "/vdcenter/vchfb/reportNodeDbBackup";
        public static string QueryNodeDbVersionStructureById=>BaseUrl + "/vdcenter/vchfb/queryNodeDbVersionStructureById";
        /// <summary>
        /// These last three use path prefixes different from the vdcenter group above, but they
        /// still build on the same base address.
        /// </summary>
        public static string SaveBusinessMsgRecord => BaseUrl + "/yzsserver/bmr/saveBusinessMsgRecord";
        public static string AliyunSpeeckTokenUrl => BaseUrl + "/osssign/sign/getNlsToken";
        public static string GetStsTokenUrl => BaseUrl + "/osssign/sign/getStsToken";
    }
}
