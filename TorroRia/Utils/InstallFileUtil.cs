/*
 * Tracks a running installer process and reports its progress through a small per-component text
 * file, named componentName plus "Progress.ini", under CommonUtil.GetProgressFilePath().
 * StartMokInstallerPro runs MokInstallProgress on a background task. That loop initialises the
 * file, raises a shared static progress value once a second while the process runs, and writes a
 * final state when the process exits or an error occurs. All writes go through
 * WriteProgressAndStatus, which puts a progress line and a status line at the start of the file.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using TorroRia.Common.Log;
using TorroRia.Common.Util;
using System.Diagnostics;
using TorroRia.Common;

namespace TorroRia.Utils {
    public class InstallFileUtil {

        /// <summary>
        /// Progress is shared by all calls; each run starts it again at 10.
        /// </summary>
        private static int progress = 0;

        /// <summary>
        /// InitProgressFile writes this as the starting status; after that the loop passes its own
        /// values instead: 1 while running, 0 when finished, -1 on error.
        /// </summary>
        private static int status = 0;


        #region get delegate


        /// <summary>
        /// Get delegate of MokInstallProgress
        /// </summary>
        /// <returns>The delegate of MokInstallProgress</returns>
        public static Delegate_MokInstallProgress getDelegate_MokInstallProgress() {
            // Creates the delegate on the first call and returns the same instance afterwards.
            if (del_MokInstallProgress == null)
                del_MokInstallProgress = new Delegate_MokInstallProgress(MokInstallProgress);
            return del_MokInstallProgress;
        }
        #endregion


        #region progress
        public delegate void Delegate_MokInstallProgress(Process p, string componentName);

        public static Delegate_MokInstallProgress del_MokInstallProgress = null;

        /// <summary>
        /// Writes a fixed sequence to typescript31Progress.ini, two seconds apart: 10 from
        /// initialisation, then 40, 70 and 100, each with status 1. It counts with a local variable
        /// rather than the shared one.
        /// </summary>
        public static void Test() {
            string progressFile = InitProgressFile("typescript31");
            int myProgress;
            myProgress = 10;
            for (int i = 0; i < 3; i++) {
                Thread.Sleep(2000);
                myProgress += 30;
                WriteProgressAndStatus(myProgress, 1, progressFile);
            }

        }

        /// <summary>
        /// Update the installation progress bars of mok-key.
        /// </summary>
        /// <param name="p">Process type value,the value recorded the details of process execution.</param>
        /// <param name="componentName">The component name.</param>
        public async static void StartMokInstallerPro(Process p, string componentName) {
            try {
                await Task.Run(() => {
                    MokInstallProgress(p, componentName);
                });

            }
            catch (Exception ex) {
                Logger.PrintStackTrace(ex);
            }
        }




        /// <summary>
        /// Update the installation progress bars of mok-key.
        /// </summary>
        /// <param name="p">Process type value,the value recorded the details of process execution.</param>
        /// <param name="componentName">The component name.</param>
        private static void MokInstallProgress(Process p, string componentName) {

            if (Logger.IsLogDebugDetailAble) {
                Logger.LogInfo(typeof(InstallFileUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "componentName: " + componentName));
            }

            string progressFile = "";

            try {
                //Initialize the progress bar.
                progressFile = InitProgressFile(componentName);

                // Progress goes 10, 30, 50, 70, 90, then stays at 90 and is rewritten every second
                // until the process exits.
                while (!p.HasExited) {
                    Thread.Sleep(1000);
                    progress += 20;

                    if (progress >= 90) {
                        progress = 90;
                        WriteProgressAndStatus(progress, 1, progressFile);
                        continue;
                    }
                    WriteProgressAndStatus(progress, 1, progressFile);
                }

                // A normal exit writes 100 with status 0; an exception instead writes the last
                // progress value with status -1.
                progress = 100;
                WriteProgressAndStatus(progress, 0, progressFile);
            }
            catch (Exception ex) {
                Logger.PrintStackTrace(ex);
                WriteProgressAndStatus(progress, -1, progressFile);
            }

            if (Logger.IsLogDebugDetailAble) {
                Logger.LogInfo(typeof(DownloadAndInstallTwo), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name));
            }
        }



        private static string InitProgressFile(string componentName) {
            string progressFile = CommonUtil.Combine(CommonUtil.GetProgressFilePath(), componentName + "Progress.ini");
            // Starting sets the shared progress to 10 and writes the current shared status.
            progress = 10;
            WriteProgressAndStatus(progress, status, progressFile);
            return progressFile;
        }




        /// <summary>
        /// The parameters hide the static fields of the same names. FileShare.ReadWrite lets a
        /// reader keep the file open while it is rewritten. OpenOrCreate does not truncate, so the
        /// two lines overwrite the file from its start and any longer earlier content beyond them
        /// stays. Write errors are only logged, never thrown.
        /// </summary>
        private static void WriteProgressAndStatus(int progress, int status, string filePath) {
            string Progress = "progress=" + progress;
            string Status = "status=" + status;

            FileStream gkk = null;
            StreamWriter sw = null;
            try {
                gkk = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                sw = new StreamWriter(gkk);
                sw.Flush();
                sw.WriteLine(Progress);
                sw.WriteLine(Status);
            }
            catch (Exception ex) {
                Logger.PrintStackTrace(ex);
            }
            finally {
                if (sw != null) {
                    sw.Close(); sw.Dispose();
                }
                if (gkk != null) {
                    gkk.Close(); gkk.Dispose();
                }
            }
        }
        #endregion

    }
}
