/*
 * Runs the insurance module against a local MariaDB and the shared gateway host, covering settings
 * loading, login against seeded staff and institution rows, per-area calls through
 * InsuranceService.CallInsuranceApi, and the sync relay. The constructor seeds the database and
 * logs in once per process, so every test starts with the same account and institution loaded into
 * InsuranceContext.Instance. Tests that change shared settings (area, API URL, institution row,
 * DataSourceType) put them back in finally blocks and log in again, because later tests read that
 * same context.
 */
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common.Utils;
using Galvivel.Windows.Contract.Enums;
using Galvivel.Windows.MedicalInsurance.MedicalInsurance;
using Galvivel.Windows.Models.Database;
using Galvivel.Windows.Models.HttpInput.Login;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Galvivel.Windows.Tests
{
    /// <summary>
    /// 医保：设置、医保库（MariaDB）、各厂商的医保接口（医保中心为网关替身）、门诊/药房同步
    /// </summary>
    public class InsuranceTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this static flag is what keeps the
        /// database reseed and the login to one run per process.
        /// </summary>
        private static bool loggedIn;
        private const string PharmacyCode = "P22010000001";

        public InsuranceTests()
        {
            // Touching GatewayHost.Shared creates the shared gateway before any insurance call
            // needs it.
            TestConfig.Services();
            _ = GatewayHost.Shared;
            if (!loggedIn)
            {
                InsuranceConfigSettings.InitConfigSettings(InsuranceArea.JiLin, "1.0.0", 100);
                Assert.True(InsuranceDbService.Instance.InitializeDatabase());
                // One batch first empties both tables, then inserts a staff row and an institution
                // row. The #{name} placeholders are filled from each paramList entry. The staff
                // practitioner code matches the opter in Input, and '220100' matches its
                // insuplc_admdvs.
                var seeded = InsuranceDbService.Instance.H5ExceuteSqlModel(new H5SqlModel
                {
                    sqlModelList = new List<H5SqlDetailModel>
                    {
                        new H5SqlDetailModel { id = "clear", sqlType = 4, sqlTemplate = "delete from medical_person; delete from institution_setting;" },
                        new H5SqlDetailModel
                        {
                            id = "person", sqlType = 1,
                            sqlTemplate = "insert into medical_person(id,acc_no,acc_pwd,prac_psn_code,prac_psn_name,dept_code,is_del,create_time,update_time) values (#{id},#{acc_no},#{acc_pwd},#{code},#{name},'01',0,now(),now())",
                            paramList = new List<Dictionary<string, object>> { new Dictionary<string, object> { { "id", "p1" }, { "acc_no", "yb001" }, { "acc_pwd", "Yb@001" }, { "code", "D220100000001" }, { "name", "李药师" } } }
                        },
                        new H5SqlDetailModel
                        {
                            id = "institution", sqlType = 1,
                            sqlTemplate = "insert into institution_setting(id,insure_code,institution_code,institution_name,mdtrtarea_admvs,ins_app_id,ins_app_secret,ins_user_id,ins_password,ins_client_private_key,app_id,app_secret,private_key,is_del,create_time,update_time) values (#{id},#{code},#{code},#{name},'220100',#{insApp},#{insSecret},#{insUser},#{insPwd},#{insKey},#{epApp},#{epSecret},#{epKey},0,now(),now())",
                            paramList = new List<Dictionary<string, object>> { new Dictionary<string, object> {
                                { "id", "i1" }, { "code", PharmacyCode }, { "name", "城西大药房" }, { "insApp", "INSAPP0001" }, { "insSecret", "inssecret0001" }, { "insUser", "jl0001" }, { "insPwd", "Pwd@0001" },
                                { "insKey", "6990b14eb18d9609a22b2ead8739fb01f06fb1ddbf92b58a196a428a41443fda" }, { "epApp", "EPAPP0001" }, { "epSecret", "epsecret0001" },
                                { "epKey", "51f45d8bf500339378f5042cdaf23656821ac1d07adffc471506a9defdfb78f4" } } }
                        }
                    }
                });
                Assert.True(seeded.Success, seeded.Message);
                // Logging in with the seeded account fills InsuranceContext from the staff and
                // institution rows that the other tests assert on.
                Assert.True(new InsuranceService().DoLogin(new LoginInputModel { userName = "yb001", password = "Yb@001" }, UserLoginType.SuperDog).Success);
                loggedIn = true;
            }
        }

        /// <summary>
        /// Builds a call for CallInsuranceApi. operate_type selects the action and api_type the
        /// interface, which defaults to "1". A null input stays null rather than becoming an empty
        /// JObject, and the operator fields always match the seeded staff row.
        /// </summary>
        private static InsuranceApiInput Input(string area, string operate, string api = "1", string infno = null, object input = null, string subPath = null)
        {
            return new InsuranceApiInput
            {
                config = new Config { area = area, operate_type = operate, api_type = api, sub_path = subPath },
                common = new CommonInfo { infno = infno, opter = "D220100000001", opter_name = "李药师", insuplc_admdvs = "220100" },
                input = input == null ? null : JObject.FromObject(input)
            };
        }

        [Fact]
        public void Settings_SavedFileOverridesAppConfig_AndMapsInstitutionType()
        {
            // institutionType "1" is the value this test expects to map to DataSourceType.Clinic.
            var saved = new InsuranceSettingsModel { area = "GuangXi", institutionType = "1", insuranceApiUrl = "http://127.0.0.1:18181/insurance", electronicVoucherUrl = "ev", electronicPrescriptionUrl = "ep" };
            ConfigHelper.SaveConfig("UserConfig", "insuranceSettings.json", saved);
            try
            {
                // Passing InsuranceArea.Unknow lets the saved user file decide the area, so
                // GuangXi comes from the file and not from the argument.
                InsuranceConfigSettings.InitConfigSettings(InsuranceArea.Unknow, "1.0.0", 100);
                Assert.Equal(InsuranceArea.GuangXi, InsuranceContext.Instance.InsuranceSetting.Area);
                Assert.Equal(DataSourceType.Clinic, InsuranceContext.Instance.InsuranceSetting.DataSourceType);
                Assert.Equal("ep", InsuranceContext.Instance.InsuranceSetting.ElectronicPrescriptionUrl);
            }
            finally
            {
                // Deletes the saved file from the UserConfig folder beside the ConfigHelper
                // assembly, then re-inits for JiLin and logs in again so that the following tests
                // get the Pharmacy context back.
                File.Delete(Path.Combine(Path.GetDirectoryName(typeof(ConfigHelper).Assembly.Location), "UserConfig", "insuranceSettings.json"));
                InsuranceConfigSettings.InitConfigSettings(InsuranceArea.JiLin, "1.0.0", 100);
                new InsuranceService().DoLogin(new LoginInputModel { userName = "yb001", password = "Yb@001" }, UserLoginType.SuperDog);
            }
            // With the file gone, the prescription URL is the full endpoint under the insurance
            // address instead of the saved "ep".
            Assert.Equal(DataSourceType.Pharmacy, InsuranceContext.Instance.InsuranceSetting.DataSourceType);
            Assert.Equal("http://127.0.0.1:18181/insurance/epc/api", InsuranceContext.Instance.InsuranceSetting.ElectronicPrescriptionUrl);
        }

        [Fact]
        public void Database_LoginFillsContext_AndRecordsAreQueried()
        {
            // A failed login leaves the context from the earlier successful login in place, so the
            // institution values below still hold.
            Assert.False(new InsuranceService().DoLogin(new LoginInputModel { userName = "yb001", password = "wrong" }, UserLoginType.SuperDog).Success);
            Assert.Equal("INSAPP0001", InsuranceContext.Instance.InsuranceSetting.InsAppId);
            Assert.Equal(PharmacyCode, InsuranceContext.Instance.InsuranceSetting.InsureCode);

            // Batch results come back in InnerData as a dictionary keyed by each detail id. A
            // JArray parameter expands into the IN list, and "none" matches no row, so Single only
            // passes if the update touched exactly the one seeded person.
            var query = InsuranceDbService.Instance.H5ExceuteSqlModel(new H5SqlModel
            {
                sqlModelList = new List<H5SqlDetailModel>
                {
                    new H5SqlDetailModel { id = "rename", sqlType = 3, sqlTemplate = "update medical_person set dept_name='药房' where acc_no='yb001'" },
                    new H5SqlDetailModel { id = "persons", sqlType = 5, sqlTemplate = "select acc_no, dept_name from medical_person where acc_no in (#{accNos})", paramList = new List<Dictionary<string, object>> { new Dictionary<string, object> { { "accNos", new JArray("yb001", "none") } } } }
                }
            });
            Assert.True(query.Success, query.Message);
            var table = (System.Data.DataTable)((Dictionary<string, object>)query.InnerData)["persons"];
            Assert.Equal("药房", table.Rows.Cast<System.Data.DataRow>().Single()["dept_name"]);

            // 还没有机构设置（新装的药房）：照样登录，机构与应用信息为空
            void Institution(int isDel) => InsuranceDbService.Instance.H5ExceuteSqlModel(new H5SqlModel { sqlModelList = new List<H5SqlDetailModel> { new H5SqlDetailModel { id = "institution", sqlType = 3, sqlTemplate = "update institution_setting set is_del=" + isDel } } });
            // With the institution row marked deleted, login still succeeds but the app fields are
            // empty. The finally block restores the row and logs in again so the other tests see
            // INSAPP0001.
            Institution(1);
            try
            {
                Assert.True(new InsuranceService().DoLogin(new LoginInputModel { userName = "yb001", password = "Yb@001" }, UserLoginType.SuperDog).Success);
                Assert.Null(InsuranceContext.Instance.InsuranceSetting.InsAppId);
            }
            finally
            {
                Institution(0);
                new InsuranceService().DoLogin(new LoginInputModel { userName = "yb001", password = "Yb@001" }, UserLoginType.SuperDog);
            }
        }

        [Theory]
        [InlineData("JiLin")]
        [InlineData("GuangXi")]
        [InlineData("ShanXi")]
        public void CallInsuranceApi_EachArea_SignInReadCardPersonSettleVoucherPrescriptionAndFiles(string area)
        {
            // Clearing SignNo first lets the sign-in assertions below prove that a new number was
            // stored.
            InsuranceContext.Instance.InsuranceSetting.SignNo = string.Empty;
            Assert.True(InsuranceService.CallInsuranceApi(Input(area, "1")).Success);

            // 医保中心连不上：签到失败，不当作成功
            var centre = InsuranceContext.Instance.InsuranceSetting.InsuranceApiUrl;
            // Nothing listens on port 1, so sign-in must return the asserted error code and leave
            // SignNo empty instead of recording a failed sign-in.
            InsuranceContext.Instance.InsuranceSetting.InsuranceApiUrl = "http://127.0.0.1:1/insurance";
            try
            {
                Assert.Equal("WINlyb0006000003", InsuranceService.CallInsuranceApi(Input(area, "2")).ErrorCode);
                Assert.Empty(InsuranceContext.Instance.InsuranceSetting.SignNo ?? "");
            }
            finally
            {
                InsuranceContext.Instance.InsuranceSetting.InsuranceApiUrl = centre;
            }

            var signIn = InsuranceService.CallInsuranceApi(Input(area, "2"));
            Assert.Equal("", signIn.ErrorCode);
            var signNo = InsuranceContext.Instance.InsuranceSetting.SignNo;
            Assert.StartsWith("9001", signNo);
            // A second sign-in must keep the stored SignNo unchanged.
            InsuranceService.CallInsuranceApi(Input(area, "2"));
            Assert.Equal(signNo, InsuranceContext.Instance.InsuranceSetting.SignNo);

            var card = InsuranceService.CallInsuranceApi(Input(area, "3"));
            Assert.Equal("", card.ErrorCode);
            var cardOutput = JObject.FromObject(card.InnerData.output);
            // JiLin returns the card number in mdtrt_cert_no, while the other areas use certno.
            var certNo = (string)(area == "JiLin" ? cardOutput["mdtrt_cert_no"] : cardOutput["certno"]);

            // Sends the certificate number under both field names so that one payload works for
            // every area in the theory.
            var person = InsuranceService.CallInsuranceApi(Input(area, "6", "1", "1101", new { data = new { mdtrt_cert_type = "03", mdtrt_cert_no = certNo, certno = certNo } }));
            Assert.Equal("张三", (string)person.InnerData.output.baseinfo.psn_name);
            // A settlement with a 100 total is expected to report 70 as fund payment.
            var settle = InsuranceService.CallInsuranceApi(Input(area, "6", "1", "2102", new { data = new { psn_no = "22010000000000000001", medfee_sumamt = 100m } }));
            Assert.Equal(70m, (decimal)settle.InnerData.output.setlinfo.fund_pay_sumamt);
            // The unknown certificate number "000" must come back as the asserted person-lookup
            // error code.
            Assert.Equal("WINlyb0006000061", InsuranceService.CallInsuranceApi(Input(area, "6", "1", "1101", new { data = new { certno = "000" } })).ErrorCode);

            var voucher = InsuranceService.CallInsuranceApi(Input(area, "6", "2", "ec.query", new { ecQrCode = "EC0000000000000000000001" }));
            Assert.Equal("张三", (string)voucher.InnerData.output.userName);

            // The prescription interface takes a sub path, which Input places in config.sub_path.
            var prescription = InsuranceService.CallInsuranceApi(Input(area, "6", "3", "EP01", new { mdtrtCertType = "02", mdtrtCertNo = certNo }, "/rxInfoVerify"));
            Assert.Equal(0, prescription.InnerData.infcode);
            Assert.StartsWith("RX", (string)prescription.InnerData.output.hiRxno);

            // The upload returns file_qury_no, which the download then uses as a key. The download
            // names its file after the area so that theory rows never overwrite each other.
            var uploaded = InsuranceService.CallInsuranceApi(Input(area, "6", "4", "9101", new { fsUploadIn = new { @in = Convert.ToBase64String(new byte[] { 1, 2, 3 }), filename = "a.zip", fixmedins_code = PharmacyCode } }));
            string queryNo = uploaded.InnerData.output.file_qury_no;
            var downloaded = InsuranceService.CallInsuranceApi(Input(area, "6", "5", "9102", new { fsDownloadIn = new { file_qury_no = queryNo, filename = area + ".zip", fixmedins_code = PharmacyCode } }));
            Assert.Equal("", downloaded.ErrorCode);
            // The downloaded file lands in YBDDownload/<queryNo>/ under the current directory, and
            // its bytes must match the three uploaded bytes.
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(Environment.CurrentDirectory, "YBDDownload", queryNo, area + ".zip")));
        }

        [Fact]
        public void CallInsuranceApi_UnofferedArea_IsRefused()
        {
            // HeiLongJiang is not one of the offered areas, so the call is refused with the
            // asserted code.
            Assert.Equal("WINlyb0006000001", InsuranceService.CallInsuranceApi(Input("HeiLongJiang", "2")).ErrorCode);
        }

        [Fact]
        public void SyncData_PharmacyAndClinicRelays()
        {
            // The relay target follows InsuranceSetting.DataSourceType. Switching to Clinic must
            // route the same sub path under /insurance/clinic, and the gateway echoes that route
            // back in "path".
            var pharmacy = InsuranceSyncDataService.GetInternalApiData(new InsuranceSyncDataApiInput { sub_path = "/settle/save", input = JObject.FromObject(new { setl_id = "S1" }) });
            Assert.True(pharmacy.Success, pharmacy.Message);
            InsuranceContext.Instance.InsuranceSetting.DataSourceType = DataSourceType.Clinic;
            try
            {
                var clinic = InsuranceSyncDataService.GetInternalApiData(new InsuranceSyncDataApiInput { sub_path = "/settle/save", input = JObject.FromObject(new { setl_id = "S2" }) });
                Assert.True(clinic.Success, clinic.Message);
                Assert.Equal("/insurance/clinic/settle/save", (string)((JObject)clinic.InnerData)["path"]);
            }
            finally
            {
                // Restores Pharmacy, which the login and the other tests expect.
                InsuranceContext.Instance.InsuranceSetting.DataSourceType = DataSourceType.Pharmacy;
            }
        }
    }
}
