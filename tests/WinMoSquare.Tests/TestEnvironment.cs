/*
 * Init runs once per process, guarded by _done. The flag is set last, so a failure part way
 * through leaves it unset. SignIn calls Init first and then only sets the credentials in
 * AppSettings.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Belbetix.Core;
using Belbetix.WinMoSquare;
using Belbetix.WinMoSquare.Entities;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace WinMoSquare.Tests
{
    /// <summary>
    /// Points the settings folder at a temporary one, starts the Foursquare stand-in from stubs/
    /// with http_proxy pointing at it, and registers the real services, as the program does.
    /// </summary>
    public static class TestEnvironment
    {
        static bool _done;
        public static string Folder;

        public static void Init()
        {
            if (_done) return;
            Folder = Path.Combine(Path.GetTempPath(), "winmosquare-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
            // Making the folder the current directory keeps relative files, such as cache.db,
            // inside it.
            Environment.CurrentDirectory = Folder;

            // Binding to port 0 lets the system pick a free port. That port is released again and
            // handed to the server along with this process's id.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var server = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FoursquareServer.exe") + "\" " + port + " " + Process.GetCurrentProcess().Id)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // The server's standard output goes to server.log in the folder. The writer is
            // synchronized because the output event can be raised on another thread.
            var log = TextWriter.Synchronized(File.CreateText(Path.Combine(Folder, "server.log")));
            server.OutputDataReceived += (s, e) => { log.WriteLine(e.Data); log.Flush(); };
            server.BeginOutputReadLine();
            // Polls until the server accepts a connection, sleeping 100 ms between attempts and
            // rethrowing the error after about ten seconds.
            for (var tries = 0; ; tries++)
            {
                try { using (new TcpClient("127.0.0.1", port)) break; }
                catch (SocketException) { if (tries > 100) throw; Thread.Sleep(100); }
            }
            // The proxy variable is set before Api.Initialize runs.
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
            Api.Initialize();
            _done = true;
        }

        public static void SignIn(string username, string password)
        {
            Init();
            AppSettings.Username = username;
            AppSettings.Password = password;
        }
    }
}
