/*
 * Checks that text, numeric and date columns added under the same sheet name are gathered into one
 * SheetTable, while a column added under a different sheet name gets a separate table.
 */
using System;
using Xunit;

namespace brabeBex.Tests
{
    public class SheetColumnsTests
    {
        [Fact]
        public void ColumnsOfThreeKindsOnOneSheetLandInOneTable()
        {
            brabeBex plugin = new brabeBex();
            plugin.AddSheetTextColumn("Sheet1", "Name", new string[] { "a", "b" });
            plugin.AddSheetNumericColumn("Sheet1", "Cost", new double?[] { 1.5, null });
            plugin.AddSheetDateColumn("Sheet1", "Day", new DateTime?[] { new DateTime(2026, 1, 2), null });
            plugin.AddSheetTextColumn("Sheet2", "Other", new string[] { "x" });

            SheetTable first = plugin.Columns["Sheet1"];
            Assert.Equal(new[] { "Name", "Cost", "Day" }, first.ColumnNames.Values);
            // Kind codes 1, 2 and 3 follow the order the text, numeric and date columns were
            // added, and every column keeps its position index across all three kinds.
            Assert.Equal(new[] { 1, 2, 3 }, first.ColumnKinds.Values);
            Assert.Equal(new string[] { "a", "b" }, first.TextColumns[0]);
            Assert.Equal(1.5, first.NumberColumns[1][0]);
            Assert.Equal(new DateTime(2026, 1, 2), first.DateColumns[2][0]);
            // Each column on Sheet1 holds two entries, nulls included, so the longest column gives
            // 2.
            Assert.Equal(2, first.MaxRowCount());
            Assert.Equal(new[] { "Other" }, plugin.Columns["Sheet2"].ColumnNames.Values);
        }
    }
}
