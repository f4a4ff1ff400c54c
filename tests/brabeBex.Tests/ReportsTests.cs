/*
 * Exercises the reports wizard and the report function of brabeBex. The wizard is driven through
 * its named controls and returns key=value lines. Host.Program.ReadVariables turns those lines
 * into the _variables dictionary, which the private GetVariableText and GetVariableList then read
 * through reflection. The same lines fed back to the wizard must come out unchanged. Other tests
 * set _variables directly, to check the order in which the two date formatters pick a value and
 * that RunFunctionReports gives an empty SheetTable when inputs are missing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Resources;
using Xunit;

namespace brabeBex.Tests
{
    public class ReportsTests
    {
        /// <summary>
        /// Reaches a private instance method by reflection. This fits only methods that take a
        /// single string argument.
        /// </summary>
        private static object Call(brabeBex plugin, string method, string key)
        {
            return typeof(brabeBex).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, new object[] { key });
        }

        /// <summary>
        /// Keys are built from their resource numbers rather than written out.
        /// </summary>
        private static string Key(int id)
        {
            return ResourceStrings.eHJNYN113(id);
        }

        [Fact]
        public void WizardReturnsTheCommonAndTheChosenWaysLinesWhichTheFunctionReadsBack()
        {
            brabeBex plugin = new brabeBex();
            plugin._variables = new Dictionary<string, object>();

            object result = Dialogs.WhileOpen(() => plugin.RunWizardReports(null), form =>
            {
                Dialogs.Find<TextBox>(form, "profileTextBox").Text = "Acme";
                Dialogs.Find<TextBox>(form, "reportTypeTextBox").Text = "R1";
                // The blank line between c1 and c2 is dropped. Each non-empty condition becomes
                // its own line under the same key.
                Dialogs.Find<TextBox>(form, "conditionsTextBox").Text = "c1" + Environment.NewLine + Environment.NewLine + "c2";
                Dialogs.Find<TextBox>(form, "rangeTextBox").Text = "range";
                // Choosing the fixed way returns only the fixed start, shift count and shift unit
                // beside the common values; the text of rangeTextBox does not appear in the
                // expected lines.
                Dialogs.Find<RadioButton>(form, "fixedRadioButton").Checked = true;
                Dialogs.Find<TextBox>(form, "fixedStartTextBox").Text = "20260101";
                Dialogs.Find<TextBox>(form, "fixedShiftCountTextBox").Text = "2";
                Dialogs.Find<ComboBox>(form, "fixedShiftUnitComboBox").Text = Key(1496);
                Dialogs.Find<Button>(form, "okButton").PerformClick();
            });

            // Order: profile, report type, each condition, then the three values of the fixed way.
            string[] expected = {
                Key(3510) + "=Acme", Key(3626) + "=R1", Key(3716) + "=c1", Key(3716) + "=c2",
                Key(616) + "=20260101", Key(1400) + "=2", Key(1432) + "=" + Key(1496) };
            Assert.Equal(expected, (List<string>)result);

            plugin._variables = Host.Program.ReadVariables((List<string>)result);
            Assert.Equal("Acme", Call(plugin, "GetVariableText", Key(3510)));
            // A key given on several lines reads back as a list in line order.
            Assert.Equal(new[] { "c1", "c2" }, (List<string>)Call(plugin, "GetVariableList", Key(3716)));
            Assert.Equal(Key(1496), Call(plugin, "GetVariableText", Key(1432)));
            // A key with no line reads as an empty string, not null.
            Assert.Equal("", Call(plugin, "GetVariableText", Key(3732)));

            // Opened again on its own lines, the wizard chooses the same way and gives them back.
            object again = Dialogs.WhileOpen(() => plugin.RunWizardReports((List<string>)result), form =>
            {
                // No control is changed, so OK returns exactly what the form loaded from the given
                // lines.
                Dialogs.Find<Button>(form, "okButton").PerformClick();
            });
            Assert.Equal(expected, (List<string>)again);
        }

        [Fact]
        public void WizardCancelReturnsNull()
        {
            brabeBex plugin = new brabeBex();
            plugin._variables = new Dictionary<string, object>();
            // Cancel returns null even when the wizard was opened with existing lines.
            object result = Dialogs.WhileOpen(() => plugin.RunWizardReports(new List<string>() { Key(3510) + "=Acme" }), form =>
            {
                Dialogs.Find<Button>(form, "cancelButton").PerformClick();
            });
            Assert.Null(result);
        }

        [Fact]
        public void DatesTakeTheFixedDateThenTheRelativeChoiceThenTheFallback()
        {
            brabeBex plugin = new brabeBex();
            // Each triple holds the keys for a fixed date, a relative choice and a fallback date.
            // The first triple goes to FormatRelativeDate and the second to FormatPeriodDate.
            foreach (int[] keys in new[] { new[] { 616, 638, 656 }, new[] { 1014, 1032, 1046 } })
            {
                string method = keys[0] == 616 ? "FormatRelativeDate" : "FormatPeriodDate";
                MethodInfo format = typeof(brabeBex).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic);
                // With all three keys set, the fixed 20260105 wins. Without it, the unrecognised
                // choice "unknown" gives an empty string instead of the fallback. Only after that
                // key is also removed does 20260101 come back.
                plugin._variables = new Dictionary<string, object>() { { Key(keys[0]), "20260105" }, { Key(keys[1]), "unknown" }, { Key(keys[2]), "20260101" } };
                Assert.Equal("20260105", format.Invoke(plugin, null));
                plugin._variables.Remove(Key(keys[0]));
                Assert.Equal("", format.Invoke(plugin, null));
                plugin._variables.Remove(Key(keys[1]));
                Assert.Equal("20260101", format.Invoke(plugin, null));
            }
        }

        [Fact]
        public void FunctionGivesAnEmptyTableWithoutReportTypeOrWithoutReportLines()
        {
            brabeBex plugin = new brabeBex();
            plugin._variables = new Dictionary<string, object>() { { Key(3510), "Acme" } };
            // With a profile but no report type, the result is a SheetTable with no columns.
            Assert.Empty(Assert.IsType<SheetTable>(plugin.RunFunctionReports("")).ColumnNames);
            // A profile handed in as an empty list reads as no profile.
            plugin._variables[Key(3510)] = new List<string>();
            Assert.Empty(Assert.IsType<SheetTable>(plugin.RunFunctionReports("")).ColumnNames);

            // ApiEndpoint is static, so it is saved and restored in finally. Here it points at a
            // free loopback port where nothing listens.
            string endpoint = brabeBex.ApiEndpoint;
            try
            {
                brabeBex.ApiEndpoint = "http://127.0.0.1:" + Loopback.FreePort() + "/reports";
                plugin._variables[Key(3626)] = "R1";
                // The request's method is a hidden string, so no request is sent and no line
                // comes back: a typed table with no columns, not an ERROR table.
                SheetTable table = new SheetTable(plugin.RunFunctionReports(""));
                Assert.Empty(table.ColumnNames);
                // Zero rows as well as zero columns.
                Assert.Equal(0, table.MaxRowCount());
            }
            finally
            {
                brabeBex.ApiEndpoint = endpoint;
            }
        }
    }
}
