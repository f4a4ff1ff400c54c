/*
 * Tests SheetTable's two stages. ParseCsvRecords turns raw lines into a list of columns, each
 * holding one value per record, and it handles quoted separators, empty fields, multi-character
 * separators and quoted fields that run over several lines. LoadTypedRows takes columns in that
 * shape, can take each column's name from its first entry, and stores each column as text, number
 * or date under a kind code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Resources;
using Xunit;

namespace brabeBex.Tests
{
    public class SheetTableTests
    {
        private static List<List<string>> Parse(params string[] lines)
        {
            // Fixes the separator to a comma so the tests below only need to pass lines.
            return SheetTable.ParseCsvRecords(lines.ToList(), ",");
        }

        private static List<string> Column(params string[] values)
        {
            return values.ToList();
        }

        [Fact]
        public void ParseCsvRecordsKeepsSeparatorsInsideQuotes()
        {
            List<List<string>> columns = Parse("a,\"b,c\",d", "\"e\"\"f,g\",h,i");
            Assert.Equal(new[] { "b,c", "h" }, columns[1]);
            Assert.Equal(new[] { "d", "i" }, columns[2]);
            // A doubled quote inside a quoted field leaves the field open.
            Assert.Equal("a", columns[0][0]);
            // Only the two ends of this field are asserted, so the text between e and f,g is not
            // pinned down.
            Assert.StartsWith("e", columns[0][1]);
            Assert.EndsWith("f,g", columns[0][1]);
        }

        [Fact]
        public void ParseCsvRecordsStoresNullForEmptyAndTrailingFields()
        {
            // The empty middle field and the field after the trailing comma are both stored as
            // null, not as empty strings.
            List<List<string>> columns = Parse("a,,b", "c,d,");
            Assert.Equal(new[] { "a", "c" }, columns[0]);
            Assert.Equal(new[] { null, "d" }, columns[1]);
            Assert.Equal(new[] { "b", null }, columns[2]);
        }

        [Fact]
        public void ParseCsvRecordsReadsOnAfterALineEndingInPartOfALongerSeparator()
        {
            // With the two-character separator, the single trailing semicolon stays in the field
            // as "2;", and the next line is still read as a new record.
            List<List<string>> columns = SheetTable.ParseCsvRecords(new List<string>() { "1;;2;", "3;;4" }, ";;");
            Assert.Equal(new[] { "1", "3" }, columns[0]);
            Assert.Equal(new[] { "2;", "4" }, columns[1]);
        }

        [Fact]
        public void ParseCsvRecordsJoinsAQuotedFieldOverTwoLinesIntoOneRecord()
        {
            // The unclosed quote carries the field onto the next line, which is joined with
            // Environment.NewLine, so three lines yield two records.
            List<List<string>> columns = Parse("\"x", "y\",z", "p,q");
            Assert.Equal(new[] { "x" + Environment.NewLine + "y", "p" }, columns[0]);
            Assert.Equal(new[] { "z", "q" }, columns[1]);
        }

        [Fact]
        public void ParseCsvRecordsPadsAColumnThatFirstAppearsOnALaterLine()
        {
            // The first record has no third field, so null is put in its place to keep every
            // column aligned by record index.
            List<List<string>> columns = Parse("a,b", "c,d,e", "f,g,h");
            Assert.Equal(new[] { null, "e", "h" }, columns[2]);
        }

        [Fact]
        public void LoadTypedRowsTypesEachColumnAndNamesItFromTheHeader()
        {
            List<List<string>> columns = new List<List<string>>() {
                Column(" Name ", "x", "y"),
                Column("Cost", "1,234.5", "2"),
                Column("Day", "2026-01-02", ""),
                Column("Mixed", "1", "x"),
                Column("Code", "007", "1"),
                Column("Share", "0.5", "0")
            };
            SheetTable table = new SheetTable();
            // The value "1,234.5" is expected to load as 1234.5 when "." and "," are passed here.
            table.LoadTypedRows(columns, true, "yyyy-MM-dd", new Dictionary<int, string>(), ".", ",");

            // Header entries are trimmed, so " Name " becomes Name, and header rows are left out
            // of the data.
            Assert.Equal(new[] { "Name", "Cost", "Day", "Mixed", "Code", "Share" }, table.ColumnNames.Values);
            // Mixed holds "1" and "x", and Code keeps its leading zeros as "007", so both stay
            // text (kind 1).
            Assert.Equal(new[] { 1, 2, 3, 1, 1, 2 }, table.ColumnKinds.Values);
            Assert.Equal(new[] { "x", "y" }, table.TextColumns[0]);
            Assert.Equal(new double?[] { 1234.5, 2 }, table.NumberColumns[1]);
            Assert.Equal(new DateTime?[] { new DateTime(2026, 1, 2), null }, table.DateColumns[2]);
            Assert.Equal(new[] { "1", "x" }, table.TextColumns[3]);
            Assert.Equal(new[] { "007", "1" }, table.TextColumns[4]);
            Assert.Equal(new double?[] { 0.5, 0 }, table.NumberColumns[5]);
            Assert.Equal(2, table.MaxRowCount());
        }

        [Fact]
        public void LoadTypedRowsWithoutHeaderKeepsRowZeroAndNamesColumnsByLetter()
        {
            SheetTable table = new SheetTable();
            // Without a header, the first entries "1" and "a" stay as data rows.
            table.LoadTypedRows(new List<List<string>>() { Column("1", "2"), Column("a", "b") }, false, "yyyy-MM-dd", null, ".", ",");
            string prefix = ResourceStrings.eHJNYN113(12430);
            // Column names are the resource prefix followed by a letter for each position, here A
            // and B.
            Assert.Equal(new[] { prefix + "A", prefix + "B" }, table.ColumnNames.Values);
            Assert.Equal(new double?[] { 1, 2 }, table.NumberColumns[0]);
            Assert.Equal(new[] { "a", "b" }, table.TextColumns[1]);
        }
    }
}
