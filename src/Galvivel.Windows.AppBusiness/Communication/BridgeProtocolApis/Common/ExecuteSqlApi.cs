/*
 * Runs batches of templated SQL sent by the H5 page against one of four data sources. DoExecute
 * parses the request and hands the H5SqlModel to GetH5ExceuteSqlModel. That method turns each
 * template with #{name} placeholders into parameterised SQL plus parameter arrays. DoExecute then
 * sends the list to the broker, the local database, the remote sync service or the insurance
 * database, according to dataSourceType. Every outcome, including a thrown exception, is wrapped
 * into a WebApiResult inside the returned ApiResult, and a successful local run refreshes the sync
 * monitor when the SQL mentions conn_item or sync_item.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.MedicalInsurance.MedicalInsurance;
using Galvivel.Windows.DataAccess.Entities;
using Galvivel.Windows.Models.Database;
using Galvivel.Windows.Service.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Galvivel.Windows.DataAccess.Instances;
using Galvivel.Windows.TaskScheduler;
using System.Diagnostics;
using Galvivel.DataAccess.Entities;
using Galvivel.Windows.Broker;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Common
{
    /// <summary>
    /// 执行通用SQL
    /// </summary>
    [BridgeProtocolApi("executeSQL")]
    public class ExecuteSqlApi : IBridgeProtocol<object>
    {
        /// <summary>
        /// 执行操作
        /// </summary>
        /// <param name="input"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            var inputObject = context.JsonString.DeserializeJsonToObject<BridgeProtocol<H5SqlModel>>();
            var result = new WebApiResult<object>();
            try
            {
                // A missing request or args skips all work and returns the default WebApiResult as
                // constructed.
                if (inputObject != null&&inputObject.args!=null)
                {
                    var sqlModel = inputObject.args.Data;
                    // Templates are converted before the data source is inspected, so a bad
                    // template fails the call for every source, including insurance, which then
                    // ignores the converted list.
                    var sqlExecuteModelResult = GetH5ExceuteSqlModel(sqlModel);
                    if (sqlExecuteModelResult.Success)
                    {
                        var executeList = sqlExecuteModelResult.InnerData;
                        // dataSourceType is compared with the enum names as strings; a value
                        // matching none of broker, local, remote or insurance leaves result at its
                        // defaults.
                        if (inputObject.args.Data.dataSourceType == DataSourceTypeEnum.broker.ToString())
                        {
                            var brokerResult = SyncManager.ExecuteSqlModel(OptimizedBrokerManager.GetInstance().GetSqlClient(), executeList);
                            result.Success = brokerResult.Success;
                            result.InnerData = brokerResult.InnerData;
                            // Line breaks are removed from the broker's message before it is
                            // wrapped in the user-facing error text.
                            result.Message = brokerResult.Success ? null : $"sql执行失败：{brokerResult.Message.Replace("\n", "")}！";
                        }
                        else if (inputObject.args.Data.dataSourceType == DataSourceTypeEnum.local.ToString())
                        {
                            var localResult = DbService.GetInstance().H5ExceuteSqlModel(executeList);
                            if (localResult.Success)
                            {
                                result.InnerData = localResult.InnerData;
                                // The refresh happens only after a successful local run, and the
                                // test is a plain substring check, so conn_item or sync_item
                                // anywhere in a statement's text counts.
                                if (executeList.Exists(executeSql => executeSql.sql.Contains("conn_item") || executeSql.sql.Contains("sync_item")))
                                {
                                    SyncManager.Instance.RefreshData();//同步监控刷新
                                }
                            }
                            else
                            {
                                result.Success = false;
                                result.Message = $"sql执行失败：{localResult.Message.Replace("\n","")}！";
                            }
                        }
                        else if (inputObject.args.Data.dataSourceType == DataSourceTypeEnum.remote.ToString())
                        {
                            // The remote path sends the same converted list through the
                            // SyncManager singleton and copies back only its data or a cleaned
                            // message.
                            var remoteResult = SyncManager.Instance.H5ExceuteSqlModel(executeList);
                            if (remoteResult.Success)
                            {
                                result.InnerData = remoteResult.InnerData;
                            }
                            else
                            {
                                result.Success = false;
                                result.Message = $"sql执行失败：{remoteResult.Message.Replace("\n", "")}！";
                            }
                        }
                        else if (inputObject.args.Data.dataSourceType == DataSourceTypeEnum.insurance.ToString())//医保连接本地的库
                        {
                            // The insurance source receives the raw H5SqlModel rather than the
                            // converted list, and its WebApiResult replaces result wholesale.
                            result = InsuranceDbService.Instance.H5ExceuteSqlModel(inputObject.args.Data);
                        }
                    }
                    else
                    {
                        result.Success = false;
                        result.Message = sqlExecuteModelResult.Message;
                        // On conversion failure the whole conversion result, not just its data, is
                        // returned as InnerData alongside its message.
                        result.InnerData = sqlExecuteModelResult;
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error($"{ex.Message}{ex.StackTrace}");
                // The error code embeds the current client's abbreviation from ProductInfo; if no
                // config is found, appInfo is null and that part of the code is empty.
                var appInfo = ProductInfo.GetAppCodeConfig(AppBaseConfig.Instance.ClientType);
                result = new WebApiResult<object>
                {
                    ErrorCode = "WIN" + appInfo?.Abbr + "0004000006",
                    Success = false,
                    Message = $"sql error:{ex.Message}"
                };
            }

            return new ApiResult<object>
            {
                ServiceResult = result
            };
        }

        /// <summary>
        /// 获取H5要执行sql的优化后的集合
        /// </summary>
        /// <param name="model">要执行端H5sql model</param>
        /// <returns></returns>
        public WebApiResult<List<ExecuteCommonModel>> GetH5ExceuteSqlModel(H5SqlModel model)
        {
            // Builds one ExecuteCommonModel per entry of sqlModelList, in order, converting
            // #{name} placeholders to @-parameters; a null or empty list fails with 执行的SQL集合为空！,
            // and any sqlType outside 1 to 5 fails before any conversion.
            var result = new WebApiResult<List<ExecuteCommonModel>>();
            if (model.sqlModelList?.Count > 0)
            {
                //校验类型是否都是支持的类型
                if (model.sqlModelList.Where(x => x.sqlType < 1 || x.sqlType > 5).Any())
                {
                    result.Success = false;
                    result.Message = "执行SQL的类型错误，无法识别！";
                    return result;
                }
                // Template errors are collected in errorMsg while the loop keeps going, so one
                // message can name several bad templates.
                var executeList = new List<ExecuteCommonModel>();
                var errorMsg = new StringBuilder();
                model.sqlModelList.ForEach(sqlModel =>
                {
                    string sql = sqlModel.sqlTemplate;
                    var paraList = new List<CustomDbParameter[]>();
                    //处理sql模板参数
                    var parameterMatchArray = Regex.Matches(sql, @"(?<=#{).*?(?=})");
                    if (parameterMatchArray?.Count > 0)//需要处理模板
                    {
                        if (sqlModel.sqlType == 1)//insert into xxx (.....) 这种语句
                        {
                            // Captures everything after the first 'values' that follows a closing
                            // parenthesis, up to the end, which is the values tuple still holding
                            // #{...}; the match is case-sensitive, and because . stops at line
                            // breaks, a values clause split across lines does not match and the
                            // template is reported as failed.
                            var match = Regex.Match(sql, @"(?<=\).*values).*$");
                            if (match != null && match.Success)
                            {
                                var paras = new List<CustomDbParameter>();
                                //校验paramList结合数
                                for (int i = 0; i < sqlModel.paramList.Count; i++)
                                {
                                    // For a template ending in values (#{a},#{b}) and two rows,
                                    // row 1 appends , (#{a},#{b}) and the replacement below
                                    // renames each copy in turn, giving values (@a_0,@b_0),
                                    // (@a_1,@b_1).
                                    if (i != 0)//多个语句
                                    {
                                        sql += string.Format(",{0}", match);
                                    }
                                    var paramDict = sqlModel.paramList[i];
                                    foreach (var parameter in parameterMatchArray)//模板中的参数
                                    {
                                        string parameterName = parameter.ToString();
                                        sql = sql.Replace("#{" + parameterName + "}", $"@{parameterName}_{i}");
                                        //模板中的参数和参数集中的参数城队关系
                                        if (paramDict.ContainsKey(parameterName))
                                        {
                                            var paraValue = paramDict[parameterName];
                                            paras.Add(new CustomDbParameter($"{parameterName}_{i}", paraValue));
                                        }
                                        else//设置默认null值
                                        {
                                            // A placeholder with no key in the row still gets a
                                            // parameter, valued null, so the SQL never references
                                            // an undeclared name.
                                            paras.Add(new CustomDbParameter($"{parameterName}_{i}", null));
                                        }
                                    }
                                }
                                // All rows share one parameter array, so a multi-row insert
                                // becomes a single statement with one paraList entry; an empty
                                // paramList leaves the #{...} text in place and adds an empty
                                // array.
                                paraList.Add(paras.ToArray());
                            }
                            else
                            {
                                errorMsg.Append("处理insert bulksql模板失败：" + sqlModel.sqlTemplate + "；");
                            }
                        }
                        else//sqlType=1  BulkInsert  2 通用 
                        {
                            // isFirst makes only the first row rewrite the SQL text; every row,
                            // including the first, produces its own parameter array with
                            // unsuffixed names, so paraList ends up with one array per row.
                            bool isFirst = true;
                            sqlModel.paramList.ForEach(paramDict =>
                            {
                                var paras = new List<CustomDbParameter>();
                                foreach (var parameter in parameterMatchArray)//模板中的参数
                                {
                                    string parameterName = parameter.ToString();
                                    if (paramDict.ContainsKey(parameterName))
                                    {
                                        var paraValue = paramDict[parameterName];
                                        if (isFirst)
                                        {
                                            string replaceStr = "@" + parameterName;
                                            // A JSON array value (JArray) expands into a
                                            // comma-separated parameter list; for example, ids =
                                            // ["x","y","z"] turns #{ids} into @ids_0, @ids_1,
                                            // @ids_2.
                                            if (paraValue?.GetType() == typeof(JArray))//如果为集合，参数名要改改
                                            {
                                                // Elements are read back as strings whatever their
                                                // JSON type.
                                                var sArray = paraValue.ToString().DeserializeJsonToObject<List<string>>();
                                                StringBuilder stringBuilder = new StringBuilder();
                                                for (int idx = 0; idx < sArray.Count; idx++)
                                                {
                                                    stringBuilder.Append($"@{parameterName}_{idx}");
                                                    if (idx != (sArray.Count - 1))
                                                    {
                                                        stringBuilder.Append(", ");
                                                    }
                                                }
                                                replaceStr = stringBuilder.ToString();

                                            }
                                            sql = sql.Replace("#{" + parameterName + "}", replaceStr);
                                        }

                                        //替换值
                                        if (paraValue?.GetType() == typeof(JArray))//如果为集合
                                        {
                                            // Later rows reuse the names fixed by the first row's
                                            // text, so their arrays must be as long as the first
                                            // row's for every @name_idx to exist in both SQL and
                                            // parameters.
                                            var sArray = paraValue.ToString().DeserializeJsonToObject<List<string>>();
                                            for (int idx = 0; idx < sArray.Count; idx++)
                                            {
                                                paras.Add(new CustomDbParameter($"{parameterName}_{idx}", sArray[idx]));
                                            }
                                        }
                                        else
                                        {
                                            paras.Add(new CustomDbParameter(parameterName, paraValue));
                                        }
                                    }
                                    else//设置默认null值
                                    {
                                        // A key missing from the first row fixes the placeholder
                                        // as a plain @name, and the null parameter below keeps
                                        // that name declared.
                                        if (isFirst)
                                        {
                                            sql = sql.Replace("#{" + parameterName + "}", $"@{parameterName}");
                                        }
                                        paras.Add(new CustomDbParameter(parameterName, null));
                                    }
                                }
                                paraList.Add(paras.ToArray());
                                isFirst = false;
                            });
                        }
                    }

                    // sqlType 5 is sent as a query; types 1 to 4 are sent as execute.
                    if (sqlModel.sqlType == 5)
                    {
                        //查询类
                        executeList.Add(new ExecuteCommonModel
                        {
                            id = sqlModel.id,
                            sql = sql,
                            type = "query",
                            paramList = paraList
                        });
                    }
                    else//显示执行
                    {
                        executeList.Add(new ExecuteCommonModel
                        {
                            id = sqlModel.id,
                            type = "execute",
                            sql = sql,
                            paramList = paraList
                        });
                    }
                });
                // Any template error discards the built list, so either every statement is
                // returned or none.
                if (errorMsg.Length > 0)
                {
                    result.Success = false;
                    result.Message = errorMsg.ToString();
                }
                else
                {
                    result.InnerData = executeList;
                }

            }
            else
            {
                result.Success = false;
                result.Message = "执行的SQL集合为空！";
            }
            return result;
        }


    }
}
