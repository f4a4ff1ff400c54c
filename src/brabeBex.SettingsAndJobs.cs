/*
 * Keeps a line-based settings file in the application's base directory, where each line holds a
 * key, a separator and a Rijndael-encrypted Base64 value, and a line may carry a leading marker.
 * SetSettingValue encrypts through EncryptValue before writing, and DecryptValue reverses it; both
 * depend on cipherKey and cipherIV, which the constructor loads. RewriteSettings and
 * RemoveSettingLines edit the same file by key prefix and leave it unchanged when no line matches.
 * The public methods show modal account and report wizards, or pick an accounts function and pass
 * it to RewriteSettings as a key.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Net.NetworkInformation;
using System.Resources;
using System.Security.Cryptography;
using System.Linq;
using Resources;

namespace brabeBex
{
    public partial class brabeBex
    {
        internal void SetSettingValue(string key, string value)
        {
            bool found = false;
            // Encrypted once up front so every matching line gets the same stored text. A null or
            // empty value encrypts to null, which the concatenations below write as nothing after
            // the separator.
            string storedValue = EncryptValue(value);

            // With no file yet, the first line is written at once, with the resource 0x0BE0 text
            // before the key.
            if (!File.Exists(filePath))
            {
                File.AppendAllText(filePath, string.Concat(new string[] { Resources.ResourceStrings.GetString(0x0BE0), key, Resources.ResourceStrings.GetString(0x0BE6), storedValue, Environment.NewLine }));
                return;
            }

            List<string> lines = new List<string>();
            string[] existing = File.ReadAllLines(filePath);
            for (int i = 0; i < existing.Length; i++)
            {
                bool disabled = false;
                string line = existing[i];
                // A line starting with the resource 0x0BB6 text counts as marked. Only its first
                // character is dropped before the key test, and the disabled flag lets the rebuilt
                // line get a marker again.
                if (line.StartsWith(Resources.ResourceStrings.GetString(0x0BB6)))
                {
                    line = line.Substring(1);
                    disabled = true;
                }

                // Matching is by prefix of key plus separator, so key A matches a line A<sep>old
                // but not AB<sep>old. Every matching line is replaced, not only the first.
                if (line.StartsWith(key + Resources.ResourceStrings.GetString(0x0BBC)))
                {
                    found = true;
                    string lineKey = key;
                    if (disabled)
                    {
                        lineKey = Resources.ResourceStrings.GetString(0x0BC2) + key;
                    }
                    lines.Add(lineKey + Resources.ResourceStrings.GetString(0x0BC8) + storedValue);
                }
                else
                {
                    // Unmatched lines are copied from the original array, so their markers stay
                    // intact.
                    lines.Add(existing[i]);
                }
            }

            // The whole file is rewritten only when a key was replaced. Otherwise one line is
            // appended and the existing lines keep their order.
            if (found)
            {
                File.WriteAllLines(filePath, lines);
                return;
            }

            // A file that exists but is empty gets the resource 0x0BCE text before the key, like
            // the new-file branch. A non-empty file gets only key, separator and value.
            if (existing == null || existing.Length == 0)
            {
                File.AppendAllText(filePath, string.Concat(new string[] { Resources.ResourceStrings.GetString(0x0BCE), key, Resources.ResourceStrings.GetString(0x0BD4), storedValue, Environment.NewLine }));
            }
            else
            {
                File.AppendAllText(filePath, key + Resources.ResourceStrings.GetString(0x0BDA) + storedValue + Environment.NewLine);
            }
        }

        /// <summary>
        /// Prepends the resource 0x0BF8 text to each line for key. Any other line starting with the
        /// resource 0x0BFE text loses its first character.
        /// </summary>
        internal void RewriteSettings(string key)
        {
            // Keys that start with the resource 0x0BEC text are ignored, and the file stays as it
            // was.
            if (key.StartsWith(Resources.ResourceStrings.GetString(0x0BEC)))
            {
                return;
            }

            bool found = false;
            if (!File.Exists(filePath))
            {
                return;
            }

            List<string> lines = new List<string>();
            string[] existing = File.ReadAllLines(filePath);
            for (int i = 0; i < existing.Length; i++)
            {
                string line = existing[i];
                if (line.StartsWith(key + Resources.ResourceStrings.GetString(0x0BF2)))
                {
                    found = true;
                    lines.Add(Resources.ResourceStrings.GetString(0x0BF8) + line);
                }
                else if (existing[i].StartsWith(Resources.ResourceStrings.GetString(0x0BFE)))
                {
                    lines.Add(existing[i].Substring(1));
                }
                else
                {
                    lines.Add(existing[i]);
                }
            }

            // Nothing is written when key has no line, so the stripping done in the second branch
            // only takes effect together with a match.
            if (found)
            {
                File.WriteAllLines(filePath, lines);
            }
        }

        /// <summary>
        /// Deletes every line starting with key plus separator and rewrites the file only if at
        /// least one line was dropped. A missing file is left alone.
        /// </summary>
        internal void RemoveSettingLines(string key)
        {
            bool found = false;
            if (!File.Exists(filePath))
            {
                return;
            }

            List<string> lines = new List<string>();
            string[] existing = File.ReadAllLines(filePath);
            for (int i = 0; i < existing.Length; i++)
            {
                string line = existing[i];
                if (line.StartsWith(key + Resources.ResourceStrings.GetString(0x0C04)))
                {
                    found = true;
                }
                else
                {
                    lines.Add(existing[i]);
                }
            }

            if (found)
            {
                File.WriteAllLines(filePath, lines);
            }
        }

        /// <summary>
        /// Returns null for null or empty input, and an empty string when decoding or decryption
        /// throws, for example on malformed Base64 or bad padding. Callers can thus tell an absent
        /// value from an unreadable one.
        /// </summary>
        private string DecryptValue(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            try
            {
                RijndaelManaged rijndael = new RijndaelManaged();
                rijndael.KeySize = 256;
                // A 256-bit block makes this Rijndael rather than AES, so cipherIV must decode to
                // 32 bytes, as must cipherKey for the 256-bit key.
                rijndael.BlockSize = 256;
                rijndael.Mode = CipherMode.CBC;
                rijndael.Padding = PaddingMode.PKCS7;
                rijndael.Key = Convert.FromBase64String(cipherKey);
                rijndael.IV = Convert.FromBase64String(cipherIV);
                // Takes Base64 ciphertext and returns the UTF-8 plaintext.
                ICryptoTransform transform = rijndael.CreateDecryptor();

                byte[] result = null;
                using (MemoryStream memory = new MemoryStream())
                {
                    using (CryptoStream crypto = new CryptoStream(memory, transform, CryptoStreamMode.Write))
                    {
                        byte[] data = Convert.FromBase64String(text);
                        crypto.Write(data, 0, data.Length);
                    }
                    // ToArray runs only after the inner using has disposed the CryptoStream, which
                    // processes the final block and strips padding. Reading earlier would lose
                    // that block.
                    result = memory.ToArray();
                }

                return Encoding.UTF8.GetString(result);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Null or empty text gives null rather than ciphertext. Output is padded to whole 32-byte
        /// blocks: 5 UTF-8 bytes become one block, 44 Base64 characters, while exactly 32 bytes
        /// gain a full padding block, giving 64 bytes and 88 characters.
        /// </summary>
        private string EncryptValue(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            RijndaelManaged rijndael = new RijndaelManaged();
            rijndael.KeySize = 256;
            rijndael.BlockSize = 256;
            rijndael.Padding = PaddingMode.PKCS7;
            rijndael.Key = Convert.FromBase64String(cipherKey);
            rijndael.IV = Convert.FromBase64String(cipherIV);
            // Returns the ciphertext as Base64, so the result fits on one text line.
            ICryptoTransform transform = rijndael.CreateEncryptor(rijndael.Key, rijndael.IV);

            byte[] result = null;
            using (MemoryStream memory = new MemoryStream())
            {
                using (CryptoStream crypto = new CryptoStream(memory, transform, CryptoStreamMode.Write))
                {
                    byte[] data = Encoding.UTF8.GetBytes(text);
                    crypto.Write(data, 0, data.Length);
                }
                // As in DecryptValue, the CryptoStream must be disposed first so the padded final
                // block is in the memory stream.
                result = memory.ToArray();
            }

            return Convert.ToBase64String(result);
        }

        /// <summary>
        /// These properties pass values straight through to their backing fields, without
        /// encryption at this level.
        /// </summary>
        internal string AccessToken
        {
            get { return accessToken; }
            set { accessToken = value; }
        }

        internal string CustomerId
        {
            get { return customerId; }
            set { customerId = value; }
        }

        internal string TokenExpiry
        {
            get { return tokenExpiry; }
            set { tokenExpiry = value; }
        }

        internal string ReportFilter
        {
            get { return reportFilter; }
            set { reportFilter = value; }
        }

        internal string ClientSecret
        {
            get { return clientSecret; }
            set { clientSecret = value; }
        }

        internal string RefreshToken
        {
            get { return refreshToken; }
            set { refreshToken = value; }
        }

        internal string DeveloperToken
        {
            get { return developerToken; }
            set { developerToken = value; }
        }

        public brabeBex()
        {
            // Both values must be set before any encrypt or decrypt call. cipherKey is the Base64
            // Rijndael key and cipherIV the Base64 IV.
            cipherIV = Resources.ResourceStrings.GetString(0x0CAA);

            // BaseDirectory normally ends with a directory separator, so the resource text is
            // appended directly to form the path used by every file method above.
            filePath = AppDomain.CurrentDomain.BaseDirectory + Resources.ResourceStrings.GetString(0x0C0A);
            Columns = new Dictionary<string, SheetTable>();
            cipherKey = Resources.ResourceStrings.GetString(0x0C4E);
            lastUpdated = DateTime.Now;
            context = new SessionState();
        }

        public object RunWizardAccounts(List<string> arguments)
        {
            try
            {
                // The form gets this instance and the arguments, and proMode is applied before the
                // modal ShowDialog. Only an OK result returns GetFunction. Cancel returns null,
                // and so does any exception, after a message box.
                AuthorizationForm form = new AuthorizationForm(this, arguments);
                form.SetProMode(proMode);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    return form.GetFunction();
                }
                return null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(Resources.ResourceStrings.GetString(0x0D06) + ex.Message);
                return null;
            }

        }

        public object RunWizardReports(List<string> arguments)
        {
            try
            {
                // Same pattern as RunWizardAccounts: the function on OK, and null on cancel or
                // after showing an error message.
                ReportsWizard wizard = new ReportsWizard(this, arguments);
                wizard.SetProMode(proMode);
                if (wizard.ShowDialog() == DialogResult.OK)
                {
                    return wizard.GetFunction();
                }
                return null;

            }
            catch (Exception ex)
            {
                MessageBox.Show(Resources.ResourceStrings.GetString(0x0D38) + ex.Message);
                return null;
            }

        }


        public object RunFunctionAccounts(string function)
        {
            // The function text comes from the variable named by resource 0x0D6C. When that is
            // empty or equals the resource 0x0D7E text, ExtractFirstValue supplies it instead.
            function = GetVariableText(Resources.ResourceStrings.GetString(0x0D6C));

            if (string.IsNullOrEmpty(function) || function == Resources.ResourceStrings.GetString(0x0D7E))
            {
                function = ExtractFirstValue();
            }

            // The chosen text is passed to RewriteSettings as a key, then prefixed with the
            // resource 0x0D84 text for CreateErrorValues, whose result is returned.
            RewriteSettings(function);

            return CreateErrorValues(Resources.ResourceStrings.GetString(0x0D84) + function);
        }
    }



}
