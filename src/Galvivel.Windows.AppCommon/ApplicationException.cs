/*
 * Handles fatal errors for the application. Three handlers are written for the unhandled AppDomain
 * exception, unobserved task exception and WinForms thread exception events, and two more methods
 * are called directly for corrupted or failed states. Each one builds a report prefixed with the
 * current time, app id and user id. It writes the report to the NLog logger, uploads it through
 * LogHelper, and shows a user-facing message box. It then ends the process with exit code 0.
 * GetSystemExceptionErrorMessage decides the dialog text and turns known missing-component errors
 * into an install hint.
 */
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common.Winform;
using Galvivel.Windows.SystemLog;
using NLog;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Galvivel.Windows.AppCommon
{

    /// <summary>
    /// 应用程序异常处理.
    /// </summary>
    public class ApplicationException
    {
        /// <summary>
        /// One NLog logger, named after this class, is shared by all the handlers.
        /// </summary>
        private static readonly ILogger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 应用程序未处理异常捕获.
        /// </summary>
        /// <param name="sender">异常主体.</param>
        /// <param name="e">异常对象.</param>
        public static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object, so the cast can yield null. In that case the
            // fallback branch formats the event args instead.
            Exception ex = e.ExceptionObject as Exception;
            // With no user logged in, UserInfo?.id is null, and concatenation turns it into empty
            // text.
            string msg = "出现应用程序未处理的异常，" + DateTime.Now.ToString() + "，" + AppBaseConfig.Instance.AppId + "，" + AppBaseConfig.Instance.UserInfo?.id;
            // The null-exception branch does not use the msg prefix, so that report lacks the
            // time, app id and user id.
            string message = ex != null ? string.Format(msg + "Application UnhandledException:{0};\n\r堆栈信息:{1}", ex.Message, ex.StackTrace) : string.Format("Application UnhandledError:{0}", e);
            logger.Error(message);
            // The final argument tags the upload with the handler that produced it. That lets the
            // three event handlers be told apart under the same crash error code.
            LogHelper.UploadLog(new LogViewModel(GalvivelLogLevel.Error, LogViewModel.ErrorCode_SystemCrash, message, "", "UnhandledException"));
            // The message box blocks until the user clicks OK, so the process exits only after the
            // dialog is dismissed.
            MessageBoxEx.Show(GetSystemExceptionErrorMessage(ex?.Message ?? string.Empty), "温馨提示", MessageBoxButtons.OK);
            // Environment.Exit ends the process at once with code 0 and does not return to the
            // caller.
            Environment.Exit(0);
        }

        /// <summary>
        /// 异步任务中未捕获异常记录.
        /// </summary>
        /// <param name="sender">异常主体.</param>
        /// <param name="e">异常对象.</param>
        public static void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // The process exits below, so SetObserved is never called on these event args.
            Exception ex = e.Exception;
            string msg = "出现应用程序未处理的异常，" + DateTime.Now.ToString() + "，" + AppBaseConfig.Instance.AppId + "，" + AppBaseConfig.Instance.UserInfo?.id;
            string message = ex != null ? string.Format(msg + "Application TaskUnhandledException:{0};\n\r堆栈信息:{1}", ex.Message, ex.StackTrace) : string.Format("Application TaskUnhandledException:{0}", e);
            logger.Error(message);
            LogHelper.UploadLog(new LogViewModel(GalvivelLogLevel.Error, LogViewModel.ErrorCode_SystemCrash, message, "", "TaskUnhandledException"));
            MessageBoxEx.Show(GetSystemExceptionErrorMessage(ex?.Message ?? string.Empty), "温馨提示", MessageBoxButtons.OK);
            Environment.Exit(0);
        }

        /// <summary>
        /// 程序线程中发生未处理异常.
        /// </summary>
        /// <param name="sender">异常主体.</param>
        /// <param name="e">线程异常对象.</param>
        public static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            string msg;
            string datetime = "出现应用程序未处理的异常，" + DateTime.Now.ToString() + "，" + AppBaseConfig.Instance.AppId + "，" + AppBaseConfig.Instance.UserInfo?.id;
            Exception ex = e.Exception;
            if (ex != null)
            {
                // Unlike the two handlers above, this report also records the exception's type
                // name.
                msg = string.Format(datetime + "异常类型：{0}\r\n异常消息：{1}\r\n异常信息：{2}\r\n", ex.GetType().Name, ex.Message, ex.StackTrace);
            }
            else
            {
                msg = string.Format(datetime + "应用程序线程错误:{0}", e);
            }
            // This handler uploads before writing the local log, which is the reverse of the two
            // handlers above.
            LogHelper.UploadLog(new LogViewModel(GalvivelLogLevel.Error, LogViewModel.ErrorCode_SystemCrash, msg, "", "ThreadException"));
            logger.Error(msg);
            MessageBoxEx.Show(GetSystemExceptionErrorMessage(ex?.Message ?? string.Empty), "温馨提示", MessageBoxButtons.OK);
            Environment.Exit(0);
        }

        /// <summary>
        /// This excepton represents a serious internal error in .NET Framework.
        /// </summary>
        /// <param name="ex">Exception object.</param>
        /// <param name="message">Log info.</param>
        public static void Application_CorruptedException(Exception ex, string message)
        {
            string msg;
            // The caller's message sits between the fixed prefix and the timestamp with no
            // separator. Callers should therefore end it with their own punctuation.
            string datetime = "应用程序出现严重错误，" + message + DateTime.Now.ToString() + "，" + AppBaseConfig.Instance.AppId + "，" + AppBaseConfig.Instance.UserInfo?.id;
            if (ex != null)
            {
                msg = string.Format(datetime + "异常类型：{0}\r\n异常消息：{1}\r\n异常信息：{2}\r\n", ex.GetType().Name, ex.Message, ex.StackTrace);
            }
            else
            {
                msg = string.Format(datetime);
            }
            LogHelper.UploadLog(new LogViewModel(GalvivelLogLevel.Error, LogViewModel.ErrorCode_SystemCrash, msg, "", "CorruptedException"));
            logger.Error(msg);
            MessageBoxEx.Show(GetSystemExceptionErrorMessage(ex?.Message ?? string.Empty), "温馨提示", MessageBoxButtons.OK);
            Environment.Exit(0);
        }

        /// <summary>
        /// This Exception represents an unknown serious problem.
        /// </summary>
        /// <param name="ex">Exception object.</param>
        /// <param name="message">Log info.</param>
        public static void Application_FailException(Exception ex, string message)
        {
            string msg;
            string datetime = "应用程序出现未知严重错误，" + message + DateTime.Now.ToString() + "，" + AppBaseConfig.Instance.AppId + "，" + AppBaseConfig.Instance.UserInfo?.id;
            if (ex != null)
            {
                msg = string.Format(datetime + "异常类型：{0}\r\n异常消息：{1}\r\n异常信息：{2}\r\n", ex.GetType().Name, ex.Message, ex.StackTrace);
            }
            else
            {
                msg = string.Format(datetime);
            }
            // This path uploads with the login-initialization-failure error code rather than the
            // system-crash code used by every other handler.
            LogHelper.UploadLog(new LogViewModel(GalvivelLogLevel.Error, LogViewModel.ErrorCode_LoginInitializationFail, msg, "", "FailException"));
            logger.Error(msg);
            MessageBoxEx.Show(GetSystemExceptionErrorMessage(ex?.Message ?? string.Empty), "温馨提示", MessageBoxButtons.OK);
            Environment.Exit(0);
        }

        /// <summary>
        /// 获取系统异常的错误提示.
        /// </summary>
        /// <param name="message">异常消息.</param>
        /// <returns>应该显示给用户（非开发人员）的错误提示.</returns>
        public static string GetSystemExceptionErrorMessage(string message)
        {
            // The message must not be null, and every caller here passes an empty string when
            // there is no exception. The checks look for fragments of localized loader and DLL
            // errors plus a CefSharp dependency message. Any single match selects the install hint
            // below.
            if (message.IndexOf("未能加载文件或程序集") != -1 || message.IndexOf("系统找不到指定的文件") != -1 || message.IndexOf("找不到指定的模块") != -1 || 
                message.IndexOf("类型初始值设定项引发异常") != -1 || message.IndexOf("无法加载 DLL") != -1 || message.IndexOf("CefSharp.Core.Runtime.dll' or one of its dependencies") != -1)
            {
                return "缺少运行必需的组件，无法启动程序，请到官网下载安装最新版本！如果仍然无法启动，请安装vc++运行库（vc_redist.x86.exe）后再试！";
            }

            // Otherwise the raw exception text follows a restart notice. An empty message leaves
            // just the notice.
            return "应用程序出现异常，需要重新启动。 \r\n" + message;
        }
    }
}
