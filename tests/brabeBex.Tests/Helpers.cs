using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Resources;
using Xunit;

// The tests share the settings file, the plug-in's static settings and the windows.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace brabeBex.Tests
{
    /// <summary>
    /// The settings file that a brabeBex instance reads: the file named by the same call the
    /// constructor makes, in the application's base directory.
    /// </summary>
    internal sealed class SettingsFile : IDisposable
    {
        internal static readonly string Path = AppDomain.CurrentDomain.BaseDirectory + ResourceStrings.GetString(0x0C0A);

        internal SettingsFile(params string[] lines)
        {
            File.WriteAllLines(Path, lines);
        }

        internal string[] Lines
        {
            get { return File.ReadAllLines(Path); }
        }

        public void Dispose()
        {
            File.Delete(Path);
        }
    }

    internal static class Dialogs
    {
        /// <summary>
        /// Runs show, which opens a modal window, and acts on that window once it is shown, from a
        /// timer on the window's own message loop. What act throws is thrown after the window
        /// closes.
        /// </summary>
        internal static T WhileOpen<T>(Func<T> show, Action<Form> act)
        {
            Exception failure = null;
            using (Timer timer = new Timer())
            {
                timer.Interval = 50;
                timer.Tick += (sender, e) =>
                {
                    Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                    if (form == null)
                    {
                        return;
                    }
                    timer.Stop();
                    try
                    {
                        act(form);
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                        form.Close();
                    }
                };
                timer.Start();
                T result = show();
                if (failure != null)
                {
                    throw new InvalidOperationException("acting on the window failed", failure);
                }
                return result;
            }
        }

        internal static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }
    }

    internal static class Loopback
    {
        internal static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
