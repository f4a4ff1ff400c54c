// Stand-in for the account service, which can't be had here: a plain HttpListener on 127.0.0.1
// that answers a GET for a profile (the last segment of the path) with that profile's accounts as
// CSV, header line first, and 404 for a profile it doesn't know. Its data is a CSV of profile and
// account pairs. Start: mono AccountsService.exe [port] [accounts.csv]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace AccountsService
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8731;
            string file = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "accounts.csv");
            Start(port, file);
            Console.WriteLine("account service stand-in on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>
        /// Reads the pairs, skipping the header line, and serves them on a background thread until
        /// the listener is stopped.
        /// </summary>
        public static HttpListener Start(int port, string file)
        {
            Dictionary<string, List<string>> accounts = new Dictionary<string, List<string>>();
            string[] lines = File.ReadAllLines(file);
            for (int i = 1; i < lines.Length; i++)
            {
                string[] pair = lines[i].Split(',');
                if (pair.Length < 2)
                {
                    continue;
                }
                if (!accounts.ContainsKey(pair[0]))
                {
                    accounts[pair[0]] = new List<string>();
                }
                accounts[pair[0]].Add(pair[1]);
            }
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Thread thread = new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (HttpListenerException)
                    {
                        return;
                    }
                    catch (ObjectDisposedException)
                    {
                        return;
                    }
                    Answer(context, accounts);
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return listener;
        }

        private static void Answer(HttpListenerContext context, Dictionary<string, List<string>> accounts)
        {
            string[] segments = context.Request.Url.AbsolutePath.Split('/');
            string profile = Uri.UnescapeDataString(segments[segments.Length - 1]);
            List<string> found;
            if (context.Request.HttpMethod != "GET" || !accounts.TryGetValue(profile, out found))
            {
                context.Response.StatusCode = 404;
                context.Response.Close();
                return;
            }
            StringBuilder csv = new StringBuilder("account\n");
            foreach (string account in found)
            {
                csv.Append(account).Append('\n');
            }
            byte[] body = Encoding.UTF8.GetBytes(csv.ToString());
            context.Response.ContentType = "text/csv";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
