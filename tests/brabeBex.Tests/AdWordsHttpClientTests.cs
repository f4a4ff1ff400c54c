/*
 * Checks the static helpers of AdWordsHttpClient: URL encoding and decoding, reading a value out
 * of JSON text, and turning a CSV report into columns. The CSV tests go through Get. Get starts an
 * HttpListener on a free loopback port and answers exactly one request from a background thread,
 * using a chosen body and status. It then joins that thread after ParseCsvResponse returns.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Threading;
using Xunit;

namespace brabeBex.Tests
{
    public class AdWordsHttpClientTests
    {
        [Fact]
        public void UrlEncodeEscapesAllButTheKeptCharacters()
        {
            // Space, & and é (as its UTF-8 bytes C3 A9) are escaped, while the characters , ! * (
            // ) ' and $ pass through unchanged. Null encodes to an empty string, not null.
            Assert.Equal("a%20b,c!%C3%A9*(')$%26", AdWordsHttpClient.UrlEncode("a b,c!é*(')$&"));
            Assert.Equal("", AdWordsHttpClient.UrlEncode(null));
        }

        [Fact]
        public void UrlDecodeReadsEscapesAndPlusAndKeepsABadEscape()
        {
            // %41 gives A, %C3%A9 decodes as UTF-8 to é, the %u form %u20AC gives €, and + becomes
            // a space.
            Assert.Equal("A é € x y", AdWordsHttpClient.DecodeString("%41 %C3%A9 %u20AC x+y"));
            // Bad escapes stay as written: %zz is kept, the first % of %%41 is kept before %41
            // becomes A, and a trailing % is kept.
            Assert.Equal("%zz %A 100%", AdWordsHttpClient.DecodeString("%zz %%41 100%"));
            Assert.Null(AdWordsHttpClient.DecodeString(null));
        }

        [Fact]
        public void FindJsonValueReadsATopLevelMemberOfAJsonObjectOnly()
        {
            string json = "{\"access_token\":\"abc\",\"expires_in\":3600,\"scope\":null}";
            Assert.Equal("abc", AdWordsHttpClient.FindJsonValue("access_token", json));
            // A numeric member comes back as its text, without quotes.
            Assert.Equal("3600", AdWordsHttpClient.FindJsonValue("expires_in", json));
            Assert.Null(AdWordsHttpClient.FindJsonValue("refresh_token", json));
            // Text that is not a JSON object gives null, even when it contains the key, as in an
            // error message or an array holding the key as a string.
            Assert.Null(AdWordsHttpClient.FindJsonValue("access_token", "Error: (400) Bad Request"));
            Assert.Null(AdWordsHttpClient.FindJsonValue("access_token", "[\"access_token\"]"));
        }

        [Fact]
        public void ExtractMatchReturnsTheValueOfTheKey()
        {
            Assert.Equal("42", AdWordsHttpClient.ExtractMatch("id", "{\"id\":\"42\",\"x\":1}"));
            Assert.Equal("1", AdWordsHttpClient.ExtractMatch("x", "{\"id\":\"42\",\"x\":1}"));
            // Unlike FindJsonValue, a missing key gives an empty string rather than null.
            Assert.Equal("", AdWordsHttpClient.ExtractMatch("y", "{\"id\":\"42\",\"x\":1}"));
        }

        [Fact]
        public void ParseCsvResponseReturnsColumnsAndPadsALateColumn()
        {
            // The quoted "g,1" stays one cell. The third column first appears on row two, so its
            // row-one cell is padded with null. The lone quote in the last row is kept as a
            // one-character cell.
            List<List<string>> columns = Get("a,b\nc,d,e\nf,\"g,1\",h\ni,j,\"\n", 200);
            Assert.Equal(new[] { "a", "c", "f", "i" }, columns[0]);
            Assert.Equal(new[] { "b", "d", "g,1", "j" }, columns[1]);
            Assert.Equal(new[] { null, "e", "h", "\"" }, columns[2]);
        }

        [Fact]
        public void ParseCsvResponseTurnsAnErrorStatusIntoOneErrorCell()
        {
            List<List<string>> columns = Get("a,b\n", 404);
            // A 404 answer gives one column with one cell, Error: plus the status description, and
            // the body is not parsed.
            Assert.Equal("Error: Not Found", Assert.Single(Assert.Single(columns)));
        }

        /// <summary>
        /// Serves one answer on a loopback port and reads it through ParseCsvResponse.
        /// </summary>
        private static List<List<string>> Get(string body, int status)
        {
            string address = "http://127.0.0.1:" + Loopback.FreePort() + "/";
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add(address);
                listener.Start();
                // GetContext blocks until ParseCsvResponse connects, so the server must run on its
                // own thread while the request is made from this one.
                Thread server = new Thread(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    context.Response.StatusCode = status;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                });
                server.Start();
                List<List<string>> columns = AdWordsHttpClient.ParseCsvResponse(address + "report.csv", new NameValueCollection());
                // Joining ensures the response is closed before the using block disposes the
                // listener.
                server.Join();
                return columns;
            }
        }
    }
}
