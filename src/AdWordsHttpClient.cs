using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Net;
using System.IO;

namespace brabeBex
{
    /// <summary>
    /// Every entry point takes object parameters and casts them, so an argument of the wrong type
    /// throws InvalidCastException. WebException from GetResponse is caught and returned as text
    /// starting with "Error: ", so callers must test for that prefix instead of catching.
    /// </summary>
    static class AdWordsHttpClient
    {
        internal static string SubmitRequest(object customerId)
        {
            string json = "";
            // Setup parameters
            NameValueCollection headers = new NameValueCollection();
            // These entries go into the form body as fields, not as HTTP headers, and the headers
            // collection stays empty. customerId must be a string or null, because anything else
            // throws on the cast. A null value is sent as an empty field.
            NameValueCollection postData = new NameValueCollection();
            postData.Add("Content-Type", "PARAM_VALUE");
            postData.Add("developerToken", brabeBex.ExternalNameB);
            postData.Add("clientCustomerId", brabeBex.ColumnPrefix);
            postData.Add("PARAM_NAME", (string)customerId);
            json = ReadResponseText("POST", brabeBex.TokenAddress, headers, postData);

            // A reply with one of these prefixes, such as the "Error: " text of a failed request,
            // is returned unparsed. Anything else goes through FindJsonValue, which returns null
            // when the key is absent.
            if (json.StartsWith("Could not resolve host") || json.StartsWith("Error: "))
            {
                return json;
            }
            return FindJsonValue("RESULT_KEY", json);
        }

        internal static string SubmitLegacyRequest(object customerId)
        {
            string json = "";
            // Setup parameters
            NameValueCollection headers = new NameValueCollection();
            NameValueCollection postData = new NameValueCollection();
            postData.Add("Content-Type", "PARAM_VALUE");
            postData.Add("developerToken", brabeBex.ExternalNameB);
            postData.Add("clientCustomerId", brabeBex.ColumnPrefix);
            postData.Add("PARAM_NAME", (string)customerId);
            json = ReadResponseText("POST", brabeBex.TokenAddress, headers, postData);
            return json;
        }


