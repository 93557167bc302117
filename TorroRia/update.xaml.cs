/*
 * This window runs one of two update paths, chosen by updateType when the update button is
 * clicked. For "1" it downloads a zipped config package from updateUrl into the temp folder and
 * unzips it there. It then backs up and replaces the install's config folder, and hands over to a
 * fresh HeadLicense window, or shows an error panel on failure. For any other value it stops
 * running updater processes, copies the installer from the update folder to the temp folder,
 * starts it with quoted arguments and exits the application. The public fields are read only when
 * the button is clicked, so whoever opens the window must set them before then.
 */
using TorroRia.BLL;
using TorroRia.Custom;
using TorroRia.Utils;
using TorroRia.Common;
using TorroRia.Common.Log;
using TorroRia.Common.Util;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Threading;


namespace TorroRia
{
	/// <summary>
	/// update.xaml 的交互逻辑
	/// </summary>
	public partial class Update : Window
	{

		/// <summary>
		/// Passed as the last installer argument and used to derive the product name when looking
		/// up running updater processes.
		/// </summary>
		public string main_flag = "";

		/// <summary>
		/// Only the exact string "1" selects the config-only path; every other value, including the
		/// default "0", selects the installer path.
		/// </summary>
		public string updateType = "0";
		/// <summary>
		/// Used unchanged as the installer file name, both under the update folder and for the temp
		/// copy.
		/// </summary>
		public string updateProgramName = "{0}Installer_setup.exe";
		/// <summary>
		/// Base location for the config download and also forwarded to the installer as its second
		/// argument.
		/// </summary>
		public string updateUrl = "";

		/// <summary>
		/// Names both the downloaded package (with COMPONENT_EXPAND_NAME appended) and the folder
		/// expected inside the temp folder after unzipping.
		/// </summary>
		public string mainConfigName = "torroria_config";
		/// <summary>
		/// Combined with COMPONENT_EXPAND_NAME to form the download file name forwarded to the
		/// installer.
		/// </summary>
		public string mainProgramName = "";

		public Update()
		{
			InitializeComponent();
		}

		private void update_Click(object sender, System.Windows.RoutedEventArgs e)
		{
            StartMain(updateType);
		}

        private void StartMain(string updateType)
		{
            string downloadFileName = "";
			// The install folder is used as the config destination on the "1" path and as the root
			// of the update folder on the other path.
			string curPath = AppDomain.CurrentDomain.BaseDirectory;
			if (Logger.IsLogDebugAble)
			{
				Logger.LogDebug(typeof(Update), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "updateType:" + updateType + ",updateUrl:" + updateUrl));
			}

