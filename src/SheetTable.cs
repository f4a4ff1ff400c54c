/*
 * Builds an in-memory table of typed columns from three kinds of input: a two-dimensional object
 * array, column-major string lists such as ParseCsvRecords returns, or lines framed by
 * resource-string markers. It infers each column's kind as text, number or date. Every column has
 * an integer key that it shares across ColumnKinds and ColumnNames, and a typed column also keeps
 * its array in the one data dictionary that matches its kind. Empty and ignored kinds keep no
 * array. A loader first decides each column's kind from the cells, then converts every row, then
 * names the column from its header cell or from spreadsheet-style letters. FromArray merges a
 * further array into a new table by matching names, objects() and the object constructor carry the
 * dictionaries out and back in, and the Set methods move a column between kinds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Resources;

namespace brabeBex
{
    internal partial class SheetTable
    {
        /// <summary>
        /// Caps detection scans at this absolute row index, not at a row count, in LoadArray,
        /// FromArray and LoadRowsLimited. Rows past it are still converted; they just do not vote
        /// on the kind. With a header at row 1, rows 2 to 2000 are inspected.
        /// </summary>
        private const int MaxScanRows = 2000;

        /// <summary>
        /// Text cells per column key, one entry per data row with the header excluded.
        /// </summary>
        internal Dictionary<int, string[]> TextColumns;
        /// <summary>
        /// Number cells per column key; null marks a cell that was empty or did not parse.
        /// </summary>
        internal Dictionary<int, double?[]> NumberColumns;
        /// <summary>
        /// Date cells per column key; null marks a cell that was empty or did not match the format
        /// in force.
        /// </summary>
        internal Dictionary<int, DateTime?[]> DateColumns;
        /// <summary>
        /// Filled only from the six-part state; nothing else in this file writes it, and objects()
        /// does not pass it on.
        /// </summary>
        internal Dictionary<int, string> ColumnTitles;
        /// <summary>
        /// Display name per column key, taken from the trimmed header cell or from a resource
        /// prefix plus column letters; FromArray matches columns by these names exactly.
        /// </summary>
        internal Dictionary<int, string> ColumnNames;
        // 0 = empty, 1 = text, 2 = number, 3 = date, -1 = ignored
        internal Dictionary<int, int> ColumnKinds;

        /// <summary>
        /// Per-kind column counts, set from the dictionary sizes by the loaders and incremented by
        /// addColumn.
        /// </summary>
        private int textColumnCount;
        private int numberColumnCount;
        private int dateColumnCount;
        /// <summary>
        /// Number of column keys, which the add methods keep running from 0 to columnCount - 1;
        /// addColumn and AddEmptyColumn use it as the next key.
        /// </summary>
        private int columnCount;
        /// <summary>
        /// Length of the longest column array, raised by the loaders and addColumn and read back
        /// through MaxRowCount.
        /// </summary>
        private int rowCount;

        /// <summary>
        /// Starts with empty dictionaries and zero counts; the array constructor chains here so
        /// that LoadArray has data dictionaries to add into.
        /// </summary>
        internal SheetTable()
        {
            TextColumns = new Dictionary<int, string[]>();
            NumberColumns = new Dictionary<int, double?[]>();
            DateColumns = new Dictionary<int, DateTime?[]>();
            ColumnTitles = new Dictionary<int, string>();
            ColumnNames = new Dictionary<int, string>();
            ColumnKinds = new Dictionary<int, int>();
            textColumnCount = 0;
            numberColumnCount = 0;
            dateColumnCount = 0;
            columnCount = 0;
            rowCount = 0;
        }

        /// <summary>
        /// Passes stopAtEmpty as false, so every row between the array's bounds is kept.
        /// </summary>
        internal SheetTable(object[,] data, bool hasHeader) : this()
        {
            LoadArray(data, hasHeader, false);
        }

        /// <summary>
        /// Rebuilds a table from an object[] shaped like the one objects() returns. This
        /// constructor does not chain to the empty one, so each branch below sets the fields
        /// itself.
        /// </summary>
        internal SheetTable(object state)
        {
            // For any other type it returns before a field is set, leaving every dictionary null
            // and every count zero.
            if (state.GetType() != typeof(object[]))
            {
                return;
            }

            object[] parts = (object[])state;
            // Six parts add ColumnTitles in slot 5; slots 0 to 4 follow the order objects()
            // writes. The dictionaries are taken as given, so the caller and this table share
            // them.
            if (parts.Length == 6)
            {
                ColumnKinds = (Dictionary<int, int>)parts[0];
                ColumnNames = (Dictionary<int, string>)parts[1];
                TextColumns = (Dictionary<int, string[]>)parts[2];
                NumberColumns = (Dictionary<int, double?[]>)parts[3];
                DateColumns = (Dictionary<int, DateTime?[]>)parts[4];
                ColumnTitles = (Dictionary<int, string>)parts[5];
                textColumnCount = TextColumns.Count;
                numberColumnCount = NumberColumns.Count;
                dateColumnCount = DateColumns.Count;
                columnCount = ColumnNames.Count;
                // The state carries no row count, so it is recovered from the length of the first
                // column that holds an array.
                rowCount = 0;
                TakeRowCountFromFirstColumn();
            }
            else if (parts.Length == 5)
            {
                // Five parts is exactly what objects() produces; ColumnTitles stays null on this
                // path.
                ColumnKinds = (Dictionary<int, int>)parts[0];
                ColumnNames = (Dictionary<int, string>)parts[1];
                TextColumns = (Dictionary<int, string[]>)parts[2];
                NumberColumns = (Dictionary<int, double?[]>)parts[3];
                DateColumns = (Dictionary<int, DateTime?[]>)parts[4];
                textColumnCount = TextColumns.Count;
                numberColumnCount = NumberColumns.Count;
                dateColumnCount = DateColumns.Count;
                columnCount = ColumnNames.Count;
                rowCount = 0;
                TakeRowCountFromFirstColumn();
            }
            else
            {
                // Any other length yields an empty table, the same as the parameterless
                // constructor.
                TextColumns = new Dictionary<int, string[]>();
                NumberColumns = new Dictionary<int, double?[]>();
                DateColumns = new Dictionary<int, DateTime?[]>();
                ColumnTitles = new Dictionary<int, string>();
                ColumnNames = new Dictionary<int, string>();
                ColumnKinds = new Dictionary<int, int>();
                textColumnCount = 0;
                numberColumnCount = 0;
                dateColumnCount = 0;
                columnCount = 0;
                rowCount = 0;
            }
        }

        /// <summary>
        /// Walks keys from 0 upward and takes the array length of the first text, number or date
        /// column, skipping empty and ignored kinds. A column of length zero does not end the walk,
        /// because the loop stops only once rowCount is above zero. Keys must run 0 to Count - 1,
        /// since ColumnKinds[index] throws for a missing key.
        /// </summary>
        private void TakeRowCountFromFirstColumn()
        {
            for (int index = 0; index < ColumnKinds.Count; index++)
            {
                if (rowCount > 0)
                {
                    return;
                }
                if (ColumnKinds[index] == 1)
                {
                    rowCount = TextColumns[index].Length;
                }
                else if (ColumnKinds[index] == 2)
                {
                    rowCount = NumberColumns[index].Length;
                }
                else if (ColumnKinds[index] == 3)
                {
                    rowCount = DateColumns[index].Length;
                }
            }
        }

        /// <summary>
        /// Null stays null, so a missing cell remains distinct from an empty string.
        /// </summary>
        private static string ToString(object value)
        {
            if (value == null)
            {
                return null;
            }
            return value.ToString();
        }

        /// <summary>
        /// A boxed DateTime is kept as is. Any other value is parsed from its ToString text under
        /// the current culture, and a failed parse gives null.
        /// </summary>
        private static DateTime? ToDate(object value)
        {
            if (value == null)
            {
                return null;
            }
            if (value.GetType() == typeof(DateTime))
            {
                return (DateTime?)value;
            }
            DateTime date;
            if (DateTime.TryParse(value.ToString(), out date))
            {
                return date;
            }
            return null;
        }

        /// <summary>
        /// Parses against one exact format under the invariant culture, so the machine's culture
        /// does not change which strings count as dates; null input or no match gives null.
        /// </summary>
        private static DateTime? ToDate(string value, string format)
        {
            if (value == null)
            {
                return null;
            }
            DateTime date;
            if (DateTime.TryParseExact(value, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return date;
            }
            return null;
        }

        /// <summary>
        /// A boxed double or decimal converts directly. Any other value, integers included, goes
        /// through its ToString text and a current-culture parse, and unparsable text gives null.
        /// </summary>
        private static double? ToNumber(object value)
        {
            if (value == null)
            {
                return null;
            }
            if (value.GetType() == typeof(double))
            {
                return (double?)value;
            }
            if (value.GetType() == typeof(decimal))
            {
                return Convert.ToDouble(value);
            }
            double number;
            if (double.TryParse(value.ToString(), out number))
            {
                return number;
            }
            return null;
        }

        /// <summary>
        /// Current-culture parse of a string; null input or a failed parse gives null.
        /// </summary>
        private static double? ParseNumber(string value)
        {
            if (value == null)
            {
                return null;
            }
            double number;
            if (double.TryParse(value, out number))
            {
                return number;
            }
            return null;
        }

        /// <summary>
        /// NumberStyles.Any admits signs, parentheses, exponents, group separators and the
        /// provider's currency symbol. With group "," and decimal ".", the text "1,234.5" gives
        /// 1234.5.
        /// </summary>
        private static double? ToNumber(string value, IFormatProvider provider)
        {
            if (value == null)
            {
                return null;
            }
            double number;
            if (double.TryParse(value, NumberStyles.Any, provider, out number))
            {
                return number;
            }
            return null;
        }

        /// <summary>
        /// Decides for LoadTypedRows and LoadRowsSimple whether a cell votes for the number kind;
        /// null or empty never does.
        /// </summary>
        private static bool IsNumber(string value, IFormatProvider provider)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            double number;
            // Worked case: "007" parses to 7 and is refused, while "0", "0.5" and "00.5" pass
            // because their value is below one. When parsing fails, number is 0, so the
            // leading-zero test cannot fire and TryParse's false is returned.
            bool parsed = double.TryParse(value, NumberStyles.Any, provider, out number);
            // a leading zero on a value of one or more keeps it out of the number kind
            if (value[0] == '0' && number >= 1d)
            {
                return false;
            }
            return parsed;
        }

        /// <summary>
        /// Classifies one value with the ColumnKinds codes: 0 for null, otherwise 2 if the current
        /// culture parses it as a number, then 3 if it parses as a date, else 1. Numbers are tried
        /// first, so "12" is a number even where it could also read as a date.
        /// </summary>
        private static int DetectKind(object value)
        {
            if (value == null)
            {
                return 0;
            }
            double number;
            if (double.TryParse(value.ToString(), out number))
            {
                return 2;
            }
            DateTime date;
            if (DateTime.TryParse(value.ToString(), out date))
            {
                return 3;
            }
            return 1;
        }

        /// <summary>
        /// Packs the five dictionaries in the order the object constructor reads them. ColumnTitles
        /// is left out, so a round trip lands in the five-part branch. The array holds the live
        /// dictionaries themselves.
        /// </summary>
        internal object[] objects()
        {
            object[] parts = new object[5];
            parts[0] = ColumnKinds;
            parts[1] = ColumnNames;
            parts[2] = TextColumns;
            parts[3] = NumberColumns;
            parts[4] = DateColumns;
            return parts;
        }

        /// <summary>
        /// Loads column-major string data where row 0 may be a header. columns[0].Count sets the
        /// row count, and every column needs at least that many entries. Detection tolerates short
        /// columns through ElementAtOrDefault, but the fill loops index directly and throw. An
        /// empty columns list loads no columns and no rows.
        /// </summary>
        internal void LoadTypedRows(List<List<string>> columns, bool hasHeader, string dateFormat, Dictionary<int, string> columnFormats, string decimalSeparator, string groupSeparator)
        {
            // A culture built fresh from the current LCID gives a writable NumberFormatInfo, so
            // the separator overrides below apply to this load only and leave CurrentCulture
            // alone.
            NumberFormatInfo numberFormat = new CultureInfo(CultureInfo.CurrentCulture.LCID).NumberFormat;
            if (!string.IsNullOrEmpty(groupSeparator))
            {
                numberFormat.NumberGroupSeparator = groupSeparator;
            }
            if (!string.IsNullOrEmpty(decimalSeparator))
            {
                numberFormat.NumberDecimalSeparator = decimalSeparator;
            }
            // A cell that ends with this string and is numeric once its last character is dropped
            // votes for a separate kind, coded 12 during detection.
            string percentSign = ResourceStrings.eHJNYN113(12348);
            // Names and kinds are rebuilt, but the data dictionaries are not cleared, so they must
            // not already hold keys from 0 upward or Add throws on the duplicate key.
            ColumnNames = new Dictionary<int, string>();
            ColumnKinds = new Dictionary<int, int>();
            rowCount = 0;
            int column = 0;
            int firstRow = 0;
            int lastRow = columns.Count > 0 ? columns[0].Count - 1 : -1;

            // column always equals source here, because every source column, ignored or empty
            // included, receives a key.
            for (int source = 0; source <= columns.Count - 1; source++)
            {
                int kind = 0;
                // A columnFormats entry fixes the kind and skips detection. An entry that matches
                // none of the four resource strings leaves kind 0, and detection runs as usual.
                // The date test uses StartsWith, so the rest of that entry can carry a pattern.
                if (columnFormats != null && columnFormats.ContainsKey(source))
                {
                    if (columnFormats[source] == ResourceStrings.eHJNYN113(12354))
                    {
                        kind = 1;
                    }
                    else if (columnFormats[source] == ResourceStrings.eHJNYN113(12366))
                    {
                        kind = 2;
                    }
                    else if (columnFormats[source].StartsWith(ResourceStrings.eHJNYN113(12382)))
                    {
                        kind = 3;
                    }
                    else if (columnFormats[source] == ResourceStrings.eHJNYN113(12396))
                    {
                        kind = -1;
                    }
                }

                // Detection here reads every data row with no MaxScanRows cap. Dates are tried
                // first, then plain numbers, then the trailing-sign form.
                if (kind == 0)
                {
                    int scanStart = firstRow;
                    if (hasHeader)
                    {
                        scanStart++;
                    }
                    for (int row = scanStart; row <= lastRow; row++)
                    {
                        string value = columns[source].ElementAtOrDefault(row);
                        // A cell that is null, empty or equal to this resource string casts no
                        // vote.
                        if (string.IsNullOrEmpty(value) || value == ResourceStrings.eHJNYN113(12408))
                        {
                            continue;
                        }
                        int valueKind = 1;
                        if (ToDate(value, dateFormat).HasValue)
                        {
                            valueKind = 3;
                        }
                        else if (IsNumber(value, numberFormat))
                        {
                            valueKind = 2;
                        }
                        else if (value.EndsWith(percentSign) && IsNumber(value.Substring(0, value.Length - 1), numberFormat))
                        {
                            valueKind = 12;
                        }

                        // The first voting cell sets the kind. After that, any cell of another
                        // kind demotes the column to text, and text is final, so the scan stops.
                        // For cells "5", "7", "x" the kind goes 2, 2, then 1.
                        switch (kind)
                        {
                            case 0:
                                kind = valueKind;
                                break;
                            case 2:
                                if (valueKind != 2)
                                {
                                    kind = 1;
                                }
                                break;
                            case 3:
                                if (valueKind != 3)
                                {
                                    kind = 1;
                                }
                                break;
                            case 12:
                                if (valueKind != 12)
                                {
                                    kind = 1;
                                }
                                break;
                        }
                        if (kind == 1)
                        {
                            break;
                        }
                    }
                }

                // Kind 12 is recorded as an ordinary number column, so readers of ColumnKinds
                // never see 12.
                if (kind == 12)
                {
                    ColumnKinds.Add(column, 2);
                }
                else
                {
                    ColumnKinds.Add(column, kind);
                }

                int dataStart = firstRow;
                if (hasHeader)
                {
                    dataStart++;
                }
                // Rows run from dataStart to lastRow inclusive. With a header and five entries in
                // columns[0], length is 1 + 4 - 1 = 4.
                int length = 1 + lastRow - dataStart;

                // Text columns keep the raw strings, empty ones included.
                if (kind == 1)
                {
                    string[] values = new string[length];
                    for (int row = dataStart; row <= lastRow; row++)
                    {
                        values[row - dataStart] = columns[source][row];
                    }
                    TextColumns.Add(column, values);
                    textColumnCount = TextColumns.Count;
                    if (values.Length > rowCount)
                    {
                        rowCount = values.Length;
                    }
                }
                else if (kind == 2)
                {
                    double?[] values = new double?[length];
                    for (int row = dataStart; row <= lastRow; row++)
                    {
                        values[row - dataStart] = ToNumber(columns[source][row], numberFormat);
                    }
                    NumberColumns.Add(column, values);
                    numberColumnCount = NumberColumns.Count;
                    if (values.Length > rowCount)
                    {
                        rowCount = values.Length;
                    }
                }
                else if (kind == 3)
                {
                    // Dates use the method's dateFormat, unless this column's entry starts with
                    // the resource string tested here; then the pattern is the entry after its
                    // first five characters.
                    DateTime?[] values = new DateTime?[length];
                    string format = dateFormat;
                    if (columnFormats != null && columnFormats.ContainsKey(source) && columnFormats[source].StartsWith(ResourceStrings.eHJNYN113(12416)))
                    {
                        format = columnFormats[source].Substring(5);
                    }
                    for (int row = dataStart; row <= lastRow; row++)
                    {
                        values[row - dataStart] = ToDate(columns[source][row], format);
                    }
                    DateColumns.Add(column, values);
                    dateColumnCount = DateColumns.Count;
                    if (values.Length > rowCount)
                    {
                        rowCount = values.Length;
                    }
                }
                else if (kind == 12)
                {
                    // Drops the final character and divides by 100, so 12.5 followed by one
                    // trailing character becomes 0.125. An empty cell, or one that fails to parse,
                    // stays null.
                    double?[] values = new double?[length];
                    for (int row = dataStart; row <= lastRow; row++)
                    {
                        string value = columns[source][row];
                        double? number = string.IsNullOrEmpty(value) ? (double?)null : ToNumber(value.Substring(0, value.Length - 1), numberFormat);
                        values[row - dataStart] = number.HasValue ? number.GetValueOrDefault() / 100d : (double?)null;
                    }
                    NumberColumns.Add(column, values);
                    numberColumnCount = NumberColumns.Count;
                    if (values.Length > rowCount)
                    {
                        rowCount = values.Length;
                    }
                }

                // Row 0 is read even without a header, so every column needs at least one entry. A
                // header of only spaces trims to an empty name.
                string header = columns[source][0];
                if (hasHeader && header != null && !string.IsNullOrEmpty(header))
                {
                    ColumnNames.Add(column, header.Trim());
                }
                else
                {
                    // Without a usable header the name is a resource prefix plus letters, for
                    // example "A" for source 0 and "AB" for source 27. Kinds 0 and -1 also get a
                    // key and a name here, though no branch above gives them an array.
                    ColumnNames.Add(column, ResourceStrings.eHJNYN113(12430) + ColumnNameOf(source));
                }
                columnCount = ColumnNames.Count;
                column++;
            }
        }

        /// <summary>
        /// Follows the same flow as LoadTypedRows without the trailing-sign kind or the skipped
        /// resource value, so every non-empty cell votes. columns[0] is read before the loop, so
        /// the list must hold at least one column.
        /// </summary>
        internal void LoadRowsSimple(List<List<string>> columns, bool hasHeader, string dateFormat, Dictionary<int, string> columnFormats, string decimalSeparator, string groupSeparator)
        {
            NumberFormatInfo numberFormat = new CultureInfo(CultureInfo.CurrentCulture.LCID).NumberFormat;
            if (!string.IsNullOrEmpty(groupSeparator))
            {
                numberFormat.NumberGroupSeparator = groupSeparator;
            }
            if (!string.IsNullOrEmpty(decimalSeparator))
            {
                numberFormat.NumberDecimalSeparator = decimalSeparator;
            }
            ColumnNames = new Dictionary<int, string>();
            ColumnKinds = new Dictionary<int, int>();
            rowCount = 0;
            int column = 0;
            int firstRow = 0;
            int lastRow = columns[0].Count - 1;

            for (int source = 0; source <= columns.Count - 1; source++)
            {
                int kind = 0;
                if (columnFormats != null && columnFormats.ContainsKey(source))
                {
                    if (columnFormats[source] == ResourceStrings.eHJNYN113(12442))
                    {
                        kind = 1;
                    }
                    else if (columnFormats[source] == ResourceStrings.eHJNYN113(12454))
                    {
                        kind = 2;
                    }
                    else if (columnFormats[source].StartsWith(ResourceStrings.eHJNYN113(12470)))
                    {
                        kind = 3;
                    }
                    else if (columnFormats[source] == ResourceStrings.eHJNYN113(12484))
                    {
                        kind = -1;
                    }
                }

                if (kind == 0)
                {
                    int scanStart = firstRow;
                    if (hasHeader)
                    {
                        scanStart++;
                    }
                    for (int row = scanStart; row <= lastRow; row++)
                    {
                        string value = columns[source].ElementAtOrDefault(row);
                        if (string.IsNullOrEmpty(value))
                        {
                            continue;
                        }
                        int valueKind = 1;
                        if (ToDate(value, dateFormat).HasValue)
                        {
                            valueKind = 3;
                        }
                        else if (IsNumber(value, numberFormat))
                        {
                            valueKind = 2;
                        }

                        switch (kind)
                        {
                            case 0:
                                kind = valueKind;
                                break;
                            case 2:
                                if (valueKind != 2)
                                {
                                    kind = 1;
                                }
                                break;
                            case 3:
                                if (valueKind != 3)
                                {
                                    kind = 1;
                                }
                                break;
                        }
                        if (kind == 1)
                        {
                            break;
                        }
                    }
                }

                // The kind is stored as found; 0 and -1 get a name below but no data array.
                ColumnKinds.Add(column, kind);

                int dataStart = firstRow;
                if (hasHeader)
                {
                    dataStart++;
                }
                int length = 1 + lastRow - dataStart;

                if (kind == 1)
                {
                    string[] values = new string[length];
                    for (int row = dataStart; row <= lastRow; row++)
                    {
                        values[row - dataStart] = columns[source][row];
                    }
                    TextColumns.Add(column, values);
                    textColumnCount = TextColumns.Count;
                    if (values.Length > rowCount)
                    {
                        rowCount = values.Length;
                    }
                }
                else if (kind == 2)
                {
                    double?[] values = new double?[length];
                    for (int row = dataStart; row <= lastRow; row++)
                    {
                        values[row - dataStart] = ToNumber(columns[source][row], numberFormat);
                    }
                    NumberColumns.Add(column, values);
                    numberColumnCount = NumberColumns.Count;
                    if (values.Length > rowCount)
                    {
                        rowCount = values.Length;
                    }
                }
                else if (kind == 3)
                {
                    DateTime?[] values = new DateTime?[length];
                    string format = dateFormat;
                    // As in LoadTypedRows, a matching column entry supplies the date pattern after
                    // its first five characters.
                    if (columnFormats != null && columnFormats.ContainsKey(source) && columnFormats[source].StartsWith(ResourceStrings.eHJNYN113(12496)))
                    {
                        format = columnFormats[source].Substring(5);
                    }
                    for (int row = dataStart; row <= lastRow; row++)
                    {
                        values[row - dataStart] = ToDate(columns[source][row], format);
                    }
                    DateColumns.Add(column, values);
                    dateColumnCount = DateColumns.Count;
                    if (values.Length > rowCount)
                    {
                        rowCount = values.Length;
                    }
                }

                string header = columns[source][0];
                if (hasHeader && header != null && !string.IsNullOrEmpty(header))
                {
                    ColumnNames.Add(column, header.Trim());
                }
                else
                {
                    // Generated names use the source position, so "A" is the first source column.
                    ColumnNames.Add(column, ResourceStrings.eHJNYN113(12510) + ColumnNameOf(source));
                }
                columnCount = ColumnNames.Count;
                column++;
            }
        }

        /// <summary>
        /// Fills the table from a two-dimensional array using the array's own bounds, so arrays
        /// based at 0 or 1 both load. Kinds come from each cell's runtime type rather than from
        /// parsing text.
        /// </summary>
        private void LoadArray(object[,] data, bool hasHeader, bool stopAtEmpty)
        {
            ColumnNames = new Dictionary<int, string>();
            ColumnKinds = new Dictionary<int, int>();
            rowCount = 0;
            int column = 0;
            int firstRow = data.GetLowerBound(0);
            int lastRow = data.GetUpperBound(0);
            int firstColumn = data.GetLowerBound(1);
            int lastColumn = data.GetUpperBound(1);

            // stopAtEmpty ends the rows at the first empty cell in the first column. If that gap
            // sits at row 5, rows up to 4 are kept.
            if (stopAtEmpty)
            {
                for (int row = firstRow; row <= lastRow; row++)
                {
                    object cell = data[row, firstColumn];
                    if (cell == null || string.IsNullOrEmpty(cell.ToString()))
                    {
                        lastRow = row - 1;
                        break;
                    }
                }
            }

            for (int source = firstColumn; source <= lastColumn; source++)
            {
                int kind = 0;
                int scanStart = firstRow;
                int scanEnd = lastRow;
                if (hasHeader)
                {
                    scanStart++;
                }
                // The cap compares against an absolute index, so an array based at 1 with a header
                // has rows 2 to 2000 inspected.
                if (scanEnd > MaxScanRows)
                {
                    scanEnd = MaxScanRows;
                }

                for (int row = scanStart; row <= scanEnd; row++)
                {
                    object cell = data[row, source];
                    if (cell == null || string.IsNullOrEmpty(cell.ToString()))
                    {
                        // In stopAtEmpty mode, an empty first data cell ends this column's scan
                        // with kind 0, and that in turn stops the whole load below.
                        if (stopAtEmpty && row == scanStart)
                        {
                            break;
                        }
                        continue;
                    }

                    // Strings vote for text and DateTime votes for date; every other non-empty
                    // type votes for number, booleans and integers included.
                    int cellKind = 2;
                    if (cell.GetType() == typeof(string))
                    {
                        cellKind = 1;
                    }
                    else if (cell.GetType() == typeof(DateTime))
                    {
                        cellKind = 3;
                    }

                    // Voting matches the string loaders: the first cell sets the kind, and any
                    // disagreement turns it to text and ends the scan.
                    switch (kind)
                    {
                        case 0:
                            if (cellKind == 2)
                            {
                                kind = 2;
                            }
                            else if (cellKind == 3)
                            {
                                kind = 3;
                            }
                            else
                            {
                                kind = 1;
                            }
                            break;
                        case 2:
                            if (cellKind != 2)
                            {
                                kind = 1;
                            }
                            break;
                        case 3:
                            if (cellKind != 3)
                            {
                                kind = 1;
                            }
                            break;
                    }
                    if (kind == 1)
                    {
                        break;
                    }
                }

                // Returns rather than skips, so this column and every later one are left out while
                // the columns already loaded stay.
                if (stopAtEmpty && kind == 0)
                {
                    return;
                }

                ColumnKinds.Add(column, kind);

                int dataStart = firstRow;
                if (hasHeader)
                {
                    dataStart++;
                }
                int length = 1 + lastRow - dataStart;

                if (kind == 1)
                {
                    string[] values = new string[length];
                    for (int row = dataStart; row <= lastRow; row++)
                    {
                        // Text cells keep each value's ToString text, so numbers or dates in a
                        // mixed column become strings.
                        values[row - dataStart] = ToString(data[row, source]);
                    }
                    TextColumns.Add(column, values);
                    textColumnCount = TextColumns.Count;
                    if (values.Length > rowCount)
                    {
                        rowCount = values.Length;
                    }
                }
                else if (kind == 2)
                {
                    double?[] values = new double?[length];
                    for (int row = dataStart; row <= lastRow; row++)
                    {
                        // Cells that are not double or decimal go through ToNumber's text parse,
                        // so a string past the scan cap turns into null unless it parses.
                        values[row - dataStart] = ToNumber(data[row, source]);
                    }
                    NumberColumns.Add(column, values);
                    numberColumnCount = NumberColumns.Count;
                    if (values.Length > rowCount)
                    {
                        rowCount = values.Length;
                    }
                }
                else if (kind == 3)
                {
                    DateTime?[] values = new DateTime?[length];
                    for (int row = dataStart; row <= lastRow; row++)
                    {
                        // Non-DateTime cells are parsed under the current culture, and failures
                        // give null.
                        values[row - dataStart] = ToDate(data[row, source]);
                    }
                    DateColumns.Add(column, values);
                    dateColumnCount = DateColumns.Count;
                    if (values.Length > rowCount)
                    {
                        rowCount = values.Length;
                    }
                }

                // With a header, a blank header cell becomes an empty name rather than a generated
                // one.
                if (hasHeader)
                {
                    object header = data[data.GetLowerBound(0), source];
                    if (header == null || string.IsNullOrEmpty(header.ToString()))
                    {
                        ColumnNames.Add(column, string.Empty);
                    }
                    else
                    {
                        ColumnNames.Add(column, header.ToString().Trim());
                    }
                }
                else if (firstColumn == 1)
                {
                    // Arrays based at 1 pass the column number straight to ColumnNameFromNumber,
                    // and other bases go through ColumnNameOf, which adds one. Either way the
                    // first column of an array based at 1 or 0 is named "A".
                    ColumnNames.Add(column, ResourceStrings.eHJNYN113(12522) + ColumnNameFromNumber(source));
                }
                else
                {
                    ColumnNames.Add(column, ResourceStrings.eHJNYN113(12534) + ColumnNameOf(source));
                }

                column++;
                // columnCount follows column, which counts only the columns actually added.
                columnCount = column;
            }
        }

        /// <summary>
        /// Longest column length; columns are not checked to have equal lengths.
        /// </summary>
        internal int MaxRowCount()
        {
            return rowCount;
        }

        /// <summary>
        /// Returns a new table holding this table's rows followed by the array's data rows, with
        /// the array's first row always read as the header. This table is left unchanged, but an
        /// array with only a header row returns this table itself.
        /// </summary>
        internal SheetTable FromArray(object[,] data)
        {
            SheetTable result = new SheetTable();
            int firstRow = data.GetLowerBound(0);
            int lastRow = data.GetUpperBound(0);
            int firstColumn = data.GetLowerBound(1);
            int lastColumn = data.GetUpperBound(1);
            // Counts data rows only: row bounds 1 to 4 give 3 new rows.
            int addedRows = lastRow - firstRow;
            if (addedRows == 0)
            {
                return this;
            }
            // Every copied or new array gets this length, so 10 existing rows plus 3 give 13, with
            // the tail null until it is filled.
            int totalRows = rowCount + addedRows;

            // Existing columns are copied into longer arrays at the same keys. Kinds 0 and -1 both
            // reach AddEmptyColumn and come out as kind 0.
            for (int index = 0; index < columnCount; index++)
            {
                if (ColumnKinds[index] == 1)
                {
                    string[] existing = TextColumns[index];
                    string[] copy = new string[totalRows];
                    for (int row = 0; row < rowCount; row++)
                    {
                        copy[row] = existing[row];
                    }
                    result.addColumn(copy, ColumnNames[index]);
                }
                else if (ColumnKinds[index] == 2)
                {
                    double?[] existing = NumberColumns[index];
                    double?[] copy = new double?[totalRows];
                    for (int row = 0; row < rowCount; row++)
                    {
                        copy[row] = existing[row];
                    }
                    result.addColumn(copy, ColumnNames[index]);
                }
                else if (ColumnKinds[index] == 3)
                {
                    DateTime?[] existing = DateColumns[index];
                    DateTime?[] copy = new DateTime?[totalRows];
                    for (int row = 0; row < rowCount; row++)
                    {
                        copy[row] = existing[row];
                    }
                    result.addColumn(copy, ColumnNames[index]);
                }
                else
                {
                    result.AddEmptyColumn(ColumnNames[index]);
                }
            }

            int dataStart = firstRow + 1;
            for (int source = firstColumn; source <= lastColumn; source++)
            {
                // The header cell supplies the name untrimmed, unlike LoadArray. A blank header
                // cell gets a generated name the same way LoadArray makes one.
                string name = "";
                object header = data[firstRow, source];
                if (header != null && !string.IsNullOrEmpty(header.ToString()))
                {
                    name = header.ToString();
                }
                else if (firstColumn == 1)
                {
                    name = ResourceStrings.eHJNYN113(12546) + ColumnNameFromNumber(source);
                }
                else
                {
                    name = ResourceStrings.eHJNYN113(12558) + ColumnNameOf(source);
                }

                // Detection works as in LoadArray, by runtime type over data rows up to the scan
                // cap.
                int kind = 0;
                int scanEnd = lastRow;
                if (scanEnd > MaxScanRows)
                {
                    scanEnd = MaxScanRows;
                }
                for (int row = firstRow + 1; row <= scanEnd; row++)
                {
                    object cell = data[row, source];
                    if (cell == null || string.IsNullOrEmpty(cell.ToString()))
                    {
                        continue;
                    }

                    int cellKind = 2;
                    if (cell.GetType() == typeof(string))
                    {
                        cellKind = 1;
                    }
                    else if (cell.GetType() == typeof(DateTime))
                    {
                        cellKind = 3;
                    }

                    switch (kind)
                    {
                        case 0:
                            if (cellKind == 2)
                            {
                                kind = 2;
                            }
                            else if (cellKind == 3)
                            {
                                kind = 3;
                            }
                            else
                            {
                                kind = 1;
                            }
                            break;
                        case 2:
                            if (cellKind != 2)
                            {
                                kind = 1;
                            }
                            break;
                        case 3:
                            if (cellKind != 3)
                            {
                                kind = 1;
                            }
                            break;
                    }
                    if (kind == 1)
                    {
                        break;
                    }
                }

                // Names compare exactly, including case and surrounding spaces. A match of the
                // same kind receives the rows. A match with another stored kind turns the column
                // into text, converting existing values through GetColumnText, unless the incoming
                // cells were all empty: then the column keeps its kind and its new rows stay null.
                // A match with an empty column gets a fresh array of the incoming kind.
                int match = -1;
                // This table's names and kinds are searched; they describe result's copied columns
                // because the copies keep the same keys.
                for (int index = 0; index < columnCount; index++)
                {
                    if (name != ColumnNames[index])
                    {
                        continue;
                    }
                    if (kind == ColumnKinds[index])
                    {
                        match = index;
                        break;
                    }
                    if (ColumnKinds[index] > 0 && kind > 0)
                    {
                        kind = 1;
                        string[] converted = result.GetColumnText(index);
                        result.SetTextColumn(index, converted, name);
                        match = index;
                        break;
                    }
                    if (kind == 1)
                    {
                        result.SetTextColumn(index, new string[totalRows], name);
                        match = index;
                        break;
                    }
                    if (kind == 2)
                    {
                        result.SetNumberColumn(index, new double?[totalRows], name);
                        match = index;
                        break;
                    }
                    if (kind == 3)
                    {
                        result.SetDateColumn(index, new DateTime?[totalRows], name);
                        match = index;
                        break;
                    }
                }

                // Unmatched columns are appended after the existing ones, and their first rowCount
                // entries stay null. A column whose incoming cells were all empty has kind 0 and
                // adds nothing.
                if (match == -1)
                {
                    if (kind == 1)
                    {
                        string[] values = new string[totalRows];
                        for (int row = dataStart; row <= lastRow; row++)
                        {
                            // Array row r lands at r - dataStart + rowCount, so with dataStart 2
                            // and rowCount 10 the first data row goes to index 10.
                            values[row - dataStart + rowCount] = ToString(data[row, source]);
                        }
                        result.addColumn(values, name);
                    }
                    else if (kind == 2)
                    {
                        double?[] values = new double?[totalRows];
                        for (int row = dataStart; row <= lastRow; row++)
                        {
                            values[row - dataStart + rowCount] = ToNumber(data[row, source]);
                        }
                        result.addColumn(values, name);
                    }
                    else if (kind == 3)
                    {
                        DateTime?[] values = new DateTime?[totalRows];
                        for (int row = dataStart; row <= lastRow; row++)
                        {
                            values[row - dataStart + rowCount] = ToDate(data[row, source]);
                        }
                        result.addColumn(values, name);
                    }
                }
                else
                {
                    // A matched column takes the rows into the array that result already holds,
                    // written in place. After a text conversion, kind is 1, so the incoming cells
                    // are stored through ToString.
                    if (kind == 1)
                    {
                        string[] values = result.TextColumns[match];
                        for (int row = dataStart; row <= lastRow; row++)
                        {
                            values[row - dataStart + rowCount] = ToString(data[row, source]);
                        }
                    }
                    else if (kind == 2)
                    {
                        double?[] values = result.NumberColumns[match];
                        for (int row = dataStart; row <= lastRow; row++)
                        {
                            values[row - dataStart + rowCount] = ToNumber(data[row, source]);
                        }
                    }
                    else if (kind == 3)
                    {
                        DateTime?[] values = result.DateColumns[match];
                        for (int row = dataStart; row <= lastRow; row++)
                        {
                            values[row - dataStart + rowCount] = ToDate(data[row, source]);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Appends a text column under key columnCount and raises rowCount if the array is longer.
        /// The array is stored as given. Keys stay contiguous as long as columns arrive only
        /// through these add methods.
        /// </summary>
        internal void addColumn(string[] values, string name)
        {
            TextColumns.Add(columnCount, values);
            ColumnNames.Add(columnCount, name);
            ColumnKinds.Add(columnCount, 1);
            textColumnCount++;
            columnCount++;
            if (values.Length > rowCount)
            {
                rowCount = values.Length;
            }
        }

        /// <summary>
        /// Number counterpart of the text addColumn, with kind 2.
        /// </summary>
        internal void addColumn(double?[] values, string name)
        {
            NumberColumns.Add(columnCount, values);
            ColumnNames.Add(columnCount, name);
            ColumnKinds.Add(columnCount, 2);
            numberColumnCount++;
            columnCount++;
            if (values.Length > rowCount)
            {
                rowCount = values.Length;
            }
        }

        /// <summary>
        /// Date counterpart of the text addColumn, with kind 3.
        /// </summary>
        internal void addColumn(DateTime?[] values, string name)
        {
            DateColumns.Add(columnCount, values);
            ColumnNames.Add(columnCount, name);
            ColumnKinds.Add(columnCount, 3);
            dateColumnCount++;
            columnCount++;
            if (values.Length > rowCount)
            {
                rowCount = values.Length;
            }
        }

        /// <summary>
        /// Adds a name under kind 0 with no array, and rowCount is left as it is.
        /// </summary>
        internal void AddEmptyColumn(string name)
        {
            ColumnNames.Add(columnCount, name);
            ColumnKinds.Add(columnCount, 0);
            columnCount++;
        }

        /// <summary>
        /// Replaces column index with a text array or converts it to text. It returns false for an
        /// index outside 0 to columnCount - 1, or for an array whose length differs from rowCount.
        /// </summary>
        internal bool SetTextColumn(int index, string[] values, string name)
        {
            if (index < 0 || index >= columnCount)
            {
                return false;
            }
            if (values.Length != rowCount)
            {
                return false;
            }

            // When the kind is unchanged only the array is swapped, so the name argument applies
            // only when the kind changes.
            if (ColumnKinds[index] == 1)
            {
                TextColumns[index] = values;
                return true;
            }
            // A change of kind adds the array to TextColumns and removes the old array, so each
            // key keeps at most one data array. Kinds 0 and -1 have no array to remove.
            if (ColumnKinds[index] == 2)
            {
                TextColumns.Add(index, values);
                NumberColumns.Remove(index);
            }
            else if (ColumnKinds[index] == 3)
            {
                TextColumns.Add(index, values);
                DateColumns.Remove(index);
            }
            else
            {
                TextColumns.Add(index, values);
            }
            ColumnKinds[index] = 1;
            // A null name keeps the current one.
            if (name != null)
            {
                ColumnNames[index] = name;
            }
            return true;
        }

        /// <summary>
        /// Date counterpart of SetTextColumn, with the same index and length checks.
        /// </summary>
        internal bool SetDateColumn(int index, DateTime?[] values, string name)
        {
            if (index < 0 || index >= columnCount)
            {
                return false;
            }
            if (values.Length != rowCount)
            {
                return false;
            }

            if (ColumnKinds[index] == 3)
            {
                DateColumns[index] = values;
                return true;
            }
            if (ColumnKinds[index] == 2)
            {
                DateColumns.Add(index, values);
                NumberColumns.Remove(index);
            }
            else if (ColumnKinds[index] == 1)
            {
                DateColumns.Add(index, values);
                TextColumns.Remove(index);
            }
            else
            {
                DateColumns.Add(index, values);
            }
            ColumnKinds[index] = 3;
            if (name != null)
            {
                ColumnNames[index] = name;
            }
            return true;
        }

        /// <summary>
        /// Number counterpart of SetTextColumn, with the same index and length checks.
        /// </summary>
        internal bool SetNumberColumn(int index, double?[] values, string name)
        {
            if (index < 0 || index >= columnCount)
            {
                return false;
            }
            if (values.Length != rowCount)
            {
                return false;
            }

            if (ColumnKinds[index] == 2)
            {
                NumberColumns[index] = values;
                return true;
            }
            if (ColumnKinds[index] == 1)
            {
                NumberColumns.Add(index, values);
                TextColumns.Remove(index);
            }
            else if (ColumnKinds[index] == 3)
            {
                NumberColumns.Add(index, values);
                DateColumns.Remove(index);
            }
            else
            {
                NumberColumns.Add(index, values);
            }
            ColumnKinds[index] = 2;
            if (name != null)
            {
                ColumnNames[index] = name;
            }
            return true;
        }

        /// <summary>
        /// Gives a text view of any column. A text column returns its stored array, so writes to
        /// the result change the table. Number and date columns convert into new arrays, with null
        /// becoming an empty string and other values formatted by ToString under the current
        /// culture. Kinds 0 and -1, or a text kind with no array, give rowCount nulls.
        /// </summary>
        internal string[] GetColumnText(int index)
        {
            if (ColumnKinds[index] == 1)
            {
                string[] text;
                if (!TextColumns.TryGetValue(index, out text))
                {
                    return new string[rowCount];
                }
                return text;
            }
            if (ColumnKinds[index] == 2)
            {
                return Array.ConvertAll<double?, string>(NumberColumns[index], value => !value.HasValue ? string.Empty : value.ToString());
            }
            if (ColumnKinds[index] == 3)
            {
                return Array.ConvertAll<DateTime?, string>(DateColumns[index], value => !value.HasValue ? string.Empty : value.ToString());
            }
            return new string[rowCount];
        }

        /// <summary>
        /// Reads only lines that begin and end with a pair of resource markers and skips all
        /// others. The first such line gives the headers and each later one is a row numbered from
        /// 0. The outer framing is removed by dropping the first and last character.
        /// </summary>
        internal void ParseValueLine(List<string> lines)
        {
            if (lines != null && lines.Count > 0)
            {
                List<string> headers = new List<string>();
                int row = 0;
                foreach (string line in lines)
                {
                    if (line.StartsWith(ResourceStrings.eHJNYN113(12570)) && line.EndsWith(ResourceStrings.eHJNYN113(12576)))
                    {
                        if (headers.Count == 0)
                        {
                            string content = line.Substring(1, line.Length - 2);
                            // A header part that carries the part markers loses one character at
                            // each end; any other part is kept as it is.
                            foreach (string part in content.Split(','))
                            {
                                if (part.StartsWith(ResourceStrings.eHJNYN113(12582)) && part.EndsWith(ResourceStrings.eHJNYN113(12588)))
                                {
                                    headers.Add(part.Substring(1, part.Length - 2));
                                }
                                else
                                {
                                    headers.Add(part);
                                }
                            }
                        }
                        else
                        {
                            // Columns are matched by position. A column is created the first time
                            // its index is reached and is typed from that row's cell: a marked
                            // value makes text and anything else makes a number, sized lines.Count
                            // - 1.
                            int index = 0;
                            string content = line.Substring(1, line.Length - 2);
                            foreach (string value in content.Split(','))
                            {
                                if (value.StartsWith(ResourceStrings.eHJNYN113(12594)) && value.EndsWith(ResourceStrings.eHJNYN113(12600)))
                                {
                                    if (index >= columnCount)
                                    {
                                        string[] texts = new string[lines.Count - 1];
                                        if (headers.Count > index)
                                        {
                                            addColumn(texts, headers[index]);
                                        }
                                        else
                                        {
                                            addColumn(texts, ResourceStrings.eHJNYN113(12606) + ColumnNameOf(index));
                                        }
                                    }
                                    // A marked value is stored as it stands, markers included, and
                                    // only into a text column; in a number column it is dropped.
                                    if (ColumnKinds[index] == 1)
                                    {
                                        TextColumns[index][row] = value;
                                    }
                                }
                                else
                                {
                                    if (index >= columnCount)
                                    {
                                        double?[] numbers = new double?[lines.Count - 1];
                                        if (headers.Count > index)
                                        {
                                            addColumn(numbers, headers[index]);
                                        }
                                        else
                                        {
                                            addColumn(numbers, ResourceStrings.eHJNYN113(12618) + ColumnNameOf(index));
                                        }
                                    }
                                    // Unparsable text leaves a number cell null, and an unmarked
                                    // value that falls in a text column is stored as text.
                                    if (ColumnKinds[index] == 2)
                                    {
                                        double number;
                                        if (double.TryParse(value, out number))
                                        {
                                            NumberColumns[index][row] = number;
                                        }
                                    }
                                    else
                                    {
                                        TextColumns[index][row] = value;
                                    }
                                }
                                // Split on ',' does not look at the markers, so a comma inside a
                                // marked value starts a new cell.
                                index++;
                            }
                            row++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splits delimited lines into columns: the result holds one List&lt;string&gt; per field
        /// position, each with that field from every record. The separator may be several
        /// characters and must be a string, since the cast sits outside the try. Fields between
        /// quote characters may contain the separator and line breaks.
        /// </summary>
        internal static List<List<string>> ParseCsvRecords(List<string> csv, object separator)
        {
            List<List<string>> columns = new List<List<string>>();
            char quote = '"';
            string quoteText = ResourceStrings.eHJNYN113(12630);
            char[] separatorChars = ((string)separator).ToCharArray();
            int separatorLength = separatorChars.Length;
            // Any exception inside ends parsing and returns the columns built so far.
            try
            {
                int columnTotal = 0;
                int lineIndex = 0;
                bool padColumns = false;
                // An empty list returns no columns.
                if (lineIndex >= csv.Count)
                {
                    return columns;
                }
                string line = csv[lineIndex];
                if (line == null)
                {
                    line = string.Empty;
                }
                char[] chars = line.ToCharArray();
                int length = chars.Length;
                int fieldStart = 0;
                int column = 0;
                bool outsideQuotes = true;

                while (lineIndex < csv.Count)
                {
                    for (int i = 0; i < length; i++)
                    {
                        // Each quote character flips the state, and separators count only outside
                        // quotes, so the comma in "b,c" stays part of the field.
                        if (chars[i] == quote)
                        {
                            outsideQuotes = !outsideQuotes;
                        }
                        int matched = 0;
                        // Matches the separator one character at a time from i, and a partial
                        // match simply ends the inner loop. With separator ";;", the text "a;;b"
                        // matches at i = 1 and cuts off field "a".
                        while (outsideQuotes && matched < separatorLength && i + matched < length && chars[i + matched] == separatorChars[matched])
                        {
                            matched++;
                            if (matched == separatorLength)
                            {
                                while (column >= columnTotal)
                                {
                                    columns.Add(new List<string>());
                                    columnTotal++;
                                    // padColumns is false while the first line is read, so columns
                                    // created there get no leading nulls. Later they get one null
                                    // for each earlier record: column 0's count less the current one.
                                    if (padColumns)
                                    {
                                        for (int k = 0; k < columns[0].Count - 1; k++)
                                        {
                                            columns[column].Add(null);
                                        }
                                    }
                                }
                                // A field with quotes at both ends loses them, and each doubled
                                // quoteText becomes one. A separator right after another gives
                                // null. The record a,"b,c",d yields a, b,c and d.
                                if (i > fieldStart)
                                {
                                    if (chars[fieldStart] == quote && chars[i - 1] == quote)
                                    {
                                        string field = new string(chars, fieldStart + 1, i - fieldStart - 2).Replace(quoteText + quoteText, quoteText);
                                        columns[column].Add(field);
                                        outsideQuotes = true;
                                    }
                                    else
                                    {
                                        columns[column].Add(new string(chars, fieldStart, i - fieldStart));
                                    }
                                }
                                else
                                {
                                    columns[column].Add(null);
                                }
                                column++;
                                // Moves i to the separator's last character, so the loop's
                                // increment and the next fieldStart both land just after it.
                                i = i + separatorLength - 1;
                                fieldStart = i + 1;
                            }
                        }

                        // At the last character the remaining field is closed. After a trailing
                        // separator fieldStart lies past the end and null is added, so "a," gives
                        // "a" and null. An unquoted field is taken as is, and a field quoted at
                        // both ends is unwrapped.
                        if (i + 1 == length)
                        {
                            while (column >= columnTotal)
                            {
                                columns.Add(new List<string>());
                                columnTotal++;
                                if (padColumns)
                                {
                                    for (int k = 0; k < columns[0].Count - 1; k++)
                                    {
                                        columns[column].Add(null);
                                    }
                                }
                            }
                            if (fieldStart + 1 >= length || chars[fieldStart] != quote || chars[fieldStart] == quote && chars[length - 1] == quote)
                            {
                                if (fieldStart + 1 > length)
                                {
                                    columns[column].Add(null);
                                }
                                else if (chars[fieldStart] != quote)
                                {
                                    columns[column].Add(new string(chars, fieldStart, length - fieldStart));
                                }
                                else
                                {
                                    string field = new string(chars, fieldStart + 1, length - fieldStart - 2).Replace(quoteText + quoteText, quoteText);
                                    columns[column].Add(field);
                                    outsideQuotes = true;
                                }
                            }
                            else if (lineIndex + 1 < csv.Count)
                            {
                                // A field that opens a quote and does not close it by the end of
                                // the line pulls in the next line.
                                string nextLine = csv[++lineIndex];
                                if (nextLine == null)
                                {
                                    nextLine = string.Empty;
                                }
                                // Joining with Environment.NewLine keeps a line break that sat
                                // inside a quoted field. The scan carries on because length now
                                // covers the joined text, and the joined line is not read again.
                                line = string.Concat(line, Environment.NewLine, nextLine);
                                chars = line.ToCharArray();
                                length = chars.Length;
                            }
                        }
                    }

                    // Moves to the next record and resets the position and column; from the second
                    // record on, padColumns is set. A record with fewer fields adds nothing to the
                    // columns it lacks.
                    lineIndex++;
                    if (lineIndex < csv.Count)
                    {
                        line = csv[lineIndex];
                        if (line == null)
                        {
                            line = string.Empty;
                        }
                        chars = line.ToCharArray();
                        length = chars.Length;
                        fieldStart = 0;
                        column = 0;
                        padColumns = true;
                    }
                }
            }
            catch
            {
            }
            return columns;
        }

        /// <summary>
        /// Works like LoadRowsSimple, but detection stops at MaxScanRows and columns ending with
        /// kind 0 or -1 are skipped entirely. Output keys therefore run without gaps: sources 0, 2
        /// and 3 with source 1 skipped become keys 0, 1 and 2. columnFormats must not be null,
        /// since ContainsKey is called on it directly.
        /// </summary>
        private void LoadRowsLimited(List<List<string>> columns, bool hasHeader, string dateFormat, Dictionary<int, string> columnFormats, string decimalSeparator, string groupSeparator)
        {
            NumberFormatInfo numberFormat = new CultureInfo(CultureInfo.CurrentCulture.LCID).NumberFormat;
            if (!string.IsNullOrEmpty(groupSeparator))
            {
                numberFormat.NumberGroupSeparator = groupSeparator;
            }
            if (!string.IsNullOrEmpty(decimalSeparator))
            {
                numberFormat.NumberDecimalSeparator = decimalSeparator;
            }
            ColumnNames = new Dictionary<int, string>();
            ColumnKinds = new Dictionary<int, int>();
            rowCount = 0;
            int column = 0;
            int firstRow = 0;
            int lastRow = columns[0].Count - 1;

            for (int source = 0; source <= columns.Count - 1; source++)
            {
                int kind = 0;
                if (columnFormats.ContainsKey(source))
                {
                    if (columnFormats[source] == ResourceStrings.eHJNYN113(12636))
                    {
                        kind = 1;
                    }
                    else if (columnFormats[source] == ResourceStrings.eHJNYN113(12648))
                    {
                        kind = 2;
                    }
                    else if (columnFormats[source].StartsWith(ResourceStrings.eHJNYN113(12664)))
                    {
                        kind = 3;
                    }
                    else if (columnFormats[source] == ResourceStrings.eHJNYN113(12678))
                    {
                        kind = -1;
                    }
                }

                if (kind == 0)
                {
                    int scanStart = firstRow;
                    int scanEnd = lastRow;
                    if (hasHeader)
                    {
                        scanStart++;
                    }
                    if (scanEnd > MaxScanRows)
                    {
                        scanEnd = MaxScanRows;
                    }
                    // Keeps the scan within this column's own length; any row beyond it reads as
                    // null through ElementAtOrDefault and casts no vote.
                    if (scanEnd > columns[source].Count)
                    {
                        scanEnd = columns[source].Count - 1;
                    }
                    for (int row = scanStart; row <= scanEnd; row++)
                    {
                        string value = columns[source].ElementAtOrDefault(row);
                        if (string.IsNullOrEmpty(value))
                        {
                            continue;
                        }
                        // The same test as IsNumber, written inline: a parsable value votes for
                        // number unless it starts with '0' and is one or more, so "042" votes for
                        // text.
                        int valueKind = 1;
                        if (ToDate(value, dateFormat).HasValue)
                        {
                            valueKind = 3;
                        }
                        else if (ToNumber(value, numberFormat).HasValue && (value[0] != '0' || ToNumber(value, numberFormat) < 1d))
                        {
                            valueKind = 2;
                        }

                        switch (kind)
                        {
                            case 0:
                                kind = valueKind;
                                break;
                            case 2:
                                if (valueKind != 2)
                                {
                                    kind = 1;
                                }
                                break;
                            case 3:
                                if (valueKind != 3)
                                {
                                    kind = 1;
                                }
                                break;
                        }
                        if (kind == 1)
                        {
                            break;
                        }
                    }
                }

                // Only typed columns get a key, a name and an array, and column advances only
                // inside this block.
                if (kind > 0)
                {
                    ColumnKinds.Add(column, kind);

                    int dataStart = firstRow;
                    if (hasHeader)
                    {
                        dataStart++;
                    }
                    int length = 1 + lastRow - dataStart;

                    if (kind == 1)
                    {
                        string[] values = new string[length];
                        for (int row = dataStart; row <= lastRow; row++)
                        {
                            values[row - dataStart] = columns[source][row];
                        }
                        TextColumns.Add(column, values);
                        textColumnCount = TextColumns.Count;
                        if (values.Length > rowCount)
                        {
                            rowCount = values.Length;
                        }
                    }
                    else if (kind == 2)
                    {
                        double?[] values = new double?[length];
                        for (int row = dataStart; row <= lastRow; row++)
                        {
                            values[row - dataStart] = ToNumber(columns[source][row], numberFormat);
                        }
                        NumberColumns.Add(column, values);
                        numberColumnCount = NumberColumns.Count;
                        if (values.Length > rowCount)
                        {
                            rowCount = values.Length;
                        }
                    }
                    else if (kind == 3)
                    {
                        DateTime?[] values = new DateTime?[length];
                        string format = dateFormat;
                        if (columnFormats.ContainsKey(source) && columnFormats[source].StartsWith(ResourceStrings.eHJNYN113(12690)))
                        {
                            format = columnFormats[source].Substring(5);
                        }
                        for (int row = dataStart; row <= lastRow; row++)
                        {
                            values[row - dataStart] = ToDate(columns[source][row], format);
                        }
                        DateColumns.Add(column, values);
                        dateColumnCount = DateColumns.Count;
                        if (values.Length > rowCount)
                        {
                            rowCount = values.Length;
                        }
                    }

                    string header = columns[source][0];
                    if (hasHeader && header != null && !string.IsNullOrEmpty(header))
                    {
                        ColumnNames.Add(column, header.Trim());
                    }
                    else
                    {
                        // Generated names use the source position, so a skipped source leaves a
                        // gap in the letters but not in the keys.
                        ColumnNames.Add(column, ResourceStrings.eHJNYN113(12704) + ColumnNameOf(source));
                    }
                    columnCount = ColumnNames.Count;
                    column++;
                }
            }
        }

        /// <summary>
        /// Reads the first line as comma-separated headers and every later line as a row. New
        /// columns are created and typed by position as in ParseValueLine, but no outer framing is
        /// removed, and new columns are sized csv.Count - 1.
        /// </summary>
        internal void ParseCsvLines(List<string> csv)
        {
            if (csv != null && csv.Count > 0)
            {
                List<string> headers = new List<string>();
                int row = 0;
                foreach (string line in csv)
                {
                    if (headers.Count == 0)
                    {
                        foreach (string part in line.Split(','))
                        {
                            if (part.StartsWith(ResourceStrings.eHJNYN113(12716)) && part.EndsWith(ResourceStrings.eHJNYN113(12722)))
                            {
                                headers.Add(part.Substring(1, part.Length - 2));
                            }
                            else
                            {
                                headers.Add(part);
                            }
                        }
                    }
                    else
                    {
                        int index = 0;
                        foreach (string value in line.Split(','))
                        {
                            if (value.StartsWith(ResourceStrings.eHJNYN113(12728)) && value.EndsWith(ResourceStrings.eHJNYN113(12734)))
                            {
                                if (index >= columnCount)
                                {
                                    string[] texts = new string[csv.Count - 1];
                                    if (headers.Count > index)
                                    {
                                        addColumn(texts, headers[index]);
                                    }
                                    else
                                    {
                                        addColumn(texts, ResourceStrings.eHJNYN113(12740) + ColumnNameOf(index));
                                    }
                                }
                                if (ColumnKinds[index] == 1)
                                {
                                    TextColumns[index][row] = value;
                                }
                            }
                            else
                            {
                                if (index >= columnCount)
                                {
                                    double?[] numbers = new double?[csv.Count - 1];
                                    if (headers.Count > index)
                                    {
                                        addColumn(numbers, headers[index]);
                                    }
                                    else
                                    {
                                        addColumn(numbers, ResourceStrings.eHJNYN113(12752) + ColumnNameOf(index));
                                    }
                                }
                                if (ColumnKinds[index] == 2)
                                {
                                    double number;
                                    if (double.TryParse(value, out number))
                                    {
                                        NumberColumns[index][row] = number;
                                    }
                                }
                                else
                                {
                                    TextColumns[index][row] = value;
                                }
                            }
                            index++;
                        }
                        row++;
                    }
                }
            }
        }

        internal void ForEachLine(List<string> lines)
        {
            foreach (string line in lines)
            {
            }
        }

        /// <summary>
        /// Zero-based index from letters: "A" gives 0, and more than three letters gives -1.
        /// </summary>
        internal static int ColumnLetterToIndex(object letters)
        {
            return ColumnLetterToNumber(letters) - 1;
        }

        /// <summary>
        /// Reads the letters as base 26 with A as 1, after upper-casing; each character counts as
        /// its code minus 64. "AB" gives 1 × 26 + 2 = 28 and "ZZZ" gives 18278. More than three
        /// letters returns 0.
        /// </summary>
        internal static int ColumnLetterToNumber(object letters)
        {
            int number = 0;
            string text = ((string)letters).ToUpper();
            if (((string)letters).Length > 3)
            {
                return 0;
            }
            for (int i = text.Length - 1; i >= 0; i--)
            {
                int digit = text[i] - 64;
                number += digit * (int)Math.Pow(26d, text.Length - (i + 1));
            }
            return number;
        }

        /// <summary>
        /// Zero-based counterpart: 0 gives "A" and 27 gives "AB".
        /// </summary>
        internal static string ColumnNameOf(int index)
        {
            return ColumnNameFromNumber(index + 1);
        }

        /// <summary>
        /// Bijective base 26, built from the right. For 28: (28 - 1) mod 26 = 1 gives 'B', and (28
        /// - 2) / 26 = 1 remains. Then 0 gives 'A', so the result is "AB"; 703 gives "AAA". Zero or
        /// a negative number gives an empty string. The subtraction always leaves a multiple of 26,
        /// so the decimal division is exact.
        /// </summary>
        internal static string ColumnNameFromNumber(int number)
        {
            string name = "";
            decimal remaining = number;
            while (remaining > 0m)
            {
                decimal digit = (remaining - 1m) % 26m;
                char letter = (char)(digit + 65m);
                name = letter + name;
                remaining = (remaining - (digit + 1m)) / 26m;
            }
            return name;
        }
    }
}