        internal static List<string> ExecuteRequest(object method, object url, object headers, object postData)
        {
            List<string> readResults = new List<string>();

            if ((string)method == "GET")
            {
                HttpWebRequest HTTPreq = (HttpWebRequest)WebRequest.Create((string)url);
                HTTPreq.Method = "GET";
                HTTPreq.UserAgent = "curl/7.24.0 (x86_64-apple-darwin12.0) libcurl/7.24.0 OpenSSL/0.9.8x zlib/1.2.5";
                // Headers.Add rejects restricted headers such as User-Agent and Content-Type with
                // ArgumentException. Those are set through the request properties instead, and the
                // headers collection must not contain them.
                HTTPreq.Headers.Add(headers as NameValueCollection);
                HTTPreq.Proxy = WebRequest.GetSystemWebProxy();
                try
                {
                    HttpWebResponse resp = (HttpWebResponse)HTTPreq.GetResponse();
                    using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                    {
                        while (sr.Peek() >= 0)
                        {
                            readResults.Add(sr.ReadLine());
                        }
                    }
                }
                catch (WebException wx)
                {
                    // On failure the list is replaced, not appended to, so the caller sees only
                    // the single error line.
                    readResults = new List<string>() { "Error: " + wx.Message };
                }
                return readResults;
            }
            else if ((string)method == "POST")
            {
                StringBuilder sbData = new StringBuilder();

                foreach (string key in (postData as NameValueCollection).Keys)
                {
                    // Builds key=value pairs joined with '&' in insertion order. Only values are
                    // encoded, so keys must already be URL-safe. For example a = "x y" and b =
                    // "1,2" give a=x%20y&b=1,2.
                    if (sbData.Length > 0)
                        sbData.Append("&");

                    sbData.Append(key + "=" + UrlEncode((postData as NameValueCollection)[key]).Replace(" ", "+"));
                }
                
                HttpWebRequest HTTPreq = (HttpWebRequest)WebRequest.Create((string)url);
                HTTPreq.Method = "POST";
                HTTPreq.UserAgent = @"curl/7.24.0 (x86_64-apple-darwin12.0) libcurl/7.24.0 OpenSSL/0.9.8x zlib/1.2.5";

                foreach (string key in (headers as NameValueCollection).Keys)
                    HTTPreq.Headers.Add(key + ": " + (headers as NameValueCollection)[key]);

                HTTPreq.ContentType = "application/x-www-form-urlencoded";

                byte[] reqBytes = System.Text.Encoding.UTF8.GetBytes(sbData.ToString());
                // ContentLength must be the UTF-8 byte count, and it must be set before
                // GetRequestStream. Writing a different number of bytes than declared makes
                // HttpWebRequest throw.
                HTTPreq.ContentLength = reqBytes.Length;
                HTTPreq.Proxy = WebRequest.GetSystemWebProxy();

                // All request properties, including Proxy, must be set before this call, because
                // the request starts here. This call sits outside the try, so a connection failure
                // here propagates to the caller instead of becoming an "Error: " string.
                Stream reqStream = HTTPreq.GetRequestStream();
                reqStream.Write(reqBytes, 0, reqBytes.Length);

                HttpWebResponse resp = null;

                try
                {
                    resp = (HttpWebResponse)HTTPreq.GetResponse();

                    using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                    {
                        while (sr.Peek() >= 0)
                        {
                            readResults.Add(sr.ReadLine());
                        }
                    }
                }
                catch (WebException wx)
                {
                    // this is quite long because we are reading the response in case there is a message which can be used to fix values as error is 400 Bad Request...
                    if (wx.Message.Contains("(400) Bad Request"))
                    {
                        string text = "";

                        // Only a 400 takes this branch, and that status always carries a response,
                        // so wx.Response is set here.
                        using (var stream = wx.Response.GetResponseStream())
                            text = new StreamReader(stream, Encoding.UTF8).ReadToEnd();

                        if (text.Contains("Value Format error in the token:"))
                        {
                            // If "[\"" is absent, IndexOf gives -1 and the cut starts at index 5.
                            // If no closing quote follows, readResults stays empty and the generic
                            // message below applies.
                            text = text.Substring(text.IndexOf(@"[""") + 6);
                            if (text.Contains(@""""))
                            {
                                text = text.Substring(0, text.IndexOf(@""""));
                                readResults = new List<string>() { "Error: Date Error. Please use a data range of yesterday rather than an indeterminate start and end date: " + text };
                            }
                        }
                        // Nothing was read before the exception, so the list is still empty here
                        // unless the token branch filled it. This makes the generic text the
                        // fallback for every other 400 body.
                        if (readResults.Count == 0)
                        {
                            readResults = new List<string>() { "Error: Google is not returning a valid response. Check network and ensure that date ranges are yesterday to close dates (do not use today values).." };
                        }
                    }
                    else
                    {
                        readResults = new List<string>() { "Error: " + wx.Message };
                    }
                }
                return readResults;
            }
            return new List<string>();
        }


        internal static string ReadResponseText(object method, object url, object headers, object postData)
        {
            if ((string)method == "GET")
            {
                HttpWebRequest HTTPreq = (HttpWebRequest)WebRequest.Create((string)url);
                HTTPreq.Method = "GET";
                HTTPreq.UserAgent = @"Mozilla/5.0 (Windows NT 6.2; rv:20.0) Gecko/20121026 Firefox/20.0";
                HTTPreq.Headers.Add(headers as NameValueCollection);
                HTTPreq.Proxy = WebRequest.GetSystemWebProxy();
                string strRes;
                try
                {
                    HttpWebResponse resp = (HttpWebResponse)HTTPreq.GetResponse();

                    using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                    {
                        strRes = sr.ReadToEnd();
                    }
                }
                catch (WebException wx)
                {
                    strRes = "Error: " + wx.Message;
                }
                return strRes; 
            }
            
            if ((string)method == "POST")
            {
                // Create Post Data
                StringBuilder sbPostData = new StringBuilder();

                foreach (string key in (postData as NameValueCollection).Keys)
                {
                    if (sbPostData.Length > 0)
                        sbPostData.Append("&");

                    sbPostData.Append(key + "=" + UrlEncode((postData as NameValueCollection)[key]).Replace(" ", "+"));
                }

                HttpWebRequest HTTPreq = (HttpWebRequest)WebRequest.Create((string)url);
                HTTPreq.Method = "POST";
                HTTPreq.UserAgent = @"Mozilla/5.0 (Windows NT 6.2; rv:20.0) Gecko/20121026 Firefox/20.0";
                foreach (string key in (headers as NameValueCollection).Keys)
                    HTTPreq.Headers.Add(key + ": " + (headers as NameValueCollection)[key]);

                HTTPreq.ContentType = "application/x-www-form-urlencoded";

                byte[] reqBytes = System.Text.Encoding.UTF8.GetBytes(sbPostData.ToString());

                HTTPreq.ContentLength = reqBytes.Length;
                HTTPreq.Proxy = WebRequest.GetSystemWebProxy();

                Stream reqStream = HTTPreq.GetRequestStream();
                reqStream.Write(reqBytes, 0, reqBytes.Length);

                string strRes;
                try
                {
                    HttpWebResponse resp = (HttpWebResponse)HTTPreq.GetResponse();

                    using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                    {
                        strRes = sr.ReadToEnd();
                    }
                }
                catch (WebException wx)
                {
                    strRes = "Error: " + wx.Message;
                }

                return strRes;
            }
            return null;
        }


        internal static List<string> PostFormLines(object url, object headers, object postData)
        {
            List<string> readResults = new List<string>();
            StringBuilder sbData = new StringBuilder();

            foreach (string key in (postData as NameValueCollection).Keys)
            {
                if (sbData.Length > 0)
                    sbData.Append("&");

                sbData.Append(key + "=" + UrlEncode((postData as NameValueCollection)[key]));
            }

            HttpWebRequest HTTPreq = (HttpWebRequest)WebRequest.Create((string)url);
            HTTPreq.Method = "POST";
            HTTPreq.UserAgent = @"curl/7.24.0 (x86_64-apple-darwin12.0) libcurl/7.24.0 OpenSSL/0.9.8x zlib/1.2.5";
            HTTPreq.Headers.Add(headers as NameValueCollection);
            HTTPreq.ContentType = "application/x-www-form-urlencoded";

            byte[] reqBytes = System.Text.Encoding.UTF8.GetBytes(sbData.ToString());
            HTTPreq.ContentLength = reqBytes.Length;
            HTTPreq.Proxy = WebRequest.GetSystemWebProxy();

            Stream reqStream = HTTPreq.GetRequestStream();
            reqStream.Write(reqBytes, 0, reqBytes.Length);

            try
            {
                HttpWebResponse resp = (HttpWebResponse)HTTPreq.GetResponse();

                using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        readResults.Add(line);
                    }
                }
            }
            catch (WebException wx)
            {
                // Unlike the other readers, the error line is appended, so any lines already
                // collected stay in front of it.
                readResults.Add("Error: " + wx.Message);
            }
            return readResults;
        }


