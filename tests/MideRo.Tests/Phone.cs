using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

// One phone at a time: the device waits for the app by the clock, which a busy machine stretches.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace MideRo.Tests
{
    /// <summary>Drives the app as `bash stubs/start` does: the server stand-in on a free loopback port,
    /// the device stand-in with http_proxy at it and a fresh HOME, the commands on its input.</summary>
    static class Phone
    {
        /// <summary>The screen printed after each step: [0] after the start, then one per command.</summary>
        public static string[] Run(params string[] commands)
        {
            return Run(new List<string>(), commands);
        }

        /// <summary>The same, with the server's lines added to <paramref name="serverLog"/>.</summary>
        public static string[] Run(List<string> serverLog, params string[] commands)
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var server = Mono(Path.Combine(dir, "Server.exe"), port.ToString());
            server.OutputDataReceived += (s, e) => { if (e.Data != null) lock (serverLog) serverLog.Add(e.Data); };
            server.Start();
            server.BeginOutputReadLine();
            try
            {
                for (int i = 0; i < 100 && !Listening(port); i++) Thread.Sleep(100);
                var device = Mono(Path.Combine(dir, "Device.exe"), "");
                var home = Path.Combine(Path.GetTempPath(), "midero-phone-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(home);
                device.StartInfo.EnvironmentVariables["HOME"] = home;
                device.StartInfo.EnvironmentVariables["http_proxy"] = "http://127.0.0.1:" + port;
                device.StartInfo.RedirectStandardInput = true;
                device.Start();
                device.BeginErrorReadLine();
                foreach (var command in commands) device.StandardInput.WriteLine(command);
                device.StandardInput.WriteLine("quit");
                var output = device.StandardOutput.ReadToEnd();
                device.WaitForExit();
                Directory.Delete(home, true);
                return output.Split(new[] { "\n> " }, StringSplitOptions.None).Select(s => s.TrimEnd()).ToArray();
            }
            finally
            {
                server.Kill();
                server.WaitForExit();
            }
        }

        static Process Mono(string exe, string args)
        {
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + args)
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true
            };
            var process = new Process { StartInfo = info };
            process.ErrorDataReceived += (s, e) => { };
            return process;
        }

        static bool Listening(int port)
        {
            try { using (new TcpClient("127.0.0.1", port)) return true; }
            catch (SocketException) { return false; }
        }
    }
}