			if ("1".Equals(updateType))
			{
				// Shows the progress panel and hides the prompt and button so the update cannot be
				// started twice while the config download runs.
				this.sp_update.Visibility = System.Windows.Visibility.Visible;
				this.tb_update_tip.Visibility = System.Windows.Visibility.Hidden;
				this.btn_update.Visibility = System.Windows.Visibility.Hidden;

                // downloadFileName is still empty here; upgradeConfig builds its own file name.
                upgradeConfig(downloadFileName, curPath);
			}
			else
			{
				downloadFileName = mainProgramName + Globals.COMPONENT_EXPAND_NAME;
				try
				{
					// Backslashes become forward slashes, so both the installer argument and the
					// paths built in PrePareUpdate use this form.
					curPath = curPath.Replace("\\", "/");

					CheckUpdateProgram();
					int curMainProcessId = Process.GetCurrentProcess().Id;
					// Each value is wrapped in double quotes and separated by a space, in the
					// order type, url, file, path, process id, flag. For example, type 0, url U,
					// file F, path P, id 1234 and an empty flag give "0" "U" "F" "P" "1234" "". An
					// empty value still takes its position.
					string startStr = "\"" + updateType + "\" \"" + updateUrl + "\" \"" + downloadFileName + "\" \"" + curPath + "\" \"" + curMainProcessId + "\" \"" + main_flag + "\"";
					string updateProgramPath = PrePareUpdate(curPath);
					if (Logger.IsLogDebugAble)
					{
						Logger.LogDebug(typeof(Update), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetExecutingMethodLog(MethodBase.GetCurrentMethod().Name, "updateProgramPath:" + updateProgramPath + ",startStr:" + startStr));
					}
					// Null means the installer was missing from the update folder, or that copying
					// or deleting the temp copy failed.
					if (updateProgramPath != null)
					{
						try
						{ Thread.Sleep(1000);
						}
						catch
						{

						}
						// On success ExecMain ends the process, so nothing after this call runs.
						ExecMain(updateProgramPath, startStr);
					}
					else
					{
						CustomMessageBoxResult messageBoxResult = CustomMessageBox.Show(BaseUtil.getResource("message_box_btn_label_title"), BaseUtil.getResource("message_box_alert_update"), "", BaseUtil.getResource("message_box_alert_update1_url"), BaseUtil.getResource("message_box_alert_update1"), CustomMessageBoxButton.OK, CustomMessageBoxIcon.Error);
						// The box only offers OK, and both accepted results end the application
						// with exit code 0.
						if (messageBoxResult == CustomMessageBoxResult.No || messageBoxResult == CustomMessageBoxResult.OK)
						{
							System.Environment.Exit(0);
						}
					}
				}
				catch (Exception ex)
				{
					Logger.LogError(typeof(Update), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
					Logger.PrintStackTrace(ex);
					// Rethrown after logging, so the caller of the click handler sees the failure.
					throw;
				}
				
			}
		}

