/*
 * Holds the connector's per-instance state and the helpers that build sheet output and resolve
 * report dates. The AddSheet…Column methods and CreateErrorValues collect typed value arrays into
 * SheetTable objects, either kept per sheet name in Columns or built on the spot for a single
 * error value. FormatRelativeDate and FormatPeriodDate each read three variables through
 * GetVariableText and turn them into one date string. A fixed value wins, then a keyword computed
 * from DateTime.Today, then a fallback. ShiftDateRange can then use a count and a unit to derive a
 * missing end date from the start date, or a missing start date from the end date.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.Reflection;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace brabeBex
{
    public partial class brabeBex
    {
        /// <summary>
        /// Verbatim literal holding a single double-quote character, since a doubled quote is the
        /// escape inside @"...".
        /// </summary>
        const string Quote = @"""";
        bool proMode;
        /// <summary>
        /// Backs _variables, which hands out and replaces this same dictionary instance, so a
        /// caller that changes the returned dictionary changes this object's state.
        /// </summary>
        Dictionary<string, object> variables;

        public Dictionary<string, object> _variables
        {
            get { return variables; }
            set { variables = value; }
        }

        public void SetProMode(
            System.Boolean enabled)
        {
            proMode = enabled;
        }

		bool hasHeaderRow;
		bool isDirty;
		bool isLoaded;
		/// <summary>
		/// These statics are shared by every brabeBex instance rather than held per object.
		/// </summary>
		internal static System.String RedirectAddress;
		internal static System.String ExternalNameB;
		internal static System.String ColumnPrefix;
		internal static System.String SignInAddress;
		internal static System.String DefaultFormat;
		internal static System.String TokenAddress;
		internal static System.String ApiEndpoint;
		internal static System.String AccountId;
		internal static System.String AccountsAddress;
		internal static System.String CampaignName;
		internal static System.String AdGroupName;
		/// <summary>
		/// Keyed by sheet name; each AddSheet…Column call appends to the SheetTable under its key,
		/// so columns for one sheet pile up across calls in call order.
		/// </summary>
		internal Dictionary<System.String, SheetTable> Columns;
		System.DateTime lastUpdated;
		ConnectorContext context;

        /// <summary>
        /// Gets or creates the SheetTable for sheetName and then adds the column to it, so the
        /// first column for a sheet also registers the sheet; Columns must already be assigned, as
        /// ContainsKey is called on it directly.
        /// </summary>
        public void AddSheetTextColumn(
            System.String sheetName,
            System.String columnName,
            System.String[] values)
        {
            SheetTable table;
            if (!Columns.ContainsKey(sheetName))
            {
                table = new SheetTable();
                Columns.Add(sheetName, table);
            }
            else
            {
                table =
                Columns[sheetName];
            }
            table.addColumn(values, columnName);
        }
    
        /// <summary>
        /// Same get-or-create flow as AddSheetTextColumn, with the branches in the opposite order,
        /// for nullable doubles.
        /// </summary>
        public void AddSheetNumericColumn(
        System.String sheetName,
        System.String columnName,
        System.Double?[] values)
        {
            SheetTable table;
            if (this.Columns.ContainsKey(sheetName))
            {
                table = this.Columns[sheetName];
            }
            else
            {
                table = new SheetTable(
                );

                Columns.Add(
                    sheetName,
                    table);
            }
            table.addColumn(values, columnName);
        }


        /// <summary>
        /// Same get-or-create flow for nullable dates.
        /// </summary>
        public void AddSheetDateColumn(
        System.String sheetName,
        System.String columnName,
        System.DateTime?[] values)
        {
            SheetTable table;
            if (!Columns.ContainsKey(sheetName))
            {
                table = new SheetTable();
                Columns.Add(sheetName, table);
            }
            else
            {
                table =
                Columns[sheetName];
            }
            table.addColumn(values, columnName);
        }

        

        /// <summary>
        /// Builds a separate one-column table headed ERROR whose single row is err, and returns its
        /// objects() result; Columns is left untouched.
        /// </summary>
        Object[] CreateErrorValues(
        System.String err)
        {

            SheetTable table = new SheetTable();

            String[] values =
            new String[1];

            values[0] = err;


            table.addColumn(values, "ERROR");


            return table.objects();
        }

        



        /// <summary>
        /// Resolves a date that falls at or before today: a non-empty fixed value is returned as
        /// is, then an empty keyword yields the fallback or "", otherwise the keyword picks a
        /// calendar rule; an unmatched keyword gives "".
        /// </summary>
        String FormatRelativeDate()
        {
            String fixedDate = GetVariableText(Resources.ResourceStrings.eHJNYN113(616));

            String relativeDate = GetVariableText(Resources.ResourceStrings.eHJNYN113(638));

            String fallback = GetVariableText(Resources.ResourceStrings.eHJNYN113(656));

            if (!string.IsNullOrEmpty(fixedDate))
            {
                return fixedDate;
            }

            if (string.IsNullOrEmpty(relativeDate))
            {
                if (string.IsNullOrEmpty(fallback))
                {
                    return "";
                }
                return fallback;
            }

            // Read once so that every branch works from the same midnight-based date.
            DateTime today = DateTime.Today;

            int offset;

            if (string.Equals(relativeDate, Resources.ResourceStrings.eHJNYN113(670), StringComparison.Ordinal))
            {
                return today.ToString(Resources.ResourceStrings.eHJNYN113(684));
            }

            if (string.Equals(relativeDate, Resources.ResourceStrings.eHJNYN113(704), StringComparison.Ordinal))
            {
                return today.AddDays(-1).ToString(Resources.ResourceStrings.eHJNYN113(726));
            }

            if (string.Equals(relativeDate, Resources.ResourceStrings.eHJNYN113(746), StringComparison.Ordinal))
            {
                // Goes back DayOfWeek days to this week's Sunday, with Sunday as 0; Wednesday (3)
                // gives −3.
                offset = -(int)today.DayOfWeek;
                return today.AddDays(offset).ToString(Resources.ResourceStrings.eHJNYN113(768));
            }

            if (string.Equals(relativeDate, Resources.ResourceStrings.eHJNYN113(788), StringComparison.Ordinal))
            {
                // Steps back to this week's Monday; Wednesday gives 1−3 = −2, while Sunday gives
                // 1, which is turned into −6, the Monday before.
                offset = 1 - (int)today.DayOfWeek;
                if (offset > 0)
                {
                    offset -= 7;
                }
                return today.AddDays(offset).ToString(Resources.ResourceStrings.eHJNYN113(816));
            }

            // Prefix match rather than equality, so any keyword starting with this text maps to
            // the first of the current month; the 17th gives 1−17 = −16.
            if (relativeDate.StartsWith(Resources.ResourceStrings.eHJNYN113(836), StringComparison.Ordinal))
            {
                offset = 1 - today.Day;
                return today.AddDays(offset).ToString(Resources.ResourceStrings.eHJNYN113(860));
            }

            if (string.Equals(relativeDate, Resources.ResourceStrings.eHJNYN113(880), StringComparison.Ordinal))
            {
                // One week before this week's Sunday; Wednesday goes back 3+7 = 10 days.
                offset = -(int)today.DayOfWeek;
                return today.AddDays(offset - 7).ToString(Resources.ResourceStrings.eHJNYN113(902));
            }

            if (string.Equals(relativeDate, Resources.ResourceStrings.eHJNYN113(922), StringComparison.Ordinal))
            {
                // The Monday rule from above moved back a further week; Sunday goes back 6+7 = 13
                // days.
                offset = 1 - (int)today.DayOfWeek;
                if (offset > 0)
                {
                    offset -= 7;
                }
                return today.AddDays(offset - 7).ToString(Resources.ResourceStrings.eHJNYN113(950));
            }

            if (string.Equals(relativeDate, Resources.ResourceStrings.eHJNYN113(970), StringComparison.Ordinal))
            {
                // First of this month, then one month back; March 17 becomes March 1, then
                // February 1.
                offset = 1 - today.Day;
                return today.AddDays(offset).AddMonths(-1).ToString(Resources.ResourceStrings.eHJNYN113(994));
            }

            return "";
        }

        
        
        /// <summary>
        /// Resolves a date at or after today, or the end of a past period, with the same order as
        /// FormatRelativeDate: the fixed value, then the keyword or fallback, with "" when nothing
        /// matches.
        /// </summary>
        String FormatPeriodDate()
        {
            String fixedDate = GetVariableText(Resources.ResourceStrings.eHJNYN113(1014));

            String relativeDate = GetVariableText(Resources.ResourceStrings.eHJNYN113(1032));

            String fallback = GetVariableText(Resources.ResourceStrings.eHJNYN113(1046));

            if (!string.IsNullOrEmpty(fixedDate))
            {
                return fixedDate;
            }

            if (string.IsNullOrEmpty(relativeDate))
            {
                if (string.IsNullOrEmpty(fallback))
                {
                    return "";
                }
                return fallback;
            }

            DateTime today = DateTime.Today;

            int offset;

            if (string.Equals(relativeDate, Resources.ResourceStrings.eHJNYN113(1056), StringComparison.Ordinal))
            {
                return today.ToString(Resources.ResourceStrings.eHJNYN113(1070));
            }

            if (string.Equals(relativeDate, Resources.ResourceStrings.eHJNYN113(1090), StringComparison.Ordinal))
            {
                return today.AddDays(-1).ToString(Resources.ResourceStrings.eHJNYN113(1112));
            }

            if (string.Equals(relativeDate, Resources.ResourceStrings.eHJNYN113(1132), StringComparison.Ordinal))
            {
                // Days forward to Saturday; Wednesday (3) gives 3 days, and Saturday itself gives
                // 0, so today.
                offset = 6 - (int)today.DayOfWeek;
                if (offset < 0)
                {
                    offset += 7;
                }
                return today.AddDays(offset).ToString(Resources.ResourceStrings.eHJNYN113(1154));
            }

            if (string.Equals(relativeDate, Resources.ResourceStrings.eHJNYN113(1174), StringComparison.Ordinal))
            {
                // Moves forward to the next Sunday as 7 − DayOfWeek; Wednesday gives −3+7 = 4,
                // while Sunday stays at 0, meaning today.
                offset = -(int)today.DayOfWeek;
                if (offset < 0)
                {
                    offset += 7;
                }
                return today.AddDays(offset).ToString(Resources.ResourceStrings.eHJNYN113(1202));
            }

            if (relativeDate.StartsWith(Resources.ResourceStrings.eHJNYN113(1222), StringComparison.Ordinal))
            {
                // The first of next month minus one day is the last day of the current month,
                // which also handles month lengths and leap years: in February 2024 this gives
                // February 29.
                DateTime nextMonth = new DateTime(today.Year, today.Month, 1).AddMonths(1);
                return nextMonth.AddDays(-1).ToString(Resources.ResourceStrings.eHJNYN113(1246));
            }

            if (string.Equals(relativeDate, Resources.ResourceStrings.eHJNYN113(1266), StringComparison.Ordinal))
            {
                // The Saturday before this week's Sunday: goes back DayOfWeek plus one days, so
                // Sunday gives yesterday. Example: Wednesday (3) goes back 4 days.
                offset = -(int)today.DayOfWeek - 1;
                if (offset > 0)
                {
                    offset -= 7;
                }
                return today.AddDays(offset).ToString(Resources.ResourceStrings.eHJNYN113(1288));
            }

            if (string.Equals(relativeDate, Resources.ResourceStrings.eHJNYN113(1308), StringComparison.Ordinal))
            {
                // This week's Sunday, since −DayOfWeek is at most zero; Wednesday gives −3.
                offset = -(int)today.DayOfWeek;
                if (offset > 0)
                {
                    offset -= 7;
                }
                return today.AddDays(offset).ToString(Resources.ResourceStrings.eHJNYN113(1336));
            }

            if (string.Equals(relativeDate, Resources.ResourceStrings.eHJNYN113(1356), StringComparison.Ordinal))
            {
                // The day before the first of this month is the last day of the previous month;
                // March 10 gives February 28 or 29.
                DateTime monthStart = new DateTime(today.Year, today.Month, 1);
                return monthStart.AddDays(-1).ToString(Resources.ResourceStrings.eHJNYN113(1380));
            }

            return "";
        }
        
		
        /// <summary>
        /// Fills in one end of a range from the count and unit variables. A non-empty startDate
        /// takes precedence and rewrites endDate; only when it is empty is startDate derived from
        /// endDate. Dates are read as four year digits, two month digits and the rest as day.
        /// </summary>
        void ShiftDateRange(ref
        System.String startDate,
        ref
        System.String endDate)
        {
            String countText = GetVariableText(Resources.ResourceStrings.eHJNYN113(1400));
            String unit = GetVariableText(Resources.ResourceStrings.eHJNYN113(1432));

            int count = 0;
            int year = 0;
            int month = 0;
            int day = 0;

            // A count that does not parse as an int leaves both dates unchanged.
            if (!int.TryParse(countText, out count))
            {
                return;
            }

            if (!string.IsNullOrEmpty(startDate))
            {
                // Unparsed parts stay 0, and new DateTime then throws for a year, month or day of
                // 0; a string shorter than six characters makes Substring throw.
                int.TryParse(startDate.Substring(0, 4), out year);
                int.TryParse(startDate.Substring(4, 2), out month);
                int.TryParse(startDate.Substring(6), out day);

                DateTime fromDate = new DateTime(year, month, day);

                if (unit == Resources.ResourceStrings.eHJNYN113(1464))
                {
                    // Inclusive day count: a start of January 10 with count 7 ends on January 16;
                    // a count of 0 puts the end one day before the start.
                    endDate = fromDate.AddDays(count - 1).ToString(Resources.ResourceStrings.eHJNYN113(1476));
                    return;
                }

                if (unit == Resources.ResourceStrings.eHJNYN113(1496))
                {
                    // Inclusive weeks: count 2 adds 13 days, so January 10 ends on January 23.
                    endDate = fromDate.AddDays(count * 7 - 1).ToString(Resources.ResourceStrings.eHJNYN113(1510));
                    return;
                }

                if (unit == Resources.ResourceStrings.eHJNYN113(1530))
                {
                    // Same day next month minus one: January 10 with count 1 ends on February 9;
                    // an unmatched unit leaves endDate as it was.
                    endDate = fromDate.AddMonths(count).AddDays(-1).ToString(Resources.ResourceStrings.eHJNYN113(1546));
                }
                return;
            }

            // With both ends empty there is nothing to anchor the range, so both stay unchanged.
            if (string.IsNullOrEmpty(endDate))
            {
                return;
            }

            int.TryParse(endDate.Substring(0, 4), out year);
            int.TryParse(endDate.Substring(4, 2), out month);
            int.TryParse(endDate.Substring(6), out day);

            DateTime toDate = new DateTime(year, month, day);

            if (unit == Resources.ResourceStrings.eHJNYN113(1566))
            {
                // Mirror of the day rule: an end of January 16 with count 7 starts on January 10.
                startDate = toDate.AddDays(-(count - 1)).ToString(Resources.ResourceStrings.eHJNYN113(1578));
                return;
            }

            if (unit == Resources.ResourceStrings.eHJNYN113(1598))
            {
                // Goes back count×7−1 days; count 2 moves January 23 back to January 10.
                startDate = toDate.AddDays(-(count * 7) + 1).ToString(Resources.ResourceStrings.eHJNYN113(1612));
                return;
            }

            if (unit == Resources.ResourceStrings.eHJNYN113(1632))
            {
                // Day after the end, then count months back: February 9 with count 1 gives
                // February 10, then January 10, which matches the forward month rule.
                startDate = toDate.AddDays(1).AddMonths(-count).ToString(Resources.ResourceStrings.eHJNYN113(1648));
            }
        }


		static AssemblyName assemblyName;
		static string connectorName;

		string filePath;

        string cipherKey;
        string cipherIV;

        string accessToken;
        string customerId;
        string tokenExpiry;
        string reportFilter;
        string clientSecret;
        string refreshToken;
        string developerToken;
        
        /// <summary>
        /// Public statics, so each ribbon string is one value shared by all instances.
        /// </summary>
        public static string ribbonXmlLarge;
		public static string ribbonXmlMedium;

        public static string ribbonXml;
        public static string ribbonXmlSetup;
	}
}
