// The host's part: the spreadsheet host that loads brabeBex is not here, so this console program
// creates the plug-in as the host does, runs one job per command and prints what comes back.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Host
{
    /// <summary>
    /// Runs one plug-in call per process and reports through the exit code: 0 when a call returns,
    /// 1 when a wizard returns null, 2 for a missing or unknown command.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Windows Forms dialogs, as in the credentials command, need the main thread in a
        /// single-threaded apartment.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: Host.exe accounts-wizard|reports-wizard [line ...] | accounts|reports [key=value ...] | credentials");
                return 2;
            }
            // A fresh plug-in starts with an empty variable set and pro mode off; accounts and
            // reports replace the set before calling in.
            brabeBex.brabeBex plugin = new brabeBex.brabeBex();
            plugin._variables = new Dictionary<string, object>();
            plugin.SetProMode(false);
            // rest holds the arguments after the command, so "accounts a=1 b=2" leaves ["a=1",
            // "b=2"].
            List<string> rest = new List<string>(args);
            rest.RemoveAt(0);
            switch (args[0])
            {
                case "accounts-wizard":
                    return PrintLines(plugin.RunWizardAccounts(rest.Count > 0 ? rest : null));
                case "reports-wizard":
                    return PrintLines(plugin.RunWizardReports(rest.Count > 0 ? rest : null));
                case "accounts":
                    // With no key=value arguments, the variables come from standard input, read to
                    // its end.
                    plugin._variables = ReadVariables(rest.Count > 0 ? rest : ReadInput());
                    return PrintTable(plugin.RunFunctionAccounts(""));
                case "reports":
                    plugin._variables = ReadVariables(rest.Count > 0 ? rest : ReadInput());
                    return PrintTable(plugin.RunFunctionReports(""));
                case "credentials":
                    // Prints the dialog's result name, such as OK or Cancel, and returns 0
                    // whatever it was.
                    using (brabeBex.CredentialsDialog dialog = new brabeBex.CredentialsDialog())
                    {
                        Console.WriteLine(dialog.ShowDialog());
                    }
                    return 0;
            }
            Console.Error.WriteLine("unknown command: " + args[0]);
            return 2;
        }

        /// <summary>
        /// key=value lines, split at the first '='; a key given more than once becomes a list.
        /// </summary>
        public static Dictionary<string, object> ReadVariables(IEnumerable<string> lines)
        {
            // Example: "a=1", "a=2", "b=x=y", "c" gives a as the list [1, 2] and b as "x=y", and c
            // is dropped; "=v" gives an empty key. Keys match case-sensitively and every value
            // stays a string.
            Dictionary<string, object> variables = new Dictionary<string, object>();
            foreach (string line in lines)
            {
                int split = line.IndexOf('=');
                if (split < 0)
                {
                    continue;
                }
                string key = line.Substring(0, split);
                string value = line.Substring(split + 1);
                object old;
                if (!variables.TryGetValue(key, out old))
                {
                    variables[key] = value;
                }
                else if (old is List<string>)
                {
                    ((List<string>)old).Add(value);
                }
                else
                {
                    // The second value turns the string into a two-item list; later values are
                    // appended by the branch above.
                    variables[key] = new List<string>() { (string)old, value };
                }
            }
            return variables;
        }

        /// <summary>
        /// Reads until ReadLine returns null at end of input; blank lines are kept here and dropped
        /// later by ReadVariables for lacking '='.
        /// </summary>
        private static List<string> ReadInput()
        {
            List<string> lines = new List<string>();
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                lines.Add(line);
            }
            return lines;
        }

        /// <summary>
        /// Null means the wizard was cancelled; any other result must be a List&lt;string&gt;, or
        /// the cast throws.
        /// </summary>
        private static int PrintLines(object result)
        {
            if (result == null)
            {
                Console.WriteLine("(cancelled)");
                return 1;
            }
            foreach (string line in (List<string>)result)
            {
                Console.WriteLine(line);
            }
            return 0;
        }

        /// <summary>
        /// A table comes as five parts: column kinds (1 text, 2 number, 3 date), column names, then
        /// the text, number and date columns, each keyed by column position.
        /// </summary>
        private static int PrintTable(object result)
        {
            object[] parts = result as object[];
            if (parts == null)
            {
                Console.WriteLine("(no table: " + result + ")");
                return 0;
            }
            Dictionary<int, int> kinds = (Dictionary<int, int>)parts[0];
            Dictionary<int, string> names = (Dictionary<int, string>)parts[1];
            Dictionary<int, string[]> texts = (Dictionary<int, string[]>)parts[2];
            Dictionary<int, double?[]> numbers = (Dictionary<int, double?[]>)parts[3];
            Dictionary<int, DateTime?[]> dates = (Dictionary<int, DateTime?[]>)parts[4];
            List<string> header = new List<string>();
            int rows = 0;
            // Columns are looked up by positions 0 to names.Count - 1, so kinds needs every
            // position and each data dictionary only the positions of its kind. The row count is
            // the longest column: a text column of 3 and a number column of 5 give 5 rows.
            for (int column = 0; column < names.Count; column++)
            {
                header.Add(names[column]);
                if (kinds[column] == 1) rows = Math.Max(rows, texts[column].Length);
                if (kinds[column] == 2) rows = Math.Max(rows, numbers[column].Length);
                if (kinds[column] == 3) rows = Math.Max(rows, dates[column].Length);
            }
            Console.WriteLine(string.Join("\t", header));
            for (int row = 0; row < rows; row++)
            {
                List<string> cells = new List<string>();
                for (int column = 0; column < names.Count; column++)
                {
                    // A cell stays empty past the end of its column, for a null number or date,
                    // and for a kind other than 1 to 3. Numbers use the invariant culture, so 1.5
                    // prints as 1.5 in any locale, and dates keep only year, month and day.
                    string cell = "";
                    if (kinds[column] == 1 && row < texts[column].Length)
                        cell = texts[column][row];
                    else if (kinds[column] == 2 && row < numbers[column].Length && numbers[column][row].HasValue)
                        cell = numbers[column][row].Value.ToString(CultureInfo.InvariantCulture);
                    else if (kinds[column] == 3 && row < dates[column].Length && dates[column][row].HasValue)
                        cell = dates[column][row].Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                    cells.Add(cell);
                }
                Console.WriteLine(string.Join("\t", cells));
            }
            return 0;
        }
    }
}
