/*
 * Tests the accounts wizard and the account lookup of brabeBex. The first test writes a settings
 * file through SettingsFile, opens the wizard with no prior lines, reads its profile list and then
 * closes the form. The second test starts AccountsService on a free loopback port and points the
 * static AccountsAddress at it, so FetchAccounts reads a temporary CSV file. Shared state is
 * scoped: the settings file lives inside a using block, and the address, the service and the data
 * file are put back or removed in finally.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Resources;
using Xunit;

namespace brabeBex.Tests
{
    public class AccountsWizardTests
    {
        [Fact]
        public void WizardListsTheKeptProfilesSortedAndClosingReturnsNull()
        {
            // Of these six lines only the plain Acme and Beta lines are expected in the list. The
            // three Acme lines with an added suffix and the Gamma line with a prefix are left out,
            // and Acme appears once.
            using (new SettingsFile(
                "Beta=\"x\" name=\"Beta\"",
                "Acme=\"x\" name=\"Acme\"",
                "Acme" + ResourceStrings.eHJNYN113(108886) + "=\"x\" name=\"Acme\"",
                "Acme" + ResourceStrings.eHJNYN113(108906) + "=\"x\" name=\"Acme\"",
                "Acme" + ResourceStrings.eHJNYN113(108936) + "=\"x\" name=\"Acme\"",
                ResourceStrings.eHJNYN113(108962) + "Gamma=\"x\" name=\"Gamma\""))
            {
                brabeBex plugin = new brabeBex();
                plugin._variables = new Dictionary<string, object>();
                List<string> listed = null;

                // WhileOpen runs the wizard call and hands the open form to the callback. Closing
                // the form without confirming makes the wizard return null.
                object result = Dialogs.WhileOpen(() => plugin.RunWizardAccounts(null), form =>
                {
                    listed = Dialogs.Find<ListBox>(form, "profileListBox").Items.Cast<string>().ToList();
                    form.Close();
                });

                Assert.Null(result);
                // The file lists Beta first, so this order shows that the list is sorted.
                Assert.Equal(new[] { "Acme", "Beta" }, listed);
            }
        }

        [Fact]
        public void FetchAccountsGivesAKnownProfilesAccountsInTheFilesOrderAndNoneForAnUnknownOne()
        {
            string data = Path.GetTempFileName();
            // The header row is not a profile. Acme has two rows, 222 before 111, and the expected
            // result keeps that file order rather than sorting.
            File.WriteAllLines(data, new[] { "profile,account", "Acme,222", "Beta,333", "Acme,111" });
            int port = Loopback.FreePort();
            HttpListener service = AccountsService.Program.Start(port, data);
            // AccountsAddress is static, so its old value is saved here and restored in finally,
            // even when an assertion fails.
            string address = brabeBex.AccountsAddress;
            try
            {
                brabeBex.AccountsAddress = "http://127.0.0.1:" + port + "/accounts/";
                brabeBex plugin = new brabeBex();
                Assert.Equal(new[] { "222", "111" }, plugin.FetchAccounts("Acme"));
                // An unknown profile yields an empty sequence rather than null.
                Assert.Empty(plugin.FetchAccounts("Nobody"));
            }
            finally
            {
                brabeBex.AccountsAddress = address;
                service.Close();
                File.Delete(data);
            }
        }
    }
}
