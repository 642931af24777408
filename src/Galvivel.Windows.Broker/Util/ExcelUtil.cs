/*
 * Loads a CSV file into an in-memory DataTable named after the file. Every column is typed as
 * string, and empty fields become DBNull. Any exception, including a missing file, is caught and
 * reported through the returned BrokerResult instead of being thrown.
 */
using CsvHelper;
using Galvivel.Windows.Broker.Models.DTO;
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Galvivel.Windows.Broker.Util
{
    /// <summary>
    /// 数据包（csv）读取
    /// </summary>
    public static class ExcelUtil
    {
        /// <summary>
        /// 读取csv为DataTable：首行为列名，列都是文本，空值为DBNull
        /// </summary>
        public static async Task<BrokerResult<DataTable>> ReadCsvFileToDataTable(string path)
        {
            var result = new BrokerResult<DataTable>();
            try
            {
                // The file is decoded as UTF-8 and parsed with invariant culture, so delimiters
                // and quoting do not depend on the machine locale.
                using (var reader = new StreamReader(path, Encoding.UTF8))
                using (var csv = new CsvReader(reader, CultureInfo.InvariantCulture))
                {
                    var table = new DataTable(Path.GetFileNameWithoutExtension(path));
                    // The first record is taken as the header. An empty file yields a table with
                    // no columns and no rows.
                    if (await csv.ReadAsync() && csv.ReadHeader())
                    {
                        foreach (var header in csv.HeaderRecord)
                        {
                            table.Columns.Add(header, typeof(string));
                        }
                        while (await csv.ReadAsync())
                        {
                            var row = table.NewRow();
                            // The loop runs over the header's column count, so each row reads
                            // exactly as many fields as there are headers.
                            for (int i = 0; i < table.Columns.Count; i++)
                            {
                                var value = csv.GetField(i);
                                // Empty fields and null fields both become DBNull, so they cannot
                                // be told apart afterwards.
                                row[i] = string.IsNullOrEmpty(value) ? (object)DBNull.Value : value;
                            }
                            table.Rows.Add(row);
                        }
                    }
                    result.InnerData = table;
                }
            }
            catch (Exception e)
            {
                // On failure InnerData is never assigned, and any rows read before the error are
                // discarded.
                result.Success = false;
                result.Message = "csv文件读取失败：" + e.Message;
            }
            return result;
        }
    }
}
