using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Windows.Forms;
using ResourceStrings = Resources.ResourceStrings;
namespace brabeBex
{
    public partial class brabeBex
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object RunFunctionReports(string parameters)
        {
            string sSettingKey = GetVariableText(ResourceStrings.eHJNYN113(3510));
            // An empty or matching setting key falls back to the first stored value. All settings
            // below are read under this key.
            if (IsNullOrEmptyString(sSettingKey) || StringsEqual(sSettingKey, ResourceStrings.eHJNYN113(3528)))
            {
                sSettingKey = ExtractFirstValue();
            }

            AccessToken = GetLineValue(sSettingKey);
            EndDate = GetLineValue((string)ConcatStrings(sSettingKey, ResourceStrings.eHJNYN113(3534)));
            CustomerId = GetLineValue((string)ConcatStrings(sSettingKey, ResourceStrings.eHJNYN113(3554)));
            ReportFilter = GetLineValue((string)ConcatStrings(sSettingKey, ResourceStrings.eHJNYN113(3584)));
            if (StringContains(ReportFilter, ResourceStrings.eHJNYN113(3610)))
            {
                ReportFilter = (string)SubstringFrom(ReportFilter, LastIndexOfText(ReportFilter, ResourceStrings.eHJNYN113(3618)) + 2);
            }

            string sReportType = GetVariableText(ResourceStrings.eHJNYN113(3626));
            string sClientId = GetVariableText(ResourceStrings.eHJNYN113(3642));
            if (StringContains(sClientId, ResourceStrings.eHJNYN113(3666)))
            {
                sClientId = (string)SubstringFrom(sClientId, LastIndexOfText(sClientId, ResourceStrings.eHJNYN113(3674)) + 2);
            }
            // When the client id equals the given value, it falls back to the report filter read
            // from the settings.
            if (StringsEqual(sClientId, ResourceStrings.eHJNYN113(3682)))
            {
                sClientId = ReportFilter;
            }

            string sFields = GetVariableText(ResourceStrings.eHJNYN113(3688));
            if (StringContains(sFields, ResourceStrings.eHJNYN113(3704)))
            {
                sFields = (string)ReplaceText(sFields, ResourceStrings.eHJNYN113(3710), "");
            }

            List<string> lConditions = GetVariableList(ResourceStrings.eHJNYN113(3716));

            // A date range is built only when none is given, and only when both computed dates are
            // non-empty. Otherwise it stays empty.
            string sDateRange = GetVariableText(ResourceStrings.eHJNYN113(3732));
            if (IsNullOrEmptyString(sDateRange))
            {
                string sStartDate = FormatRelativeDate();
                string sEndDate = FormatPeriodDate();
                ShiftDateRange(ref sStartDate, ref sEndDate);
                if (!IsNullOrEmptyString(sStartDate) && !IsNullOrEmptyString(sEndDate))
                {
                    sDateRange = (string)ConcatThree(sStartDate, ResourceStrings.eHJNYN113(3748), sEndDate);
                }
            }

            NameValueCollection oHeaders = new NameValueCollection();
            NameValueCollection oFormData = new NameValueCollection();
            AddNameValue(oHeaders, ResourceStrings.eHJNYN113(3754), ConcatStrings(ResourceStrings.eHJNYN113(3784), AccessToken));
            AddNameValue(oHeaders, ResourceStrings.eHJNYN113(3802), sClientId);
            AddNameValue(oHeaders, ResourceStrings.eHJNYN113(3838), AccountId);
            AddNameValue(oHeaders, ResourceStrings.eHJNYN113(3870), ResourceStrings.eHJNYN113(3912));

            List<StringBuilder> lRequests = new List<StringBuilder>();
            StringBuilder oRequest = new StringBuilder();
            AppendString(oRequest, ApiEndpoint);

            string sMethod = null;
            if (!IsNullOrEmptyString(sReportType))
            {
                string sQuery = (string)ConcatStrings(ResourceStrings.eHJNYN113(3926), sFields);
                sQuery = (string)ConcatThree(sQuery, ResourceStrings.eHJNYN113(3944), sReportType);
                if (GetListCount(lConditions) > 0)
                {
                    StringBuilder oConditions = new StringBuilder();
                    foreach (string sCondition in lConditions)
                    {
                        // The separator goes between conditions, never before the first one.
                        if (GetBuilderLength(oConditions) > 0)
                        {
                            AppendString(oConditions, ResourceStrings.eHJNYN113(3960));
                        }
                        AppendString(oConditions, sCondition);
                    }
                    sQuery = (string)ConcatThree(sQuery, ResourceStrings.eHJNYN113(3974), oConditions.ToString());
                }
                sQuery = (string)ConcatThree(sQuery, ResourceStrings.eHJNYN113(3992), sDateRange);
                AddNameValue(oFormData, ResourceStrings.eHJNYN113(4012), sQuery);
                AddNameValue(oFormData, ResourceStrings.eHJNYN113(4034), ResourceStrings.eHJNYN113(4048));
                lRequests.Add(oRequest);
                sMethod = ResourceStrings.eHJNYN113(4058);
            }

            // Without a report type no request is built, so an empty table is returned.
            if (IsNullOrEmptyString(sMethod))
            {
                return new SheetTable();
            }

            SheetTable oTable = new SheetTable();
            ConnectorDialog oDialog = new ConnectorDialog();
            try
            {
                GetVariableText(ResourceStrings.eHJNYN113(4070));
                for (int iIndex = 0; iIndex < CountBuilders(lRequests); iIndex++)
                {
                    StringBuilder oBody = lRequests[iIndex];
                    if (GetBuilderLength(oBody) > 0)
                    {
                        // Requests are spaced at least 255 ms apart, measured from lastUpdated,
                        // which lives outside this call and so also spaces consecutive calls. For
                        // example, if 100 ms have passed, the pause is 155 ms; if 255 ms or more
                        // have passed, there is no pause.
                        int iDelay = 255;
                        TimeSpan tElapsed = GetTimeDifference(GetCurrentTime(), lastUpdated);
                        int iElapsed = (int)tElapsed.TotalMilliseconds;
                        if (iElapsed < iDelay)
                        {
                            iDelay -= iElapsed;
                            Pause(iDelay);
                        }
                        lastUpdated = GetCurrentTime();

                        // Renewal is checked only when the stored expiry is longer than 10
                        // characters. Shorter or empty values skip renewal and keep the current
                        // token.
                        if (GetLength(EndDate) > 10)
                        {
                            DateTime dExpiry = ParseDateExact(EndDate, ResourceStrings.eHJNYN113(4096), GetCurrentCulture());
                            if (!IsNullOrEmptyString(EndDate) && IsAfter(GetCurrentTime(), dExpiry))
                            {
                                string sTokenResponse = (string)ResolveValue(CustomerId);
                                string sNewToken = (string)ResolveValuePair(ResourceStrings.eHJNYN113(4138), sTokenResponse);
                                int iExpiresIn = 0;
                                int.TryParse((string)ResolveValuePair(ResourceStrings.eHJNYN113(4166), sTokenResponse), out iExpiresIn);
                                // CustomerId is replaced by the value from the response, because
                                // the next renewal resolves from CustomerId.
                                CustomerId = (string)ResolveValuePair(ResourceStrings.eHJNYN113(4190), sTokenResponse);
                                // The lifetime is cut by 300 seconds so the token is renewed
                                // early. For example, 3600 becomes 3300 seconds. Values of 300 or
                                // less are kept as they are. If parsing fails, the value is 0, the
                                // new expiry is now, and the next request renews again.
                                if (iExpiresIn > 300)
                                {
                                    iExpiresIn -= 300;
                                }
                                DateTime dRefreshed = GetCurrentTime();
                                DateTime dNewExpiry = dRefreshed.AddSeconds((double)iExpiresIn);
                                // The token and its expiry are saved only together, and only when
                                // the response held a token.
                                if (!IsNullOrEmptyString(sNewToken))
                                {
                                    AccessToken = sNewToken;
                                    SetSettingValue(sSettingKey, AccessToken);
                                    SetSettingValue((string)ConcatStrings(sSettingKey, ResourceStrings.eHJNYN113(4220)), dNewExpiry.ToString(ResourceStrings.eHJNYN113(4240)));
                                }
                                // The old header is removed first because NameValueCollection.Add
                                // appends to an existing name instead of replacing it.
                                RemoveNamedValue(oHeaders, ResourceStrings.eHJNYN113(4282));
                                AddNameValue(oHeaders, ResourceStrings.eHJNYN113(4312), ConcatStrings(ResourceStrings.eHJNYN113(4342), AccessToken));
                            }
                        }

                        List<string> lLines = AdWordsHttpClient.ExecuteRequest(sMethod, oBody.ToString(), oHeaders, oFormData);
                        // A response of exactly one line that starts with the error prefix is
                        // treated as the error itself. It closes the dialog and returns instead of
                        // being parsed.
                        if (lLines != null && GetListCount(lLines) == 1 && StartsWithString(lLines[0], ResourceStrings.eHJNYN113(4360)))
                        {
                            CloseForm(oDialog);
                            return CreateErrorValues(lLines[0]);
                        }

                        // The first line, when there is one, is always dropped before parsing.
                        // The last line is dropped only when it starts with the given prefix. A
                        // response with no lines left gives an empty table.
                        if (GetListCount(lLines) > 0)
                        {
                            RemoveItemAt(lLines, 0);
                        }
                        if (GetListCount(lLines) > 0 && StartsWithString(lLines[GetListCount(lLines) - 1], ResourceStrings.eHJNYN113(4366)))
                        {
                            RemoveItemAt(lLines, GetListCount(lLines) - 1);
                        }

                        List<List<string>> lRecords = SheetTable.ParseCsvRecords(lLines, ResourceStrings.eHJNYN113(4380));
                        oTable.LoadTypedRows(lRecords, true, ResourceStrings.eHJNYN113(4386), new Dictionary<int, string>(), ResourceStrings.eHJNYN113(4392), ResourceStrings.eHJNYN113(4398));
                    }

                    // Progress and cancel are shown only when there is more than one request.
                    if (CountBuilders(lRequests) > 1)
                    {
                        int iTotal = CountBuilders(lRequests);
                        WriteSinkLine(oDialog, ConcatFour(ResourceStrings.eHJNYN113(4404), iIndex.ToString(), ResourceStrings.eHJNYN113(4420), iTotal.ToString()));
                        WriteSinkText(oDialog, ConcatStrings(CountItems(oTable).ToString(), ResourceStrings.eHJNYN113(4432)));
                        if (!oDialog.isShown)
                        {
                            ShowControl(oDialog);
                        }
                        // Pending events are processed before the result is read, so that a Cancel
                        // click is seen.
                        ProcessPendingEvents();
                        if (GetDialogResult(oDialog) == DialogResult.Cancel)
                        {
                            CloseForm(oDialog);
                            return CreateErrorValues(ResourceStrings.eHJNYN113(4474));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception closes the dialog and is returned as error values instead of being
                // thrown.
                CloseForm(oDialog);
                return CreateErrorValues((string)ConcatStrings(ResourceStrings.eHJNYN113(4498), GetExceptionMessage(ex)));
            }

            CloseForm(oDialog);
            object[] return_val = (object[])GetObjects(oTable);
            return return_val;
        }
    }
}