        internal static string SendRequest(object method, object url, object headers, object body)
        {
            string strRes = string.Empty;
            int rspCode = 200;

            HttpWebRequest HTTPreq = (HttpWebRequest)WebRequest.Create(url.ToString());
            HTTPreq.UserAgent = @"curl/7.25.0 (i686-pc-linux-gnu) libcurl/7.25.0 OpenSSL/0.9.8o zlib/1.2.3.4 libidn/1.18";
            HTTPreq.Headers.Add(headers as NameValueCollection);
            HTTPreq.Proxy = WebRequest.GetSystemWebProxy();

            if ((string)method == "GET")
            {
                HTTPreq.Method = "GET";

                try
                {
                    HttpWebResponse resp = (HttpWebResponse)HTTPreq.GetResponse();
                    rspCode = (int)resp.StatusCode;

                    // Error statuses of 400 and above normally raise WebException instead. This
                    // check catches codes from 205 up that GetResponse returns without throwing,
                    // such as 206, and turns them into "Error: " text.
                    if (rspCode > 204)
                    {
                        return "Error: " + GetStatusMessage(rspCode);
                    }

                    using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                    {
                        strRes = sr.ReadToEnd();
                    }
                }
                catch (WebException wx)
                {
                    // When the server replied, the status is mapped through GetStatusMessage. With
                    // no response (DNS, timeout, proxy) the raw exception message is used.
                    HttpWebResponse errResp = wx.Response as HttpWebResponse;
                    if (errResp != null)
                    {
                        rspCode = (int)errResp.StatusCode;
                        strRes = "Error: " + GetStatusMessage(rspCode);
                    }
                    else
                    {
                        strRes = "Error: " + wx.Message;
                    }
                }
                return strRes;
            }
            if ((string)method == "VERB_WITH_BODY")
            {
                HTTPreq.Method = "VERB_WITH_BODY";
                HTTPreq.ContentType = "application/json";
                // Only requests with a body get the 60,000 ms timeout. GET and the verb without a
                // body keep the HttpWebRequest default.
                HTTPreq.Timeout = 60000; // 60 sec timeout...

                byte[] postBytes = System.Text.Encoding.UTF8.GetBytes(body.ToString());
                HTTPreq.ContentLength = postBytes.Length;

                try
                {
                    Stream dStream = HTTPreq.GetRequestStream();
                    dStream.Write(postBytes, 0, postBytes.Length);

                    HttpWebResponse resp = (HttpWebResponse)HTTPreq.GetResponse();
                    rspCode = (int)resp.StatusCode;

                    if (rspCode > 204)
                    {
                        return "Error: " + GetStatusMessage(rspCode);
                    }

                    using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                    {
                        strRes = sr.ReadToEnd();
                    }
                }
                catch (WebException wx)
                {
                    // Body-carrying verbs end their error text with " :-: " and do not map the
                    // status code, so their error strings differ in form from those of GET.
                    strRes = "Error: " + wx.Message + " :-: ";
                }
                return strRes;
            }
            if ((string)method == "POST")
            {
                HTTPreq.Method = "POST";
                HTTPreq.ContentType = "application/json";
                HTTPreq.Timeout = 60000; // 60 sec timeout...

                byte[] postBytes = System.Text.Encoding.UTF8.GetBytes(body.ToString());
                HTTPreq.ContentLength = postBytes.Length;

                try
                {
                    Stream dStream = HTTPreq.GetRequestStream();
                    dStream.Write(postBytes, 0, postBytes.Length);

                    HttpWebResponse resp = (HttpWebResponse)HTTPreq.GetResponse();
                    rspCode = (int)resp.StatusCode;

                    if (rspCode > 204)
                    {
                        return "Error: " + GetStatusMessage(rspCode);
                    }

                    using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                    {
                        strRes = sr.ReadToEnd();
                    }
                }
                catch (WebException wx)
                {
                    strRes = "Error: " + wx.Message + " :-: ";
                }
                return strRes;
            }
            if ((string)method == "VERB_WITHOUT_BODY")
            {
                HTTPreq.Method = "VERB_WITHOUT_BODY";

                try
                {
                    HttpWebResponse resp = (HttpWebResponse)HTTPreq.GetResponse();
                    rspCode = (int)resp.StatusCode;

                    if (rspCode > 204)
                    {
                        return "Error: " + GetStatusMessage(rspCode);
                    }

                    using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                    {
                        strRes = sr.ReadToEnd();
                    }
                }
                catch (WebException wx)
                {
                    strRes = "Error: " + wx.Message;
                }
                return strRes;
            }
            // An unrecognised method sends nothing and returns "No data". ReadResponseText returns
            // null instead, and ExecuteRequest returns an empty list.
            return "No data";
        }

