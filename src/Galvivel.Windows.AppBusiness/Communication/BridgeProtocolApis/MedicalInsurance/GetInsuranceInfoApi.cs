/*
 * Answers the "getInsuranceInfo" bridge request by copying the insurance settings held in the
 * InsuranceContext singleton into an InsuranceContextViewModel. The view model uses snake_case
 * field names. The response wraps that model as InnerData and takes no values from the request.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.MedicalInsurance.MedicalInsurance;
using Galvivel.Windows.SystemLog;
using System;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.MedicalInsurance
{
    /// <summary>
    /// 获取医保配置信息
    /// </summary>
    [BridgeProtocolApi("getInsuranceInfo")]
    public class GetInsuranceInfoApi : IBridgeProtocol<InsuranceContextViewModel>
    {
        public override ApiResult<InsuranceContextViewModel> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            // The settings object is read as it currently stands on the shared instance and is not
            // null-checked, so whatever was loaded into InsuranceContext before this call is what
            // gets returned.
            var insuranceInfo = InsuranceContext.Instance.InsuranceSetting;
            // Every field is copied one-to-one except Area, which is turned into its string form.
            // The account password and internal system token are included as well. sign_no and
            // person_info are always sent as null.
            var model = new InsuranceContextViewModel
            {
                version = insuranceInfo.Version,
                inner_verion=insuranceInfo.InnerVerion,
                area = insuranceInfo.Area.ToString(),
                environment = insuranceInfo.Environment,
                clinic_url = insuranceInfo.ClinicUrl,
                data_source_type = insuranceInfo.DataSourceType,
                gateway_url = insuranceInfo.GatewayUrl,
                pharmacy_url = insuranceInfo.PharmacyUrl,
                internal_system_token = insuranceInfo.InternalSystemToken,
                is_tool = insuranceInfo.IsTool,
                institution_code = insuranceInfo.InstitutionCode,
                institution_name = insuranceInfo.InstitutionName,
                insure_code = insuranceInfo.InsureCode,
                mdtrtarea_admvs = insuranceInfo.MdtrtareaAdmvs,
                acc_no = insuranceInfo.Account,
                acc_pwd = insuranceInfo.AccountPwd,
                certno = insuranceInfo.Certno,
                prac_psn_code = insuranceInfo.PracPsnCode,
                prac_psn_name = insuranceInfo.PracPsnName,
                prac_psn_type = insuranceInfo.PracPsnType,
                dept_code = insuranceInfo.DepartmentCode,
                dept_name = insuranceInfo.DepartmentName,
                foreign_org_id= insuranceInfo.ForeignOrgID,
                sign_no = null,
                person_info = null
            };
            // Only ServiceResult is filled in. Flag, Message, Code, Sid and Timestamp keep their
            // default values, unlike the callInsurance response, which sets them explicitly.
            return new ApiResult<InsuranceContextViewModel>
            {
                ServiceResult = new WebApiResult<InsuranceContextViewModel>
                {
                    InnerData = model
                }
            };
        }
    }
}
