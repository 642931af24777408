/*
 * Provides paging input with a clamped page number and page size, and a wrapper for one page of
 * rows with a total. It also holds static helpers that run DataAnnotations validation and convert
 * a DateTime to a Unix timestamp. ValidateModelResult builds on ValidateModel, joining every
 * validation message into an ApiResult whose Flag is true only when the joined text is empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text;

namespace Galvivel.Windows.Models
{
    /// <summary>Bootgrid搜索条件模型</summary>
    public class BootgridSearchCondition
    {

        /// <summary>
        /// Upper bound for rowCount. It is 400 unless the constructor passes another value, and
        /// being readonly it cannot change after construction.
        /// </summary>
        private readonly int maxRowCount = 400;
        /// <summary>Bootgrid搜索条件模型</summary>
        public BootgridSearchCondition(int maxRowCount)
        {
            this.maxRowCount = maxRowCount;
        }
        /// <summary>Bootgrid搜索条件模型</summary>
        public BootgridSearchCondition()
        {
        }

        /// <summary>页码，默认1</summary>
        private int m_current = 1;
        /// <summary>页码，默认1</summary>
        public int current
        {
            // Values below 1 become 1, so 0 or -5 both give page 1.
            get => m_current; set => m_current = value < 1 ? 1 : value;
        }
        /// <summary>页容量，默认15</summary>
        private int m_rowCount = 15;

        /// <summary>页容量，默认15</summary>
        public int rowCount
        {
            get => m_rowCount;
            set
            {
                // With the default bound of 400, a value of 0 becomes 1 and a value of 1000
                // becomes 400; a value of 20 is kept as is.
                m_rowCount = value < 1 ? 1 : value;
                m_rowCount = m_rowCount > maxRowCount ? maxRowCount : m_rowCount;
            }
        }
    }

    /// <summary>分页模型</summary>
    /// <typeparam name="T"></typeparam>
    public class PaginationModel<T>
    {
        /// <summary>数据行 </summary>
        public T rows { get; set; }
        /// <summary>总行数 </summary>
        public int total { get; set; }
    }
    /// <summary>模型验证工具类</summary>
    public static class ModelUtils
    {
        /// <summary>验证模型</summary>
        /// <returns>验证结果集合</returns>
        public static List<ValidationResult> ValidateModel<T>(T model) where T : class
        {
            List<ValidationResult> results = new List<ValidationResult>();
            ValidationContext validationContext = new ValidationContext(model, serviceProvider: null, items: null);
            // Passing true checks every validation attribute on the properties, not just Required.
            // Each failure lands in results; the bool return is dropped because the list already
            // shows the outcome.
            Validator.TryValidateObject(model, validationContext, results, true);
            return results;
        }

        /// <summary>执行模型验证后返回统一的结果实体</summary>
        /// <typeparam name="TInput">模型泛型</typeparam>
        /// <typeparam name="TResult">结果数据类型</typeparam>
        /// <param name="model">模型</param>
        /// <returns></returns>
        public static Windows.BaseModel.ApiResult<TResult> ValidateModelResult<TInput, TResult>(TInput model) where TInput : class
        {
            StringBuilder checkResult = new StringBuilder();
            List<ValidationResult> results = ModelUtils.ValidateModel(model);
            if (results.Count > 0)
            {
                foreach (ValidationResult item in results)
                {
                    // AppendLine puts each message on its own line, and a null message still adds
                    // an empty line.
                    checkResult.AppendLine(item.ErrorMessage ?? "");
                }
            }
            // Trim(',') removes only leading and trailing commas; line breaks stay. A single
            // failure with a null message therefore leaves a newline, which is not empty and makes
            // Flag false.
            string check_null_to_error_msg = checkResult.ToString().Trim(',');
            // InnerData is always default(TResult), so only Flag and Message carry meaning here.
            return new Windows.BaseModel.ApiResult<TResult>
            {
                Flag = string.IsNullOrEmpty(check_null_to_error_msg),
                Message = check_null_to_error_msg,
                ServiceResult = new Windows.BaseModel.WebApiResult<TResult> { InnerData = default(TResult) }
            };
        }
        /// <summary>
        /// 转换为unix时间戳(毫秒)
        /// </summary>
        /// <param name="time">时间</param>
        public static T ConvertToUnixMillisecondTimestamp<T>(this DateTime time)
        {
            // 621355968000000000 is the tick count of 1970-01-01 UTC, and 10000 ticks make one
            // millisecond. For example, one second after the epoch is 10000000 ticks and gives
            // 1000. Convert.ChangeType throws OverflowException when T is too small, such as int
            // for a current date.
            return (T)Convert.ChangeType((time.ToUniversalTime().Ticks - 621355968000000000) / 10000, typeof(T));

        }
        /// <summary>
        /// 转换为unix时间戳(秒)
        /// </summary>
        /// <param name="time">时间</param>
        public static T ConvertToUnixTimestamp<T>(DateTime time)
        {
            // Uses the same epoch offset divided by 10000000 ticks per second; integer division
            // drops any fraction, so 1.9 seconds gives 1.
            return (T)Convert.ChangeType((time.ToUniversalTime().Ticks - 621355968000000000) / 10000000, typeof(T));
        }
    }
}
