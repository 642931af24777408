using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Common.GzipUtil;
using Galvivel.Windows.Models.ApiModels.AppClient;
using Galvivel.Windows.NetRequest;
using Galvivel.Windows.Service.Database;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Galvivel.Windows.WebResourceManage.Service
{

    /// <summary>
    /// For each web app, decides whether to reuse the local copy, download now, or queue a
    /// download. Returns the entries the client should use.
    /// </summary>
    public class WebResourceService : IWebResourceService
    {

        /// <summary>
        /// 下载计划
        /// </summary>
        public List<UserH5UpdateSettingModel> DownloadPlans { set; get; }

        private string BaseLocalPath
        {
            get
            {
                return CommonUtils.GetApplicationDirectory();
            }
        }

        public WebResourceService()
        {

        }
        public Action<AfterDownloadFileActonArgs> AfterDownloadFileAction { set; get; }

        public List<UserH5UpdateSettingModel> UpdateAndDownloadWebResource(string appHostUrl, List<UserH5UpdateSettingModel>
            webApps, List<UserH5UpdateSettingModel> versions)
        {
            // Reset on every call. Queued downloads run only after the immediate ones have
            // finished.
            DownloadPlans = new List<UserH5UpdateSettingModel>();
            TaskFactory factory = new TaskFactory();
            var tasks = new List<Task>();
            List<UserH5UpdateSettingModel> lstLocalVersion = new List<UserH5UpdateSettingModel>();
            foreach (var item in webApps)
            {
                // Apps using an online URL are returned unchanged, with no local path and no
                // download.
                if (item.using_online_url)
                {
                    lstLocalVersion.Add(item);
                    continue;
                }

                // software_type "2" keeps one folder per version. Other types share one folder per
                // package.
                var path = item.software_type == "2" ? Path.Combine(this.BaseLocalPath, "Versions", item.app_package_name, item.version) : Path.Combine(this.BaseLocalPath, "Versions", item.app_package_name);

                DirectoryInfo directory = new DirectoryInfo(path);
                // Always the package folder, even for per-version types.
                item.localFilePath = Path.Combine(BaseLocalPath, "Versions", item.app_package_name);
                string localZipPath = Path.Combine(BaseLocalPath, "Versions", "Zip", item.app_package_name, item.version + ".zip");

                // A download is due when no local record has this version_id or the target folder
                // is missing.
                if (versions.TrueForAll(e => e.version_id != item.version_id) || (!directory.Exists))
                {
                    if (item.force_update)
                    {
                        // Forced apps with index_flag 1 download in parallel tasks now. Other
                        // forced apps are queued but get local_path immediately.
                        if (item.index_flag == 1)
                        {
                            // The item is passed as task state and paths are recomputed inside, so
                            // each task works on its own model.
                            tasks.Add(factory.StartNew((arg) =>
                            {
                                var model = (UserH5UpdateSettingModel)arg;
                                var path_ = model.software_type == "2" ? Path.Combine(this.BaseLocalPath, "Versions", model.app_package_name, model.version) : Path.Combine(this.BaseLocalPath, "Versions", model.app_package_name);
                                string localZipPath_ = Path.Combine(BaseLocalPath, "Versions", "Zip", model.app_package_name, model.version + ".zip");
                                model.local_path = appHostUrl + "/" + model.app_package_name;
                                DownloadAppFile(model, localZipPath_, path_);
                                // Required because the tasks add to the list concurrently.
                                lock (lstLocalVersion)
                                {
                                    lstLocalVersion.Add(model);
                                }
                            }, item));
                        }
                        else
                        {
                            DownloadPlans.Add(item);
                            item.local_path = appHostUrl + "/" + item.app_package_name;
                            lock (lstLocalVersion)
                            {
                                lstLocalVersion.Add(item);
                            }
                        }
                    }
                    else//非强制下载
                    {
                        // With no local version of this software, the new one downloads
                        // synchronously. Otherwise the local version is returned and the new one
                        // is queued.
                        var localVersion = versions.Find(e => e.software_id == item.software_id);
                        if (localVersion == null)//本地版本为空直接下载最新版本
                        {
                            item.local_path = appHostUrl + "/" + item.app_package_name;
                            DownloadAppFile(item, localZipPath, path);
                            lock (lstLocalVersion)
                            {
                                lstLocalVersion.Add(item);
                            }
                        }
                        else
                        {
                            DownloadPlans.Add(item);
                            localVersion.is_downloaded = true;
                            localVersion.local_path = appHostUrl + "/" + localVersion.app_package_name;
                            lock (lstLocalVersion)
                            {
                                lstLocalVersion.Add(localVersion);
                            }
                        }
                    }
                }
                else//应用已存在
                {
                    item.local_path = appHostUrl + "/" + item.app_package_name;
                    item.is_downloaded = true;
                    lock (lstLocalVersion)
                    {
                        lstLocalVersion.Add(item);
                    }
                }
            }//end foreach
            // Index downloads must finish before queued downloads start, and before the method
            // returns.
            Task.WaitAll(tasks.ToArray());

            // Queued downloads also finish before returning, so the whole call blocks until all
            // downloads end.
            DownloadPlanApps(appHostUrl);

            return lstLocalVersion;
        }
        private void DownloadPlanApps(string appHostUrl)
        {
            if (this.DownloadPlans != null)
            {
                // Plans run in parallel. DownloadAppFile serializes work per software_id.
                Parallel.ForEach(this.DownloadPlans, plan =>
                {
                    string localZipPath = Path.Combine(BaseLocalPath, "Versions", "Zip", plan.app_package_name, plan.version + ".zip");
                    var path = plan.software_type == "2" ? Path.Combine(this.BaseLocalPath, "Versions", plan.app_package_name, plan.version) : Path.Combine(this.BaseLocalPath, "Versions", plan.app_package_name);

                    DownloadAppFile(plan, localZipPath, path);
                    if (plan.index_flag == 0)
                    {
                        plan.local_path = appHostUrl + "/" + plan.app_package_name;
                    }
                });
            }
        }

        public bool DownloadSingleAppFile(UserH5UpdateSettingModel t)
        {
            var path = t.software_type == "2" ? Path.Combine(CommonUtils.GetApplicationDirectory(), "Versions", t.app_package_name, t.version) : Path.Combine(CommonUtils.GetApplicationDirectory(), "Versions", t.app_package_name);
            string localZipPath_ = Path.Combine(CommonUtils.GetApplicationDirectory(), "Versions", "Zip", t.app_package_name, t.version + ".zip");

            DownloadAppFile(t, localZipPath_, path);
            // is_downloaded becomes true only after the unzip succeeds and SaveVersion succeeds.
            return t.is_downloaded;
        }
        private static readonly ConcurrentDictionary<string, object> _lockDict = new ConcurrentDictionary<string, object>();
        private void DownloadAppFile(UserH5UpdateSettingModel m, string localZipPath, string localPath)
        {
            // One lock object per software_id, so concurrent calls for the same app don't write
            // the same zip or folder.
            var lockObj = _lockDict.GetOrAdd(m.software_id, _ => new object());
            bool lockTaken = false;

            try
            {
                Monitor.Enter(lockObj, ref lockTaken);

                int i = 0;
                // Up to four attempts, i = 0 through 3.
                while (i <= 3)
                {
                    try
                    {
                        FileInfo fi = new FileInfo(localZipPath);
                        //确定下载路径
                        if (!Directory.Exists(fi.DirectoryName))
                        {
                            Directory.CreateDirectory(fi.DirectoryName ?? string.Empty);
                        }
                        if (!Directory.Exists(localPath))
                        {
                            Directory.CreateDirectory(localPath);
                        }

                        long startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                        HttpRequsetResult<bool> httpRes = null;

                        // An existing non-empty zip is reused when its MD5 equals file_hash_code.
                        // A zero-byte file is deleted and fetched again.
                        if (!File.Exists(localZipPath))
                        {
                            httpRes = HttpUtils.DownloadFile(m.zip_path, localZipPath);
                        }
                        else if (fi.Length == 0)//文件存在 大小0字节
                        {
                            File.Delete(fi.FullName);
                            httpRes = HttpUtils.DownloadFile(m.zip_path, localZipPath);
                        }
                        else
                        {
                            string md5 = FileUtil.GetFileMd5(localZipPath);
                            if (m.file_hash_code != md5)
                            {
                                httpRes = HttpUtils.DownloadFile(m.zip_path, localZipPath);
                            }
                        }

                        // null when no download was needed. Only an explicit false counts as a
                        // failed download.
                        var success = httpRes?.Result;
                        var endTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                        if (httpRes != null)
                        {
                            AfterDownloadFileAction?.Invoke(new AfterDownloadFileActonArgs
                            {
                                protocolType = "http",
                                url = m.zip_path,
                                startTime = startTime,
                                endTime = endTime,
                                result = (httpRes.HttpStatus == 901 ? "TIMEOUT" : Convert.ToString(httpRes.HttpStatus)) + httpRes.Error
                            });
                        }
                        // continue skips the trailing increment, so each failed download uses
                        // exactly one attempt.
                        if (success == false)
                        {
                            i++;
                            continue;
                        }
                        ZipUtil.UnZip(localZipPath, localPath, true);
                        bool result = DbService.GetInstance().SaveVersion(m);
                        // If saving fails, the loop retries, re-checking the zip hash before
                        // unzipping again.
                        if (result)
                        {
                            m.is_downloaded = true;
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    i++;
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(lockObj);
                }
            }

            _lockDict.TryRemove(m.software_id, out _);
        }
    }

    public interface IWebResourceService
    {
        Action<AfterDownloadFileActonArgs> AfterDownloadFileAction { set; get; }
        List<UserH5UpdateSettingModel> UpdateAndDownloadWebResource(string appHostUrl, List<UserH5UpdateSettingModel> webApps, List<UserH5UpdateSettingModel> versions);

        bool DownloadSingleAppFile(UserH5UpdateSettingModel t);
    }
}
