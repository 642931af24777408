/*
 * Static helpers for insurance work that read and write files under the application directory, the
 * desktop or a chosen Excel file. Export builds or loads a workbook and fills its first sheet
 * through WriteRows, which advances a shared row index across the header, body and footer. Import
 * maps header texts to column indexes, then converts each data row by the caller's column
 * descriptions. Failures in export, import and the file savers are caught and returned as an empty
 * path, null or false instead of thrown.
 */
using Galvivel.Windows.Common;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json.Linq;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Galvivel.Windows.MedicalInsurance.MedicalInsurance
{
    /// <summary>
    /// 医保辅助：压缩、Excel导入导出、PDF与备份文件、测试环境的接口报文
    /// </summary>
    public static class InsuranceCommonService
    {
        /// <summary>
        /// Returns the named subfolder of the application directory, creating it first.
        /// CreateDirectory does nothing when the folder already exists.
        /// </summary>
        private static string AppFolder(string folder)
        {
            var path = Path.Combine(CommonUtils.GetApplicationDirectory(), folder);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// 测试环境：读取 ConfigFiles/InsuranceLog/{区域}/{交易编号}.json 中保存的接口应答
        /// </summary>
        public static string ReadInsuranceLog(string area, string infno)
        {
            // A null area drops that path segment, so the file is looked for directly under
            // InsuranceLog. A missing file yields an empty string rather than an exception.
            var path = Path.Combine(CommonUtils.GetApplicationDirectory(), "ConfigFiles", "InsuranceLog", area ?? "", infno + ".json");
            return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }

        /// <summary>
        /// 把内容压缩为zip（一个文件fileName），返回zip的Base64（医保文件上传的格式）
        /// </summary>
        public static string CompressString(byte[] content, string fileName)
        {
            using (var memory = new MemoryStream())
            {
                // IsStreamOwner = false keeps the MemoryStream open after the zip stream is
                // disposed.
                using (var zip = new ZipOutputStream(memory) { IsStreamOwner = false })
                {
                    zip.PutNextEntry(new ZipEntry(fileName) { DateTime = DateTime.Now });
                    zip.Write(content, 0, content.Length);
                    zip.CloseEntry();
                }
                // ToArray must come after the inner using ends, because disposing the zip stream
                // writes the archive's closing directory.
                return Convert.ToBase64String(memory.ToArray());
            }
        }

        /// <summary>
        /// 导出Excel到桌面：有模板（ConfigFiles/ExcelTemplates/templateName）时在模板上填写；
        /// header 从第一行起、body 从 bodyStartRow 行起、footer 在 body 后空 footerMarginTop 行，每个元素为一行单元格的值
        /// </summary>
        /// <returns>导出文件路径，失败为空</returns>
        public static string ExportExcelData(string templateName, string fileName, List<object> header, List<object> body, List<object> footer, int bodyStartRow, int footerMarginTop)
        {
            try
            {
                // An empty or null templateName means no template is used.
                var template = string.IsNullOrEmpty(templateName) ? null : Path.Combine(CommonUtils.GetApplicationDirectory(), "ConfigFiles", "ExcelTemplates", templateName);
                IWorkbook workbook;
                // A configured template that is missing on disk falls back to a blank workbook
                // without any error.
                if (template != null && File.Exists(template))
                {
                    using (var stream = File.OpenRead(template))
                    {
                        workbook = WorkbookFactory.Create(stream);
                    }
                }
                else
                {
                    workbook = new XSSFWorkbook();
                    // A new XSSFWorkbook has no sheets, so one is added to make GetSheetAt(0)
                    // succeed.
                    workbook.CreateSheet();
                }
                var sheet = workbook.GetSheetAt(0);
                int row = 0;
                WriteRows(sheet, header, ref row);
                // The body starts at the later of the row after the header and bodyStartRow
                // (0-based). For example, 2 header rows and bodyStartRow 4 start the body at row
                // 4. With 3 body rows and footerMarginTop 1, the footer starts at row 8.
                row = Math.Max(row, bodyStartRow);
                WriteRows(sheet, body, ref row);
                row += footerMarginTop;
                WriteRows(sheet, footer, ref row);

                // fileName may contain a subfolder under the desktop, which the next line creates.
                // File.Create overwrites an existing file.
                var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), fileName);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (var stream = File.Create(path))
                {
                    workbook.Write(stream);
                }
                return path;
            }
            catch (Exception)
            {
                // Any failure, from the template load through the write, returns an empty path.
                return string.Empty;
            }
        }

        private static void WriteRows(ISheet sheet, List<object> rows, ref int rowIndex)
        {
            // A null list writes nothing and leaves rowIndex unchanged.
            foreach (var item in rows ?? new List<object>())
            {
                // A JArray item fills one cell per element. Any other item fills only column 0.
                var cells = item is JArray array ? array.ToObject<List<object>>() : new List<object> { item };
                // Existing rows and cells are reused, so template formatting on them is kept.
                var row = sheet.GetRow(rowIndex) ?? sheet.CreateRow(rowIndex);
                for (int i = 0; i < cells.Count; i++)
                {
                    var cell = row.GetCell(i) ?? row.CreateCell(i);
                    // Only these four numeric types are written as numbers. Everything else, such
                    // as bool or float, is written as text, and null becomes an empty string.
                    if (cells[i] is double || cells[i] is long || cells[i] is int || cells[i] is decimal)
                    {
                        cell.SetCellValue(Convert.ToDouble(cells[i]));
                    }
                    else
                    {
                        cell.SetCellValue(Convert.ToString(cells[i]));
                    }
                }
                rowIndex++;
            }
        }

        /// <summary>
        /// 选择Excel文件导入：第一行为列名，按 title 的 text 找列、item 为字段名、type（string/decimal/int）转换类型
        /// </summary>
        public static List<Dictionary<string, object>> ImportExcelData(List<object> title, out string message)
        {
            message = string.Empty;
            string file;
            using (var dialog = new OpenFileDialog { Filter = "Excel|*.xlsx;*.xls" })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    // Cancelling the dialog returns null with a message instead of throwing.
                    message = "未选择文件";
                    return null;
                }
                file = dialog.FileName;
            }
            try
            {
                IWorkbook workbook;
                using (var stream = File.OpenRead(file))
                {
                    workbook = WorkbookFactory.Create(stream);
                }
                var sheet = workbook.GetSheetAt(0);
                // The first row holds the column names, trimmed. When a name appears twice, the
                // left-most column wins.
                var names = sheet.GetRow(sheet.FirstRowNum).Cells.GroupBy(c => c.ToString().Trim()).ToDictionary(g => g.Key, g => g.First().ColumnIndex);
                // Each title element must provide text (header name), item (output key) and type.
                var columns = title.Select(t => JObject.FromObject(t)).ToList();
                var rows = new List<Dictionary<string, object>>();
                // Data rows follow the header row. Rows that NPOI reports as absent are skipped.
                for (int r = sheet.FirstRowNum + 1; r <= sheet.LastRowNum; r++)
                {
                    var row = sheet.GetRow(r);
                    if (row == null) continue;
                    var data = new Dictionary<string, object>();
                    foreach (var column in columns)
                    {
                        // A header that is not found, or an empty cell, gives an empty string.
                        var text = (names.TryGetValue((string)column["text"], out var index) ? row.GetCell(index)?.ToString() : null) ?? string.Empty;
                        var type = (string)column["type"];
                        // A failed parse gives 0. For example "12.5" with type int becomes 0. Any
                        // type other than decimal or int keeps the cell text.
                        data[(string)column["item"]] = type == "decimal" ? (object)(decimal.TryParse(text, out var d) ? d : 0m)
                            : type == "int" ? (object)(int.TryParse(text, out var i) ? i : 0) : text;
                    }
                    rows.Add(data);
                }
                return rows;
            }
            catch (Exception ex)
            {
                // Any read or conversion error returns null, with the exception text in message.
                message = "导入失败：" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Base64的PDF内容保存到 Temp/fileName，返回路径
        /// </summary>
        public static string SavePDFDataToFile(string content, string fileName)
        {
            try
            {
                var path = Path.Combine(AppFolder("Temp"), fileName);
                // Invalid Base64 throws, and the catch below turns that into an empty path. An
                // existing file of the same name is overwritten.
                File.WriteAllBytes(path, Convert.FromBase64String(content));
                return path;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 数据备份到 DataBackup/fileName
        /// </summary>
        public static bool BackDataToFile(byte[] content, string fileName)
        {
            try
            {
                // The backup overwrites any file of the same name, and returns false on any
                // failure.
                File.WriteAllBytes(Path.Combine(AppFolder("DataBackup"), fileName), content);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
