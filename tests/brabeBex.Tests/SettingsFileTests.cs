/*
 * Checks the brabeBex methods that read and rewrite the settings file. Each test runs inside a
 * SettingsFile, whose Lines show the file content afterwards. A line is built as key, separator
 * string and value. Separators and markers come from ResourceStrings.GetString by number, so a
 * test and the code under test work with the same text.
 */
using System.Collections.Generic;
using Resources;
using Xunit;

namespace brabeBex.Tests
{
    public class SettingsFileTests
    {
        /// <summary>
        /// A key's line, with the separator that the method under test reads after the key.
        /// </summary>
        private static string Line(string key, string value, int separator = 0x0BF2)
        {
            return key + ResourceStrings.GetString(separator) + value;
        }

        [Fact]
        public void AccountsFunctionReturnsTheNamedProfileAndMarksItsLine()
        {
            using (SettingsFile file = new SettingsFile(Line("Acme", "one"), Line("Beta", "two")))
            {
                brabeBex plugin = new brabeBex();
                // The function is asked for Beta, the second profile in the file.
                plugin._variables = new Dictionary<string, object>() { { ResourceStrings.GetString(0x0D6C), "Beta" } };

                SheetTable table = new SheetTable(plugin.RunFunctionAccounts(""));

                // The result is an ERROR table whose single cell is a resource prefix followed by
                // the profile name.
                Assert.Equal("ERROR", table.ColumnNames[0]);
                Assert.Equal(new[] { ResourceStrings.GetString(0x0D84) + "Beta" }, table.TextColumns[0]);
                // Only the Beta line changes: a resource marker is put before it, and the Acme
                // line stays as it was.
                Assert.Equal(new[] { Line("Acme", "one"), ResourceStrings.GetString(0x0BF8) + Line("Beta", "two") }, file.Lines);
            }
        }

        [Fact]
        public void RewriteSettingsLeavesTheFileAloneForASkippedOrUnknownKey()
        {
            // A key that starts with the 0x0BEC prefix counts as skipped. Rewriting it, or a key
            // absent from the file, changes no line.
            string skipped = ResourceStrings.GetString(0x0BEC) + "Acme";
            using (SettingsFile file = new SettingsFile(Line(skipped, "one"), Line("Beta", "two")))
            {
                brabeBex plugin = new brabeBex();
                plugin.RewriteSettings(skipped);
                plugin.RewriteSettings("Gamma");
                Assert.Equal(new[] { Line(skipped, "one"), Line("Beta", "two") }, file.Lines);
            }
        }

        [Fact]
        public void RemoveSettingLinesDropsEveryLineOfTheKeyOnly()
        {
            // This line begins with the 0x0BF8 marker, so although it names Acme it is not treated
            // as an Acme line.
            string marked = ResourceStrings.GetString(0x0BF8) + Line("Acme", "old", 0x0C04);
            using (SettingsFile file = new SettingsFile(Line("Acme", "one", 0x0C04), Line("Beta", "two", 0x0C04), marked, Line("Acme", "three", 0x0C04), Line("AcmeX", "four", 0x0C04)))
            {
                new brabeBex().RemoveSettingLines("Acme");
                // Both Acme lines go, while the marked line and AcmeX remain. The key must match
                // whole, not as a prefix.
                Assert.Equal(new[] { Line("Beta", "two", 0x0C04), marked, Line("AcmeX", "four", 0x0C04) }, file.Lines);
            }
        }

        [Fact]
        public void LoadFilteredLinesKeepsNamedLinesWithoutTheExcludedParts()
        {
            // Lines without a name attribute, and lines that carry any of the three excluded
            // parts, are dropped.
            using (new SettingsFile(
                "  Acme=\"x\" name=\"Acme\"",
                "plain=\"x\"",
                "Beta=\"x\" name=\"Beta\" " + ResourceStrings.eHJNYN113(2910),
                "Gamma=\"x\" name=\"Gamma\" " + ResourceStrings.eHJNYN113(2932),
                "Delta=\"x\" name=\"Delta\" " + ResourceStrings.eHJNYN113(2960),
                "Epsilon=\"x\" name=\"Epsilon\""))
            {
                // Only the text before = is returned, and the leading spaces of Acme are kept.
                Assert.Equal(new[] { "  Acme", "Epsilon" }, new brabeBex().LoadFilteredLines());
            }
        }
    }
}