		/// <summary>
		/// 准备升级 将安装文件复制到临时目录
		/// </summary>
		/// <returns></returns>
		private string PrePareUpdate(string curPath)
		{
			string updatePath = Path.Combine(curPath, "update", updateProgramName);
			string desPath = Path.Combine(CommonUtil.GetTempPath(), updateProgramName);
			try
			{
				// Any earlier temp copy is removed first; CopyFile repeats the delete and also
				// overwrites.
				if (File.Exists(desPath))
				{
					File.Delete(desPath);
				}
				if (File.Exists(updatePath))
				{
					if (CopyFile(updatePath, desPath))
					{
						return desPath;
					}
					else
					{
						return null;
					}
				}
				else
				{
					Logger.LogDebug(typeof(Update), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetExecutingMethodLog(MethodBase.GetCurrentMethod().Name, "Path:" + updatePath + " is not exist."));
					return null;
				}
				
			}
			catch (Exception ex)
			{
				Logger.PrintStackTrace(ex);
				Logger.LogError(typeof(Update), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
				// Any exception is treated like a missing installer and yields null.
				return null;
			}
		}
		#region click event
		/// <summary>
		/// Kills every process whose name comes from Globals.Update_Program_Name formatted with the
		/// product name derived from main_flag. Any exception is logged and swallowed, so the
		/// update continues even if a process cannot be killed.
		/// </summary>
		private void CheckUpdateProgram()
		{
			if (Logger.IsLogDebugAble)
			{
				Logger.LogDebug(typeof(Update), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name));
			}
			try
			{
				Process[] p = Process.GetProcessesByName(string.Format(Globals.Update_Program_Name, BaseUtil.GetMainProductName(main_flag)));

				Logger.LogDebug(typeof(Update), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetExecutingMethodLog(MethodBase.GetCurrentMethod().Name, "p.Length:" + p.Length));
				if (p != null && p.Length > 0)
				{
					for (int i = 0; i < p.Length; i++)
					{
						p[i].Kill();
					}
				}
			}
			catch (Exception ex)
			{
				Logger.PrintStackTrace(ex);
				Logger.LogError(typeof(Update), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
			}
		}
		/// <summary>
		/// Starts the installer with the given argument string and then exits with code 0. If
		/// starting fails, it logs the error, kills the process when InstallUtil reports it
		/// running, and returns normally to the caller.
		/// </summary>
		public static void ExecMain(string installpath, string paras)
		{
			Process updateProcess = new Process();
			try
			{
				updateProcess.StartInfo.FileName = installpath;

				updateProcess.StartInfo.Arguments = paras;

				updateProcess.Start();

				System.Environment.Exit(0);
			}
			catch (Exception ex)
			{
				Logger.PrintStackTrace(ex);
				Logger.LogError(typeof(Update), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
				if (InstallUtil.IsRunning(updateProcess))
				{
					updateProcess.Kill();
				}
			}
		}
		/// <summary>
		/// Runs download, unzip and config replacement in order. Success calls Restart; a failure
		/// at any step logs which step failed and calls updateError. The end log is written on both
		/// outcomes.
		/// </summary>
		private void upgradeConfig(string downloadFileName, string curPath)
		{
			if (Logger.IsLogDebugAble)
			{
				Logger.LogDebug(typeof(Update), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "curPath:" + curPath + ",downloadFileName:" + downloadFileName));
			}

			// The incoming downloadFileName is replaced here, so its value only appears in the
			// begin log.
			downloadFileName = mainConfigName + Globals.COMPONENT_EXPAND_NAME;
			string url = Path.Combine(this.updateUrl, downloadFileName);
			string targetPath = CommonUtil.GetTempPath();
			// The package is unzipped into the same temp folder it was downloaded to, which is why
			// the config folder is looked up directly under targetPath.
			string filePath = Path.Combine(targetPath, downloadFileName);
			if (HttpFileHelper.Download(url, filePath))
			{

				string msg = "";
				// msg receives the unzip message but is not used beyond this call.
				if (Zip.ZipToFile(filePath, targetPath, false, out msg))
				{
					string sourceConfigPath = Path.Combine(targetPath, mainConfigName);
					if (CopyConfigPath(sourceConfigPath, curPath))
					{
                        Restart();
					}
					else
					{
						Logger.LogDebug(typeof(Update), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetExecutingMethodLog(MethodBase.GetCurrentMethod().Name, "copy config file is fail."));
						updateError();
					}
				}
				else
				{
					Logger.LogDebug(typeof(Update), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetExecutingMethodLog(MethodBase.GetCurrentMethod().Name, "unzip config file is fail."));
					updateError();
				}
			}
			else
			{
				Logger.LogDebug(typeof(Update), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetExecutingMethodLog(MethodBase.GetCurrentMethod().Name, "download config file is fail."));
				updateError();
			}
			if (Logger.IsLogDebugAble)
			{
				Logger.LogDebug(typeof(Update), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name));
			}
		}
		/// <summary>
		/// Swaps the progress panel for the error text and a cancel button; cancel leads to
		/// Restart, as a successful update does.
		/// </summary>
		private void updateError()
		{
			this.sp_update.Visibility = System.Windows.Visibility.Hidden;
			this.tb_update_error.Visibility = System.Windows.Visibility.Visible;
			this.btn_cancel.Visibility = System.Windows.Visibility.Visible;
		}
		/// <summary>
		/// The window is hidden rather than closed. isReloadConfig is set before Show so the new
		/// HeadLicense window starts with that flag.
		/// </summary>
		private void Restart()
		{
			this.Hide();
            HeadLicense headLicense = new HeadLicense();
            headLicense.isReloadConfig = true;
            headLicense.Show();
        }
        /// <summary>
        /// Backs up any existing curPath/config, deletes it recursively and copies the unzipped
        /// folder in its place. Backup errors are swallowed inside BackupConfigPath, so deletion
        /// proceeds anyway. Any other exception returns false.
        /// </summary>
        private bool CopyConfigPath(string sourceConfigPath, string curPath)
		{
			string desConfigPath = Path.Combine(curPath, "config");
			if (Logger.IsLogDebugAble)
			{
				Logger.LogDebug(typeof(Update), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "sourceConfigPath:" + sourceConfigPath + ",desConfigPath" + desConfigPath));
			}
			try
			{
				//if has config
				if (Directory.Exists(desConfigPath))
				{
					BackupConfigPath(curPath, desConfigPath);
					Directory.Delete(desConfigPath,true);
				}
				BaseUtil.CopyDirectory(sourceConfigPath, desConfigPath);
				return true;
			}
			catch (Exception ex)
			{
				Logger.PrintStackTrace(ex);
				Logger.LogError(typeof(Update), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
				return false;
			}
		}
		/// <summary>
		/// Backs up an existing destination file to
		/// installPath/config/torroria&lt;yyyyMMdd&gt;.config, then overwrites the destination. An
		/// exception returns false.
		/// </summary>
		private bool CopyConfigFile(string sourceConfigFile, string desConfigFile, string installPath)
		{
			if (Logger.IsLogDebugAble)
			{
				Logger.LogDebug(typeof(Update), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "sourceConfigFile:" + sourceConfigFile + ",desConfigFile" + desConfigFile));
			}
			try
			{
				//if has config
				if (File.Exists(desConfigFile))
				{
					BackupConfigFile(installPath, desConfigFile);
				}
				File.Copy(sourceConfigFile, desConfigFile, true);
				return true;
			}
			catch (Exception ex)
			{
				Logger.PrintStackTrace(ex);
				Logger.LogError(typeof(Update), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
				return false;
			}
		}
		/// <summary>
		/// Deletes any existing destination, then copies with overwrite. It returns true only if no
		/// exception occurred.
		/// </summary>
		private bool CopyFile(string sourceFile, string desFile)
		{
			if (Logger.IsLogDebugAble)
			{
				Logger.LogDebug(typeof(Update), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "sourceFile:" + sourceFile + ",desFile" + desFile));
			}
			try
			{
				if (File.Exists(desFile))
				{
					File.Delete(desFile);
				}
				File.Copy(sourceFile, desFile, true);
				return true;
			}
			catch (Exception ex)
			{
				Logger.PrintStackTrace(ex);
				Logger.LogError(typeof(Update), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
				return false;
			}
		}
		private void BackupConfigPath(string installPath, string desConfigPath)
		{
			try
			{
				string t = DateTime.Now.ToString("yyyyMMdd");
				// The backup folder sits beside config and is named config plus an eight-digit
				// yyyyMMdd stamp, so every run on the same day targets the same folder.
				string backConfigPath = Path.Combine(installPath, "config" + t);
				//copy
				BaseUtil.CopyDirectory(desConfigPath, backConfigPath);
			}
			catch (Exception ex)
			{
				Logger.PrintStackTrace(ex);
				Logger.LogError(typeof(Update), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
			}
		}
		private void BackupConfigFile(string installPath, string desConfigFile)
		{
			try
			{
				string t = DateTime.Now.ToString("yyyyMMdd");
				// The file name uses the same daily stamp, so same-day backups replace each other
				// because the copy overwrites.
				string filename = "torroria" + t + ".config";
				string backConfigPath = Path.Combine(installPath, "config",filename);
				//copy
				File.Copy(desConfigFile, backConfigPath, true);
			}
			catch (Exception ex)
			{
				Logger.PrintStackTrace(ex);
				Logger.LogError(typeof(Update), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
			}
		}

		/// <summary>
		/// Cancel, shown only after an update error, continues to HeadLicense in the same way as a
		/// successful config update.
		/// </summary>
		private void cancel_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			this.Restart();
		}
		#endregion

		private void Hyperlink_Click(object sender, System.Windows.RoutedEventArgs e)
		{
            try
            {
                // Opens the log folder under the install directory through the shell; failures are
                // only logged.
                Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log"));
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(Update), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                
            }


        }

	}
}
