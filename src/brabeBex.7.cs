using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace brabeBex
{
    public partial class brabeBex
    {
        /// <summary>
        /// The service addresses and sign-in values come from the host's appSettings, each under the
        /// field's own name. A setting that is missing stays null.
        /// </summary>
        static brabeBex()
        {
            ExternalNameA = ConfigurationManager.AppSettings[nameof(ExternalNameA)];
            ExternalNameB = ConfigurationManager.AppSettings[nameof(ExternalNameB)];
            ColumnPrefix = ConfigurationManager.AppSettings[nameof(ColumnPrefix)];
            ColumnSuffix = ConfigurationManager.AppSettings[nameof(ColumnSuffix)];
            DefaultFormat = ConfigurationManager.AppSettings[nameof(DefaultFormat)];
            ApiVersion = ConfigurationManager.AppSettings[nameof(ApiVersion)];
            ApiEndpoint = ConfigurationManager.AppSettings[nameof(ApiEndpoint)];
            AccountId = ConfigurationManager.AppSettings[nameof(AccountId)];
            // The account service's address, to which the profile's name is added.
            ExternalNameI = ConfigurationManager.AppSettings[nameof(ExternalNameI)];
        }

        /// <summary>
        /// Asks the account service for the accounts of a saved profile, sending the profile's stored
        /// access token in the header that the report request carries it in. The answer is CSV with
        /// a header line; the first column's values are the accounts.
        /// </summary>
        internal List<string> FetchAccounts(string name)
        {
            List<string> accounts = new List<string>();
            NameValueCollection headers = new NameValueCollection();
            AddNameValue(headers, Resources.ResourceStrings.eHJNYN113(3754), ConcatStrings(Resources.ResourceStrings.eHJNYN113(3784), GetLineValue(name)));
            List<List<string>> columns = AdWordsHttpClient.ParseCsvResponse(ExternalNameI + AdWordsHttpClient.UrlEncode(name), headers);
            // Row 0 is the header. An "Error: " answer is a single cell in its place, so it gives
            // no accounts, and neither does an empty answer.
            for (int row = 1; columns.Count > 0 && row < columns[0].Count; row++)
            {
                accounts.Add(columns[0][row]);
            }
            return accounts;
        }

        private string GetDomainDirectory(AppDomain domain)
        {
            return domain.BaseDirectory;
        }

        private bool IsNullOrEmptyString(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        private bool StringEquals(string value, string other, StringComparison comparison)
        {
            return string.Equals(value, other, comparison);
        }

        private bool StringsEqual(string value, string other)
        {
            return string.Equals(value, other);
        }

        private bool StringStartsWithComparison(string value, string prefix, StringComparison comparison)
        {
            return value.StartsWith(prefix, comparison);
        }

        private bool StartsWithString(string value, string prefix)
        {
            return value.StartsWith(prefix);
        }

        private bool StringContains(string value, string part)
        {
            return value.Contains(part);
        }

        private object SubstringRange(string value, int start, int length)
        {
            return value.Substring(start, length);
        }

        private object SubstringFrom(string value, int start)
        {
            return value.Substring(start);
        }

        private int LastIndexOfText(string value, string part)
        {
            return value.LastIndexOf(part);
        }

        private object ReplaceText(string value, string oldText, string newText)
        {
            return value.Replace(oldText, newText);
        }

        private object ConcatStrings(string first, string second)
        {
            return string.Concat(first, second);
        }

        private object ConcatThree(string first, string second, string third)
        {
            return string.Concat(first, second, third);
        }

        private object ConcatFour(string first, string second, string third, string fourth)
        {
            return string.Concat(first, second, third, fourth);
        }

        private int GetLength(string value)
        {
            return value.Length;
        }

        private DateTime GetToday()
        {
            return DateTime.Today;
        }

        private DateTime GetCurrentTime()
        {
            return DateTime.Now;
        }

        private TimeSpan GetTimeDifference(DateTime later, DateTime earlier)
        {
            return later - earlier;
        }

        private bool IsAfter(DateTime value, DateTime other)
        {
            return value > other;
        }

        private CultureInfo GetCurrentCulture()
        {
            return CultureInfo.CurrentCulture;
        }

        private DateTime ParseDateExact(string value, string format, IFormatProvider provider)
        {
            return DateTime.ParseExact(value, format, provider);
        }

        private void Pause(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        private void AddStringColumn(SheetTable table, string[] values, string name)
        {
            table.addColumn(values, name);
        }

        private void AddDoubleColumn(SheetTable table, double?[] values, string name)
        {
            table.addColumn(values, name);
        }

        private void AddDateTimeColumn(SheetTable table, DateTime?[] values, string name)
        {
            table.addColumn(values, name);
        }

        private object GetObjects(SheetTable table)
        {
            return table.objects();
        }

        private int CountItems(SheetTable table)
        {
            return table.MaxRowCount();
        }

        private void AddNameValue(NameValueCollection collection, string name, object value)
        {
            collection.Add(name, (string)value);
        }

        private void RemoveNamedValue(NameValueCollection collection, string name)
        {
            collection.Remove(name);
        }

        private void AppendString(StringBuilder builder, string value)
        {
            builder.Append(value);
        }

        private int GetBuilderLength(StringBuilder builder)
        {
            return builder.Length;
        }

        private int CountBuilders(List<StringBuilder> builders)
        {
            return builders.Count;
        }

        private int GetListCount(List<string> list)
        {
            return list.Count;
        }

        private void RemoveItemAt(List<string> list, int index)
        {
            list.RemoveAt(index);
        }

        private object ResolveValue(string refreshToken)
        {
            return AdWordsHttpClient.SubmitLegacyRequest(refreshToken);
        }

        private object ResolveValuePair(string key, string json)
        {
            return AdWordsHttpClient.FindJsonValue(key, json);
        }

        private string GetExceptionMessage(Exception ex)
        {
            return ex.Message;
        }

        private void WriteSinkLine(ConnectorDialog dialog, object text)
        {
            dialog.outputTextBox.AppendText(text + Environment.NewLine);
        }

        private void WriteSinkText(ConnectorDialog dialog, object text)
        {
            dialog.outputTextBox.AppendText((string)text);
        }

        private void ShowControl(Control control)
        {
            control.Show();
        }

        private void CloseForm(Form form)
        {
            form.Close();
        }

        private void ProcessPendingEvents()
        {
            Application.DoEvents();
        }

        private DialogResult GetDialogResult(Form form)
        {
            return form.DialogResult;
        }
    }
}
