using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;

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
            headers.Add(Resources.ResourceStrings.eHJNYN113(3754), Resources.ResourceStrings.eHJNYN113(3784) + GetLineValue(name));
            List<List<string>> columns = AdWordsHttpClient.ParseCsvResponse(ExternalNameI + AdWordsHttpClient.UrlEncode(name), headers);
            // Row 0 is the header. An "Error: " answer is a single cell in its place, so it gives
            // no accounts, and neither does an empty answer.
            for (int row = 1; columns.Count > 0 && row < columns[0].Count; row++)
            {
                accounts.Add(columns[0][row]);
            }
            return accounts;
        }
    }
}
