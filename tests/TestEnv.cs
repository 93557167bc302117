/*
 * Gives the tests a fresh scratch directory per call and one local HTTP server that serves the
 * update stub folder on loopback port 8765. The assembly attribute turns off parallel test runs.
 * StartServer does nothing after its first call, so every test class can call it from its
 * constructor.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace TorroRia.Tests
{
    /// <summary>
    /// The code joins paths such as BaseDirectory + @"config\torroria.config"; tests/run sets
    /// MONO_IOMAP=all so that Mono maps the backslashes. The local package server
    /// (stubs/update-server) is started the way the README starts it.
    /// </summary>
    public static class TestEnv
    {
        public static readonly string Base = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Goes four levels up from the output directory, so for example tests/bin/Debug/net48/
        /// resolves to the repository root, then into stubs/update-server.
        /// </summary>
        public static readonly string ServerRoot = Path.GetFullPath(Path.Combine(Base, "..", "..", "..", "..", "stubs", "update-server"));
        private static Process server;

        public static void Init() { }

        public static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "torroria-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static void StartServer()
        {
            // The lock and the null check start at most one server per test process, and later
            // calls return at once.
            lock (typeof(TestEnv))
            {
                if (server != null) return;
                server = Process.Start(new ProcessStartInfo("python3", "-m http.server 8765 --bind 127.0.0.1") { WorkingDirectory = ServerRoot, UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
                AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { server.Kill(); } catch { } };
                for (int i = 0; i < 50; i++)
                {
                    // Returns on the first accepted connection; each refused attempt sleeps 100
                    // ms, so the wait ends after 50 tries, about five seconds.
                    try { using (new TcpClient("127.0.0.1", 8765)) return; } catch (SocketException) { Thread.Sleep(100); }
                }
            }
        }
    }
}