        private static string GetStatusMessage(int statusCode)
        {
            string retVal;
            switch (statusCode)
            {
                // Unlisted codes come back as "Unknown: " plus the number. For example 403 gives
                // "Unknown: 403".
                case 204:
                case 200:
                    retVal = "OK";
                    break;
                case 201:
                    retVal = "Created";
                    break;
                case 400:
                    retVal = "Bad Request";
                    break;
                case 401:
                    retVal = "Unauthorised";
                    break;
                case 404:
                    retVal = "Not Found";
                    break;
                case 409:
                    retVal = "Conflict";
                    break;
                case 406:
                    retVal = "Not Acceptable";
                    break;
                case 415:
                    retVal = "Unsupported Media Type";
                    break;
                case 500:
                    retVal = "Server Error";
                    break;
                default:
                    retVal = "Unknown: " + statusCode;
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Downloads a CSV report and returns it column by column, not row by row: csvRows[c] holds
        /// column c, with one entry per line of the file. For example "ab,cd" then "ef,gh" gives
        /// [[ab, ef], [cd, gh]], so the first line's cells are the first entry of each column. Any
        /// failure returns a single one-cell list holding the "Error: " text.
        /// </summary>
        internal static List<List<String>> ParseCsvResponse(object url, object headers)
        {
            var csvRows = new List<List<String>>();
            int retStatus = 200;
            string strRes = null;

            HttpWebRequest HTTPreq = (HttpWebRequest)WebRequest.Create(url.ToString());
            HTTPreq.UserAgent = @"curl/7.24.0 (x86_64-apple-darwin12.0) libcurl/7.24.0 OpenSSL/0.9.8x zlib/1.2.5";
            HTTPreq.Headers.Add(headers as NameValueCollection);
            HTTPreq.Proxy = WebRequest.GetSystemWebProxy();
            HTTPreq.Method = "GET";

            try
            {
                HttpWebResponse resp = (HttpWebResponse)HTTPreq.GetResponse();
                retStatus = (int)resp.StatusCode;

                if (retStatus > 204)
                {
                    strRes = "Error: " + GetStatusMessage(retStatus);
                }
                else
                {
                    // return results from file...
                    const char quote = '\"';
                    const string quotestring = "\"";
                    const string quotequote = quotestring + quotestring;
                    char[] delimiter = new char[] { ',' };
                    int delimiterLength = delimiter.Length;
                    int overflow = 0;

                    using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                    {
                        int linesRead = 0;
                        int pattern = 0;
                        var result = sr.ReadLine();
                        // An empty or missing first line returns an empty list with no columns,
                        // not an error entry.
                        if (string.IsNullOrEmpty(result))
                        {
                            return csvRows;
                        }

                        char[] arSLine = result.ToCharArray();
                        int arrLen = arSLine.Length;
                        int fromIndex = 0;
                        int row = 0;
                        // Each quote character flips outsideQuotes, and a comma splits a cell only
                        // while it is true, so the comma in "x,y" stays inside the cell.
                        Boolean outsideQuotes = true;

                        while (sr.Peek() >= 0 || !string.IsNullOrEmpty(result))
                        {
                            for (int start = 0; start < arrLen; start++)
                            {
                                if (arSLine[start] == quote)
                                    outsideQuotes = !outsideQuotes;
                                int match = 0;
                                // match needs to be reset within a loop for multi catches in single line !!..
                                while (outsideQuotes && match < delimiterLength && arSLine[start + match] == delimiter[match])
                                {
                                    match++;
                                    if (match == delimiterLength)
                                    {
                                        // look down and see if the rows contain lines that terminate before this line because they are shorter than this rowset
                                        // could be more than one row..
                                        while (row >= overflow)
                                        {
                                            List<string> currentLine = new List<string>();
                                            csvRows.Add(currentLine);
                                            overflow++;
                                            if (pattern == 1)
                                            {
                                                for (int little = 0; little < linesRead; little++)
                                                {
                                                    csvRows[row].Add(null);
                                                }
                                            }
                                        }
                                        // as rows can be variable lengths.. we purposely populate all cells right to left as data becomes available or when missing it is populated with null
                                        // after we have established the length of the row by doing this we then only have to deal with small rows in the following iteration...
                                        if (start > fromIndex)
                                        {
                                            // because we are smashing apart excerpts up to a comma.. we need to take into account quotes when they exist...
                                            if (arSLine[fromIndex] == quote && arSLine[start - 1] == quote)
                                            {
                                                // A cell that starts and ends with a quote loses
                                                // both outer quotes, and each doubled quote
                                                // collapses to one. For example "a""b",zz gives a"b
                                                // as the first cell.
                                                string line = new string(arSLine, fromIndex + 1, start - fromIndex - 2).Replace(quotequote, quotestring);
                                                csvRows[row].Add(line);
                                                // Resets the state after a quoted cell closes, so
                                                // the next cell starts as unquoted.
                                                outsideQuotes = true;
                                            }
                                            else
                                            {
                                                csvRows[row].Add(new string(arSLine, fromIndex, start - fromIndex));
                                            }
                                        }
                                        else
                                        {
                                            // Two adjacent commas give a null cell, not an empty
                                            // string. For example "ab,,cd" puts null in the middle
                                            // column.
                                            csvRows[row].Add(null);
                                        }
                                        row++;
                                        // With a one-character delimiter this leaves start
                                        // unchanged. fromIndex then points just past the comma,
                                        // where the next cell begins.
                                        start = start + delimiterLength - 1;
                                        fromIndex = start + 1;
                                    }
                                }
                                // The last cell of a line has no trailing comma, so it is emitted
                                // here once the scan reaches the final character.
                                if (start + 1 == arrLen)
                                {
                                    // edge case array overflowing...
                                    while (row >= overflow)
                                    {
                                        List<string> currentLine = new List<string>();
                                        csvRows.Add(currentLine);
                                        overflow++;
                                        if (pattern == 1)
                                        {
                                            for (int little = 0; little < linesRead; little++)
                                            {
                                                csvRows[row].Add(null);
                                            }
                                        }
                                    }
                                    // check for quotes at fromIndex and end of line to handle edge case strings..
                                    if ((fromIndex + 1 >= arrLen) || arSLine[fromIndex] != quote || (arSLine[fromIndex] == quote && arSLine[arrLen - 1] == quote))
                                    {
                                        // A line ending in the separator gives a null last cell; a
                                        // one-character last cell is kept as text.
                                        if (fromIndex + 1 > arrLen)
                                        {
                                            csvRows[row].Add(null);
                                        }
                                        else if (arSLine[fromIndex] != quote || fromIndex + 1 == arrLen)
                                        {
                                            csvRows[row].Add(new string(arSLine, fromIndex, arrLen - fromIndex));
                                        }
                                        else
                                        {
                                            string line = new string(arSLine, fromIndex + 1, arrLen - fromIndex - 2).Replace(quotequote, quotestring);
                                            csvRows[row].Add(line);
                                            outsideQuotes = true;
                                        }
                                    }
                                    else
                                    {
                                        // quoted value continues on the next line..
                                        string nextLine = sr.ReadLine();
                                        if (nextLine == null)
                                        {
                                            // If the stream ends while a quoted cell is still
                                            // open, the scan of this line stops and that open cell
                                            // is never added.
                                            break;
                                        }
                                        result = result + System.Environment.NewLine + nextLine;
                                        arSLine = result.ToCharArray();
                                        arrLen = arSLine.Length;
                                    }
                                }
                            }
                            // Each new line restarts at column 0. linesRead counts the lines
                            // processed so far, and that count drives the null padding for columns
                            // that appear later.
                            result = sr.ReadLine();
                            if (result != null)
                            {
                                arSLine = result.ToCharArray();
                                arrLen = arSLine.Length;
                            }
                            else
                            {
                                arSLine = null;
                                arrLen = 0;
                            }
                            fromIndex = 0;
                            row = 0;
                            linesRead++;

                            // during second loop if any of the cells are guaranteed to be null because clipped by initial widther row we need to concatenate some null values to the end of those rows..
                            pattern = 1;
                        }
                    }
                }
            }
            catch (WebException wx)
            {
                HttpWebResponse errResp = wx.Response as HttpWebResponse;
                if (errResp != null)
                {
                    retStatus = (int)errResp.StatusCode;
                    strRes = "Error: " + GetStatusMessage(retStatus);
                }
                else
                {
                    strRes = "Error: " + wx.Message;
                }
            }

            if (string.IsNullOrEmpty(strRes))
                return csvRows;

            // The error comes back as a one-column, one-line table, the same shape as a tiny
            // report. Callers must check the first cell for the "Error: " prefix.
            List<string> aerr = new List<string>() { strRes };
            List<List<string>> alist = new List<List<string>>() { aerr };
            return alist;
        }

        internal static string SendRequest(object url, object headers, object body)
        {
            // Always a JSON POST with a 60 s timeout. The status code is not checked, and errors
            // end with " :-: " like the other body-carrying sends.
            string strRes = string.Empty;

            HttpWebRequest HTTPreq = (HttpWebRequest)WebRequest.Create(url.ToString());
            HTTPreq.Timeout = 60000; // 60 sec timeout...
            HTTPreq.Method = "POST";
            HTTPreq.ContentType = "application/json";
            HTTPreq.UserAgent = @"curl/7.24.0 (x86_64-apple-darwin12.0) libcurl/7.24.0 OpenSSL/0.9.8x zlib/1.2.5";
            HTTPreq.Headers.Add(headers as NameValueCollection);
            HTTPreq.Proxy = WebRequest.GetSystemWebProxy();

            byte[] reqBytes = System.Text.Encoding.UTF8.GetBytes(body.ToString());
            HTTPreq.ContentLength = reqBytes.Length;
            try
            {
                Stream dStream = HTTPreq.GetRequestStream();
                dStream.Write(reqBytes, 0, reqBytes.Length);

                HttpWebResponse resp = (HttpWebResponse)HTTPreq.GetResponse();

                using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                {
                    strRes = sr.ReadToEnd();
                }
            }
            catch (WebException wx)
            {
                strRes = "Error: " + wx.Message + " :-: ";
            }

            return strRes;
        }

        // Always do this with the URL..
        internal static string UrlEncode(object value)
        {
            // Null or empty input gives an empty string, so the form field is sent as "key=" with
            // no value.
            if (string.IsNullOrEmpty((string)value))
            {
                return string.Empty;
            }

            string encoded = Uri.EscapeDataString((string)value);

            encoded = Regex.Replace(encoded, @"[^0-9a-zA-Z']+", m => m.Value.ToUpper());

            // Turns the escapes for ! $ ( ) ' * and , back into literal characters, so these
            // always reach the server unescaped. For example "1,2" goes to 1%2C2 and back to 1,2.
            encoded = encoded.Replace("%21", "!");
            encoded = encoded.Replace("%24", "$");
            encoded = encoded.Replace("%28", "(");
            encoded = encoded.Replace("%29", ")");
            encoded = encoded.Replace("%27", "'"); // apostrophe..
            encoded = encoded.Replace("%2A", "*");

            encoded = encoded.Replace("%2C", ",");

            return encoded;
        }

        // assumes utf-8 input string...
        public static string DecodeString(object str)
        {
            // Same as UrlDecode with the encoding fixed to UTF-8, so escaped bytes must form valid
            // UTF-8 sequences to decode into the intended characters.
            return UrlDecode(str, Encoding.UTF8);
        }


        /// <summary>
        /// Decodes %XX, %uXXXX and '+' into bytes, then turns the whole byte buffer into text using
        /// e in one step. This is how multi-byte sequences such as %C3%A9 become one character in
        /// UTF-8. A null input returns null, and text with no '%' or '+' is returned unchanged. A
        /// null e falls back to UTF-8, and any other non-Encoding value throws when cast.
        /// </summary>
        public static string UrlDecode(object s, object e)
        {
            if (s == null)
                return null;
            string str = (string)s;
            if (str.IndexOf('%') == -1 && str.IndexOf('+') == -1)
                return str;
            if (e == null)
                e = Encoding.UTF8;
            ArrayList buffer = new ArrayList();
            int index = 0;
            int length = str.Length;
            while (index < length)
            {
                char ch = str[index];
                // A '%' followed by another '%', or with fewer than two characters after it, is
                // kept as a literal '%'.
                if (ch == '%' && index + 2 < length && str[index + 1] != '%')
                {
                    // %uXXXX needs six characters in total. If there are fewer, it falls through
                    // to the two-digit branch, where 'u' fails as a hex digit and the '%' stays
                    // literal.
                    if (str[index + 1] == 'u' && index + 5 < length)
                    {
                        int code = ParseHexDigitsAt(str, index + 2, 4);
                        if (code != -1)
                        {
                            AppendChar(buffer, (char)code, e);
                            // Together with the ++index below, this consumes all six characters
                            // of %uXXXX. The two-digit branch does the same for three characters.
                            index += 5;
                        }
                        else
                            AppendChar(buffer, '%', e);
                    }
                    else
                    {
                        int code = ParseHexDigitsAt(str, index + 1, 2);
                        if (code != -1)
                        {
                            AppendChar(buffer, (char)code, e);
                            index += 2;
                        }
                        else
                            AppendChar(buffer, '%', e);
                    }
                }
                else if (ch == '+')
                {
                    AppendChar(buffer, ' ', e);
                }
                else
                {
                    AppendChar(buffer, ch, e);
                }
                ++index;
            }
            byte[] bytes = (byte[])buffer.ToArray(typeof(byte));
            return ((Encoding)e).GetString(bytes);
        }


        // helper routines..
        private static void AppendChar(object buf, char ch, object e)
        {
            // Characters up to U+00FF are stored as a single raw byte. Larger ones are encoded
            // with e, so '€' (U+20AC) in UTF-8 adds three bytes, E2 82 AC.
            if ((int)ch <= 255)
                ((IList)buf).Add((byte)ch);
            else
            {
                byte[] bytes = ((System.Text.Encoding)e).GetBytes(new char[1]
        {
          ch
        });
                int index = 0;
                int length = bytes.Length;
                while (index < length)
                {
                    byte num = bytes[index];
                    ((IList)buf).Add(num);
                    ++index;
                }
            }
        }

        private static int ParseHexDigitsAt(object str, int offset, int length)
        {
            int value = 0;
            int end = length + offset;
            for (int index = offset; index < end; index++)
            {
                char ch = ((string)str)[index];
                // Rejects non-ASCII input before the byte cast. Without this check a character
                // such as U+0131 would truncate to 0x31 and be read as the digit '1'.
                if (ch > 127)
                    return -1;
                int digit = HexValue((byte)ch);
                if (digit == -1)
                    return -1;
                // Builds the value most significant digit first. For example "1F" gives 1*16 + 15
                // = 31, and "00e9" gives 233.
                value = (value << 4) + digit;
            }
            return value;
        }

        private static int HexValue(byte b)
        {
            char ch = (char)b;
            if (ch >= '0' && ch <= '9')
                return (int)ch - 48;
            if (ch >= 'a' && ch <= 'f')
                return (int)ch - 97 + 10;
            if (ch >= 'A' && ch <= 'F')
                return (int)ch - 65 + 10;
            else
                return -1;
        }

        // this allows us to extract a response value..
        internal static string ExtractMatch(object key, object json)
        {
            // The key is inserted into the pattern unescaped, so regex metacharacters in it take
            // effect. The pattern expects compact JSON with no whitespace after the colon, and the
            // lazy group stops before the first optional quote followed by ',' or '}'. For
            // {"id":"42","x":1} and key id, group 1 is 42.
            var m = Regex.Match((string)json, string.Format(@"(?<=""{0}""\:)""?(.*?)(?=""?[,}}])", key));
            if (!m.Success)
                return string.Empty;
            return (m.Groups["1"].Value);
        }

        internal static string FindJsonValue(object key, object json)
        {
            ConnectorContext decoder = new ConnectorContext();
            object[,] members = decoder.JsonDecode((string)json, "", (string)key);
            if (members != null)
            {
                int rows = members.GetLength(0);
                int count = members.GetLength(1);
                int index;
                // Only a result whose first dimension is 2 is searched, with keys in row 0 and
                // values in row 1. The first key that matches wins, and any other shape or a
                // missing key returns null.
                if (rows == 2)
                {
                    // 2 dimensional array can be assumed only confine JSON to single array...
                    index = 0;
                    while (index < count)
                    {
                        if (members[0, index].ToString().Equals(key))
                        {
                            return members[1, index].ToString();
                        }
                        index++;
                    }
                }
            }
            return null;
        }
    }
}
