using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;

namespace brabeBex
{
    public partial class brabeBex
    {
        /// <summary>
        /// The service addresses and sign-in values come from the host's appSettings, each under its
        /// setting's name. A setting that is missing stays null.
        /// </summary>
        static brabeBex()
        {
            RedirectAddress = ConfigurationManager.AppSettings["ExternalNameA"];
            ExternalNameB = ConfigurationManager.AppSettings["ExternalNameB"];
            ColumnPrefix = ConfigurationManager.AppSettings["ColumnPrefix"];
            SignInAddress = ConfigurationManager.AppSettings["ColumnSuffix"];
            DefaultFormat = ConfigurationManager.AppSettings["DefaultFormat"];
            TokenAddress = ConfigurationManager.AppSettings["ApiVersion"];
            ApiEndpoint = ConfigurationManager.AppSettings["ApiEndpoint"];
            AccountId = ConfigurationManager.AppSettings["AccountId"];
            // The account service's address, to which the profile's name is added.
            AccountsAddress = ConfigurationManager.AppSettings["ExternalNameI"];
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
            List<List<string>> columns = AdWordsHttpClient.ParseCsvResponse(AccountsAddress + AdWordsHttpClient.UrlEncode(name), headers);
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
