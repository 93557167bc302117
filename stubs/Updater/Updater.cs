// Stand-in for the installer's updater, PribemexInstaller_setup.exe, a separate program of the
// product whose source is not here. update.xaml.cs copies it from update\ to the temp folder and
// starts it with "0" "<update-url>" "<zip name>" "<program folder>" "<process id>" "<main_flag>":
// it waits for that process to exit, downloads <update-url><zip name>, unpacks it over the program
// folder, writes update\updateResult.ini (result=1 after an update, result=0 after a failed one, so
// that the next start does not check again) and starts the program, <zip name> less ".zip", again.
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Threading;

namespace TorroRia.Updater
{
    public static class Updater
    {
        public static int Main(string[] args)
        {
            if (args.Length < 5)
            {
                Console.Error.WriteLine("usage: PribemexInstaller_setup <type> <update-url> <zip name> <program folder> <process id> [main_flag]");
                return 2;
            }
            string url = args[1], zipName = args[2], folder = args[3];
            // Polled rather than waited for: Mono cannot wait for a process that it did not start.
            try
            {
                while (true)
                {
                    using (Process installer = Process.GetProcessById(int.Parse(args[4])))
                    {
                        if (installer.HasExited) break;
                    }
                    Thread.Sleep(200);
                }
            }
            catch (ArgumentException)
            {
                // The installer has exited.
            }

            bool updated = false;
            try
            {
                string zip = Path.Combine(Path.GetTempPath(), zipName);
                using (WebClient client = new WebClient())
                {
                    client.DownloadFile(url.TrimEnd('/') + "/" + zipName, zip);
                }
                using (ZipArchive archive = ZipFile.OpenRead(zip))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        string target = Path.Combine(folder, entry.FullName);
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        if (entry.Name.Length > 0)
                        {
                            entry.ExtractToFile(target, true);
                        }
                    }
                }
                File.Delete(zip);
                updated = true;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Update failed: " + e.Message);
            }

            Directory.CreateDirectory(Path.Combine(folder, "update"));
            File.WriteAllText(Path.Combine(folder, "update", "updateResult.ini"), "result=" + (updated ? "1" : "0") + Environment.NewLine);
            try
            {
                Process.Start(Path.Combine(folder, Path.GetFileNameWithoutExtension(zipName)), args.Length > 5 ? args[5] : "");
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("The program could not be started again: " + e.Message);
            }
            return updated ? 0 : 1;
        }
    }
}
