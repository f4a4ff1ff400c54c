/*
 * Runs a report query and returns its rows as a sheet value. RunFunctionReports picks a settings
 * key, loads the stored token, its expiry, a customer id and a report filter from setting lines,
 * then reads report type, client id, fields, conditions and date range from variables. These are
 * joined into one query string in the form data, with headers carrying the token and ids. Before
 * sending, it spaces requests using the shared lastUpdated field, and refreshes and saves the
 * token once its stored expiry has passed. The response is trimmed, parsed as CSV into a
 * SheetTable, and errors, cancel or exceptions come back as error values instead.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ResourceStrings = Resources.ResourceStrings;
namespace brabeBex
{
    public partial class brabeBex
    {
        public object RunFunctionReports(string parameters)
        {
            // A missing variable, or one equal to the resource placeholder value, falls back to
            // ExtractFirstValue, so later setting lookups always have a key to build on.
            string sSettingKey = GetVariableText(ResourceStrings.eHJNYN113(3510));
            if (string.IsNullOrEmpty(sSettingKey) || sSettingKey == ResourceStrings.eHJNYN113(3528))
            {
                sSettingKey = ExtractFirstValue();
            }

            // Every stored value is read from a line named by the key plus a resource suffix; the
            // same key and suffixes are used again when a refreshed token is saved.
            AccessToken = GetLineValue(sSettingKey);
            TokenExpiry = GetLineValue(sSettingKey + ResourceStrings.eHJNYN113(3534));
            CustomerId = GetLineValue(sSettingKey + ResourceStrings.eHJNYN113(3554));
            ReportFilter = GetLineValue(sSettingKey + ResourceStrings.eHJNYN113(3584));
            if (ReportFilter.Contains(ResourceStrings.eHJNYN113(3610)))
            {
                // Keeps only the text that starts two characters after the last match of the
                // searched resource string, dropping any prefix before it.
                ReportFilter = ReportFilter.Substring(ReportFilter.LastIndexOf(ResourceStrings.eHJNYN113(3618)) + 2);
            }

            string sReportType = GetVariableText(ResourceStrings.eHJNYN113(3626));
            string sClientId = GetVariableText(ResourceStrings.eHJNYN113(3642));
            if (sClientId.Contains(ResourceStrings.eHJNYN113(3666)))
            {
                // Same trimming as the report filter, then a client id equal to the resource value
                // is replaced by the trimmed filter.
                sClientId = sClientId.Substring(sClientId.LastIndexOf(ResourceStrings.eHJNYN113(3674)) + 2);
            }
            if (sClientId == ResourceStrings.eHJNYN113(3682))
            {
                sClientId = ReportFilter;
            }

            string sFields = GetVariableText(ResourceStrings.eHJNYN113(3688));
            if (sFields.Contains(ResourceStrings.eHJNYN113(3704)))
            {
                // Removes every occurrence of the resource string from the field list, not just
                // the first.
                sFields = sFields.Replace(ResourceStrings.eHJNYN113(3710), "");
            }

            List<string> lConditions = GetVariableList(ResourceStrings.eHJNYN113(3716));

            string sDateRange = GetVariableText(ResourceStrings.eHJNYN113(3732));
            if (string.IsNullOrEmpty(sDateRange))
            {
                // With no date range given, one is built from the relative and period dates after
                // ShiftDateRange adjusts both; if either ends up empty, sDateRange stays empty and
                // the query gets an empty range.
                string sStartDate = FormatRelativeDate();
                string sEndDate = FormatPeriodDate();
                ShiftDateRange(ref sStartDate, ref sEndDate);
                if (!string.IsNullOrEmpty(sStartDate) && !string.IsNullOrEmpty(sEndDate))
                {
                    sDateRange = sStartDate + ResourceStrings.eHJNYN113(3748) + sEndDate;
                }
            }

            NameValueCollection oHeaders = new NameValueCollection();
            NameValueCollection oFormData = new NameValueCollection();
            // The token header is added here and later removed and re-added after a refresh, so
            // the request always carries the current AccessToken.
            oHeaders.Add(ResourceStrings.eHJNYN113(3754), ResourceStrings.eHJNYN113(3784) + AccessToken);
            oHeaders.Add(ResourceStrings.eHJNYN113(3802), sClientId);
            oHeaders.Add(ResourceStrings.eHJNYN113(3838), AccountId);
            oHeaders.Add(ResourceStrings.eHJNYN113(3870), ResourceStrings.eHJNYN113(3912));

            // Only one request body is ever queued below, holding just the endpoint; the query
            // itself travels in oFormData.
            List<StringBuilder> lRequests = new List<StringBuilder>();
            StringBuilder oRequest = new StringBuilder();
            oRequest.Append(ApiEndpoint);

            string sMethod = null;
            if (!string.IsNullOrEmpty(sReportType))
            {
                string sQuery = ResourceStrings.eHJNYN113(3926) + sFields;
                sQuery = sQuery + ResourceStrings.eHJNYN113(3944) + sReportType;
                if (lConditions.Count > 0)
                {
                    StringBuilder oConditions = new StringBuilder();
                    // The separator goes between conditions only, so three conditions give two
                    // separators and none at either end.
                    foreach (string sCondition in lConditions)
                    {
                        if (oConditions.Length > 0)
                        {
                            oConditions.Append(ResourceStrings.eHJNYN113(3960));
                        }
                        oConditions.Append(sCondition);
                    }
                    sQuery = sQuery + ResourceStrings.eHJNYN113(3974) + oConditions.ToString();
                }
                sQuery = sQuery + ResourceStrings.eHJNYN113(3992) + sDateRange;
                oFormData.Add(ResourceStrings.eHJNYN113(4012), sQuery);
                oFormData.Add(ResourceStrings.eHJNYN113(4034), ResourceStrings.eHJNYN113(4048));
                lRequests.Add(oRequest);
                sMethod = ResourceStrings.eHJNYN113(4058);
            }

            // sMethod is set only when a report type was given, so no report type means an empty
            // table with no request sent.
            if (string.IsNullOrEmpty(sMethod))
            {
                return new SheetTable();
            }

            SheetTable oTable = new SheetTable();
            ConnectorDialog oDialog = new ConnectorDialog();
            try
            {
                GetVariableText(ResourceStrings.eHJNYN113(4070));
                for (int iIndex = 0; iIndex < lRequests.Count; iIndex++)
                {
                    StringBuilder oBody = lRequests[iIndex];
                    if (oBody.Length > 0)
                    {
                        // Keeps at least 255 ms between calls using the class field lastUpdated,
                        // which persists across calls: if 100 ms have passed since the last one,
                        // it sleeps 155 ms; at 255 ms or more it does not sleep.
                        int iDelay = 255;
                        TimeSpan tElapsed = DateTime.Now - lastUpdated;
                        int iElapsed = (int)tElapsed.TotalMilliseconds;
                        if (iElapsed < iDelay)
                        {
                            iDelay -= iElapsed;
                            Thread.Sleep(iDelay);
                        }
                        lastUpdated = DateTime.Now;

                        if (TokenExpiry.Length > 10)
                        {
                            // An expiry string that does not match the resource format throws here
                            // and is returned through the catch as an error value.
                            DateTime dExpiry = DateTime.ParseExact(TokenExpiry, ResourceStrings.eHJNYN113(4096), CultureInfo.CurrentCulture);
                            if (!string.IsNullOrEmpty(TokenExpiry) && DateTime.Now > dExpiry)
                            {
                                // The refresh response also replaces CustomerId, but only the
                                // token and expiry are written back to settings here.
                                string sTokenResponse = AdWordsHttpClient.SubmitLegacyRequest(CustomerId);
                                string sNewToken = AdWordsHttpClient.FindJsonValue(ResourceStrings.eHJNYN113(4138), sTokenResponse);
                                int iExpiresIn = 0;
                                int.TryParse(AdWordsHttpClient.FindJsonValue(ResourceStrings.eHJNYN113(4166), sTokenResponse), out iExpiresIn);
                                CustomerId = AdWordsHttpClient.FindJsonValue(ResourceStrings.eHJNYN113(4190), sTokenResponse);
                                // Shortens the lifetime by 300 seconds so the saved expiry comes
                                // early: 3600 becomes 3300, or 55 minutes from now; 300 or less is
                                // kept as is, and an unparsable value stays 0, making the new
                                // expiry now.
                                if (iExpiresIn > 300)
                                {
                                    iExpiresIn -= 300;
                                }
                                DateTime dRefreshed = DateTime.Now;
                                DateTime dNewExpiry = dRefreshed.AddSeconds(iExpiresIn);
                                // An empty token from the refresh leaves AccessToken and the saved
                                // settings unchanged, yet the header below is still rebuilt with
                                // the old token.
                                if (!string.IsNullOrEmpty(sNewToken))
                                {
                                    AccessToken = sNewToken;
                                    SetSettingValue(sSettingKey, AccessToken);
                                    SetSettingValue(sSettingKey + ResourceStrings.eHJNYN113(4220), dNewExpiry.ToString(ResourceStrings.eHJNYN113(4240)));
                                }
                                oHeaders.Remove(ResourceStrings.eHJNYN113(4282));
                                oHeaders.Add(ResourceStrings.eHJNYN113(4312), ResourceStrings.eHJNYN113(4342) + AccessToken);
                            }
                        }

                        List<string> lLines = AdWordsHttpClient.ExecuteRequest(sMethod, oBody.ToString(), oHeaders, oFormData);
                        // A one-line response starting with the resource prefix is treated as an
                        // error message and returned instead of a table, closing the dialog first.
                        if (lLines != null && lLines.Count == 1 && lLines[0].StartsWith(ResourceStrings.eHJNYN113(4360)))
                        {
                            oDialog.Close();
                            return CreateErrorValues(lLines[0]);
                        }

                        // The first line, when there is one, is always dropped before parsing.
                        // The last line is dropped only when it starts with the given prefix. A
                        // response with no lines left gives an empty table.
                        if (lLines.Count > 0)
                        {
                            lLines.RemoveAt(0);
                        }
                        if (lLines.Count > 0 && lLines[lLines.Count - 1].StartsWith(ResourceStrings.eHJNYN113(4366)))
                        {
                            lLines.RemoveAt(lLines.Count - 1);
                        }

                        // The remaining lines are split into records with the resource separator
                        // and loaded as typed rows into oTable, which collects rows from every
                        // request.
                        List<List<string>> lRecords = SheetTable.ParseCsvRecords(lLines, ResourceStrings.eHJNYN113(4380));
                        oTable.LoadTypedRows(lRecords, true, ResourceStrings.eHJNYN113(4386), new Dictionary<int, string>(), ResourceStrings.eHJNYN113(4392), ResourceStrings.eHJNYN113(4398));
                    }

                    // Progress shows only when more than one request is queued; iIndex is
                    // zero-based, so the first request reports as 0.
                    if (lRequests.Count > 1)
                    {
                        int iTotal = lRequests.Count;
                        oDialog.outputTextBox.AppendText(ResourceStrings.eHJNYN113(4404) + iIndex.ToString() + ResourceStrings.eHJNYN113(4420) + iTotal.ToString() + Environment.NewLine);
                        oDialog.outputTextBox.AppendText(oTable.MaxRowCount().ToString() + ResourceStrings.eHJNYN113(4432));
                        if (!oDialog.isShown)
                        {
                            oDialog.Show();
                        }
                        // DoEvents lets the dialog handle clicks so a Cancel is seen before the
                        // next request starts.
                        Application.DoEvents();
                        if (oDialog.DialogResult == DialogResult.Cancel)
                        {
                            oDialog.Close();
                            return CreateErrorValues(ResourceStrings.eHJNYN113(4474));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including the expiry parse, closes the dialog and returns an
                // error value carrying the exception message.
                oDialog.Close();
                return CreateErrorValues(ResourceStrings.eHJNYN113(4498) + ex.Message);
            }

            oDialog.Close();
            return oTable.objects();
        }
    }
}
