/*
 * Opens CredentialsDialog twice, fills its three text boxes and presses a button found by name:
 * once to confirm and once to cancel. It checks that the typed text is exposed only after the
 * confirming button.
 */
using System.Windows.Forms;
using Resources;
using Xunit;

namespace brabeBex.Tests
{
    public class CredentialsDialogTests
    {
        private static void Type(Form form)
        {
            Dialogs.Find<TextBox>(form, ResourceStrings.eHJNYN113(15920)).Text = "first";
            Dialogs.Find<TextBox>(form, ResourceStrings.eHJNYN113(15954)).Text = "second";
            // The spaces around the third value check that it is stored untrimmed.
            Dialogs.Find<TextBox>(form, ResourceStrings.eHJNYN113(16018)).Text = " third ";
        }

        [Fact]
        public void OkKeepsWhatWasTypedAndCancelKeepsNothing()
        {
            using (CredentialsDialog dialog = new CredentialsDialog())
            {
                DialogResult result = Dialogs.WhileOpen(() => dialog.ShowDialog(), form =>
                {
                    Type(form);
                    // This button ends the dialog with OK, after which the three properties hold
                    // exactly what was typed.
                    Dialogs.Find<Button>(form, ResourceStrings.eHJNYN113(15552)).PerformClick();
                });
                Assert.Equal(DialogResult.OK, result);
                Assert.Equal(new[] { "first", "second", " third " }, new[] { dialog.PrimaryText, dialog.SecondaryText, dialog.TertiaryText });
            }
            using (CredentialsDialog dialog = new CredentialsDialog())
            {
                DialogResult result = Dialogs.WhileOpen(() => dialog.ShowDialog(), form =>
                {
                    Type(form);
                    Dialogs.Find<Button>(form, ResourceStrings.eHJNYN113(15848)).PerformClick();
                });
                Assert.Equal(DialogResult.Cancel, result);
                // After Cancel all three properties are null even though text was typed, so
                // nothing typed is kept.
                Assert.Null(dialog.PrimaryText);
                Assert.Null(dialog.SecondaryText);
                Assert.Null(dialog.TertiaryText);
            }
        }
    }
}
