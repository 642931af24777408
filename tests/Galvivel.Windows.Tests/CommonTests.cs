/*
 * Checks the utility classes: the layout of LidGenerator ids, saving and reading JSON config
 * through ConfigHelper and CommonUtils, and ConvertUtil's JSON date format and list-to-DataTable
 * conversion.
 */
using Galvivel.Windows.Common;
using Galvivel.Windows.Common.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Galvivel.Windows.Tests
{
    public class CommonTests
    {
        public class Row
        {
            public string name { get; set; }
            public int age { get; set; }
            public DateTime birthday { get; set; }
        }

        [Fact]
        public void LidGenerator_NextId_IsTimestampWorkerIdAndSequence()
        {
            // The worker id is 13 characters. A 32-character id is then a 13-digit millisecond
            // timestamp, then the worker id, then 6 further characters that must differ between
            // the two calls.
            var generator = LidGenerator.GetInstance("0000000000042");
            long before = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            var first = generator.NextId();
            var second = generator.NextId();

            Assert.Equal(32, first.Length);
            // The timestamp part cannot be earlier than the clock reading taken before the first
            // call.
            Assert.True(long.Parse(first.Substring(0, 13)) >= before);
            Assert.Equal("0000000000042", first.Substring(13, 13));
            Assert.NotEqual(first, second);
            Assert.Equal(32, LidGenerator.UUID().Length);
        }

        [Fact]
        public void ConfigHelper_And_CommonUtils_RoundTripJsonConfig()
        {
            // A fresh directory under the temp path keeps runs apart and has not been created yet
            // when SaveConfig is called.
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("n"));
            var row = new Row { name = "张三", age = 30 };

            ConfigHelper.SaveConfig(dir, "insuranceSettings.json", row);
            Assert.Equal("张三", ConfigHelper.ReadConfig<Row>(dir, "insuranceSettings.json").name);
            CommonUtils.SaveConfig(dir, "userInfo.json", row);
            Assert.Equal(30, CommonUtils.ReadConfig<Row>(dir, "userInfo.json").age);
            // A missing file reads back as null rather than throwing.
            Assert.Null(CommonUtils.ReadConfig<Row>(dir, "absent.json"));
        }

        [Fact]
        public void ConvertUtil_DateFormatExtensionFormsAndDataTable()
        {
            var row = new Row { name = "李四", age = 5, birthday = new DateTime(2020, 1, 2, 3, 4, 5) };

            var json = row.SerializeObject();
            // The date is written as "yyyy-MM-dd HH:mm:ss", with no "T" and no fraction, and it
            // parses back to the same value.
            Assert.Contains("\"birthday\":\"2020-01-02 03:04:05\"", json);
            Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), json.DeserializeJsonToObject<Row>().birthday);

            var table = ConvertUtil.ListToDataTable(new List<Row> { row, new Row { name = "王五", age = 6 } });
            Assert.Equal("Row", table.TableName);
            Assert.Equal(new[] { "name", "age", "birthday" }, new[] { table.Columns[0].ColumnName, table.Columns[1].ColumnName, table.Columns[2].ColumnName });
            Assert.Equal(2, table.Rows.Count);
            // The second row leaves birthday at its default, yet it still becomes a full row.
            Assert.Equal("王五", table.Rows[1]["name"]);
            Assert.Equal(typeof(int), table.Columns["age"].DataType);
        }
    }
}
