/*
 * Works out how much disk space the download and install steps need on each drive and shows
 * warnings in the window. It also builds the pipe-delimited component rows, localizes environment
 * check results and lays out the component grid. The space methods set the shared ComponentsOccupy
 * flag, which ValidateInstallPara reads before Btn_Click hides this window and opens the download
 * and install window. Component rows in sub and sub_Individual are strings of nine pipe-separated
 * fields: zip name, component name, name, file size, type, install size, full version, MR version
 * and unpack size.
 */
using TorroRia.BLL.Models;
using TorroRia.BLL.Repository;
using TorroRia.BLL.Services;
using TorroRia.Common;
using TorroRia.Common.Log;
using TorroRia.Common.Util;
using TorroRia.Custom;
using TorroRia.Model.Config;
using TorroRia.Model.Component;
using TorroRia.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using TorroRia.BLL.Services.Util;
using System.IO;
using System.Reflection;
using TorroRia.Services;
using System.Windows.Media;
using TorroRia.Download;
using System.Windows.Interop;
using Microsoft.Win32;
using System.Data;
using System.Text;
using System.Xml;
using System.Windows.Markup;
using System.Windows.Documents;
using TorroRia.BLL;
using TorroRia.Model;
using MessageBox = System.Windows.MessageBox;
using Log = TorroRia.Common.Log;
using static TorroRia.BLL.Services.Util.IISHelper;

namespace TorroRia
{
    public abstract partial class BaseComponentWindow
    {
        #region 方法申明

        /// <summary>
        /// Stores a check result under a key in envInfos, adding to that key's list or starting a
        /// new one-item list. The message text is localized first, so every stored entry already
        /// carries its display text.
        /// </summary>
        private void AddOrCloneErrorInfo(string key,ResultMsg rm_server)
        {
            List<ResultMsg> v_rm = null;
            // When the key is absent, FirstOrDefault returns a default key/value pair whose Value
            // is null, which sends control to the branch that creates the list.
            List<ResultMsg> value = envInfos.Where(x => x.Key.Equals(key)).FirstOrDefault().Value;
            ResetResultMsg(rm_server);
                if (value != null)
                    value.Add(rm_server);
                else
                {
                    v_rm = new List<ResultMsg>();
                    v_rm.Add(rm_server);
                    envInfos.Add(key, v_rm);
                }
        }
        /// <summary>
        /// Replaces Message with the resource text for MessageCode, filled in with MessagePara.
        /// When MessageCode is null, the existing Message is kept as it is.
        /// </summary>
        private void ResetResultMsg(ResultMsg rm)
        {
            if(rm.MessageCode!=null)
            {
                rm.Message = BaseUtil.getResource(rm.MessageCode,rm.MessagePara);
            }
        }
        /// <summary>
        /// 对PowerServerMobile组件的安装环境进行检测
        /// </summary>
        /// <returns></returns>
        protected ResultMsg CheckPowerServer()
        {
            // Stays null when no PowerServerMobile entry is configured, so callers must accept a
            // null result.
            ResultMsg rm_server = null;
            //取得config里PowerServerMobile的配置数据
            ComponentConfig powerservermobile = componentConfigs.Where(x => x.ComponentName.Equals("PowerServerMobile")).FirstOrDefault();

            // The component's InstallParas must hold both WebSiteName and WebSitePort. If either
            // is missing, FirstOrDefault yields null and reading ParaValue throws.
            if (powerservermobile != null)
            {
                //取得界面的站点名信息
                string val_sitename = powerservermobile.InstallParas.Where(x => x.ParaName.Equals("WebSiteName")).FirstOrDefault().ParaValue;
                //取得界面的端口信息
                string val_siteport = powerservermobile.InstallParas.Where(x => x.ParaName.Equals("WebSitePort")).FirstOrDefault().ParaValue;
                // The site name and port typed in the window are tested against IIS through
                // TestIIS, which adds the site's protocol.
                rm_server = TestIIS(val_sitename, val_siteport);
            }
            return rm_server;
        }

        /// <summary>
        /// Looks up the site's protocol in websitelist and hands name, port and protocol to
        /// IISControl.TestIISConnect, returning its result unchanged.
        /// </summary>
        public ResultMsg TestIIS(string siteName, string port)
        {
            //取得站点的协议信息
            WebSite ws = websitelist.Where(x => x.NAME.Equals(siteName)).FirstOrDefault();

            // A site not found in websitelist leaves protocol null, and null is passed on to the
            // connection test.
            string protocol = null;
            if (ws != null)
                protocol = ws.Protocol;

            return IISControl.TestIISConnect(siteName, port, protocol);
        }

        /// <summary>
        /// Has an empty body; the NewDownload, NewInstall and MR variants below do the space work.
        /// </summary>
        protected void OccupySpace(int Occupyty, int otherOccupyty, TextBlock space, TextBlock totalspace, Image warnspace, Image warnspacetotal)
        {
        }

        /// <summary>
        /// 处理新下载逻辑中的，占用空间计算，并对界面进行赋值
        /// </summary>
        /// <param name="Occupyty">下载组件占用的空间</param>
        /// <param name="otherOccupyty">其他安装组件占用的空间</param>
        /// <param name="space">下载组件占的磁盘界面控件</param>
        /// <param name="otherspace">其他安装组件占用的界面控件</param>
        /// <param name="totalspace">需要的磁盘空间界面控件</param>
        /// <param name="warnspace">下载空间不够警告图标</param>
        /// <param name="warnspacetotal">需要的磁盘空间不够警告图标</param>
        /// <param name="warnotherspace">其他安装空间不够警告图标</param>
        /// <param name="Downloadurl">默认下载组件的盘(不包括其他安装包)</param>
        protected void NewDownloadOccupySpace(int Occupyty, int otherOccupyty, TextBlock otherspace, TextBlock space, TextBlock totalspace, Image warnspace, Image warnspacetotal, Image warnotherspace,string Downloadurl)
        {
            // An empty path leaves the text boxes, warning icons and ComponentsOccupy exactly as
            // they were.
            if (string.IsNullOrEmpty(Downloadurl))
                return;

            // The first character of the path is taken as the drive letter, upper-cased, so a path
            // like "d:\pkg" is checked as drive "D".
            String DownloadDrive = Downloadurl.Substring(0, 1).ToUpper();

            //取得盘的空余空间 单位 M  
            long SystemDriveSpace = CommonUtil.GetHardDiskFreeSpace(DownloadDrive);
            // space shows what lands on C and otherspace shows what lands on another drive, so one
            // of the two is always "0 MB". The total always adds the other components' size.
            if (DownloadDrive == "C")
            {
                otherspace.Text = "0 MB";
                space.Text = CommonUtil.HumanReadableFilesize(Occupyty, 2);
                totalspace.Text = CommonUtil.HumanReadableFilesize(Occupyty + otherOccupyty, 2);
                // Free space from GetHardDiskFreeSpace is multiplied by 1024 before comparing with
                // the sizes. For example, 2 free gives 2048, so a combined need of 2048 or more
                // raises the warning; equality counts as not enough.
                if (SystemDriveSpace * 1024 <= (Occupyty + otherOccupyty))
                {
                    // On C only the C-drive icon and the total icon are shown. The other-drive
                    // icon is hidden because nothing lands elsewhere.
                    warnspace.Visibility = Visibility.Visible;
                    warnotherspace.Visibility = Visibility.Collapsed;
                    warnspacetotal.Visibility = Visibility.Visible;
                    // This flag is what ValidateInstallPara checks to block the download.
                    ComponentsOccupy = true;
                }
                else
                {
                    // Every icon is explicitly hidden and the flag is cleared, so a warning left
                    // by an earlier drive choice is removed.
                    warnspace.Visibility = Visibility.Collapsed;
                    warnotherspace.Visibility = Visibility.Collapsed;
                    warnspacetotal.Visibility = Visibility.Collapsed;
                    ComponentsOccupy = false;
                }
            }
            else
            {
                //C盘
                space.Text = "0 MB";
                //其他盘
                otherspace.Text = CommonUtil.HumanReadableFilesize((double)Occupyty, 2);
                // For a non-C drive the download size goes in otherspace, while the total still
                // includes otherOccupyty.
                totalspace.Text = CommonUtil.HumanReadableFilesize(Occupyty + otherOccupyty, 2);
                // The check is the same as on C, but the free space is that of the chosen non-C
                // drive.
                if (SystemDriveSpace*1024 <= (Occupyty + otherOccupyty))
                {
                    // The C-drive icon stays hidden because nothing is placed on C here.
                    warnspace.Visibility = Visibility.Collapsed;
                    warnotherspace.Visibility = Visibility.Visible;
                    warnspacetotal.Visibility = Visibility.Visible;
                    ComponentsOccupy = true;
                }
                else
                {
                    // A drive with enough room clears all three icons and the flag.
                    warnspace.Visibility = Visibility.Collapsed;
                    warnotherspace.Visibility = Visibility.Collapsed;
                    warnspacetotal.Visibility = Visibility.Collapsed;
                    ComponentsOccupy = false;
                }
            }
        }

        /// <summary>
        /// 处理新下载逻辑中的，占用空间计算，并对界面进行赋值
        /// </summary>
        /// <param name="Occupyty">下载组件占用的空间</param>
        /// <param name="otherOccupyty">其他安装组件占用的空间</param>
        /// <param name="installOccupyty">需要安装组件的占用空间</param>
        /// <param name="space">下载组件占的磁盘界面控件</param>
        /// <param name="otherspace">其他安装组件占用的界面控件</param>
        /// <param name="totalspace">需要的磁盘空间界面控件</param>
        /// <param name="warnspace">下载空间不够警告图标</param>
        /// <param name="warnspacetotal">需要的磁盘空间不够警告图标</param>
        /// <param name="warnotherspace">其他安装空间不够警告图标</param>
        /// <param name="Downloadurl">默认下载组件的盘(不包括其他安装包)</param>
        /// <param name="Installurl">默认安装组件的盘</param>
        protected void NewInstallOccupySpace(int Occupyty, int otherOccupyty, int installOccupyty, TextBlock otherspace, TextBlock space, TextBlock totalspace, Image warnspace, Image warnspacetotal, Image warnotherspace, string Downloadurl, string Installurl)
        {
            // All warnings and the flag are reset first, so each branch below only has to switch
            // warnings on. An empty path returns with no warning.
            warnspace.Visibility = Visibility.Collapsed;
            warnotherspace.Visibility = Visibility.Collapsed;
            warnspacetotal.Visibility = Visibility.Collapsed;
            ComponentsOccupy = false;

            // Both paths are needed; if either is empty the method returns after the reset.
            if (string.IsNullOrEmpty(Downloadurl) || string.IsNullOrEmpty(Installurl))
                return;

            // Drive letters are the first characters of the two paths, upper-cased. The four
            // branches below are chosen by whether each one is C.
            String DownloadDrive = Downloadurl.Substring(0, 1).ToUpper();
            String InstallDrive = Installurl.Substring(0, 1).ToUpper();

            //取得盘的空余空间 单位 M     
            long DownloadDriveSpace = CommonUtil.GetHardDiskFreeSpace(DownloadDrive);
            long InstallDriveSpace = CommonUtil.GetHardDiskFreeSpace(InstallDrive);
            // Download and install both on C: the whole download-plus-install amount is checked
            // against C's free space.
            if (DownloadDrive == "C" && InstallDrive == "C")
            {
                otherspace.Text = "0 MB";
                // space, the C-drive figure, holds download plus install size, and otherspace is
                // zero.
                space.Text = CommonUtil.HumanReadableFilesize(Occupyty + installOccupyty, 2);
                totalspace.Text = CommonUtil.HumanReadableFilesize(Occupyty + otherOccupyty + installOccupyty, 2);
                // The sum is compared, not each part, because both land on the same drive. For
                // example, 600 + 500 needs more than 1 free times 1024, so 1 free raises the
                // warning.
                if (DownloadDriveSpace * 1024 <= (Occupyty + installOccupyty))
                {
                    warnspace.Visibility = Visibility.Visible;
                    warnspacetotal.Visibility = Visibility.Visible;
                    ComponentsOccupy = true;
                }
            }
            else if (DownloadDrive != "C" && InstallDrive == "C")  //C盘
            {
                // Download on another drive and install on C: otherspace shows the download size
                // and space shows the install size.
                otherspace.Text = CommonUtil.HumanReadableFilesize(Occupyty, 2);
                space.Text = CommonUtil.HumanReadableFilesize(installOccupyty, 2);
                totalspace.Text = CommonUtil.HumanReadableFilesize(Occupyty + otherOccupyty + installOccupyty, 2);

                //warnspace--will install in C disk;warnotherspace--will surely download in other disk
                if (InstallDriveSpace * 1024 <= Convert.ToInt32(installOccupyty))
                {
                    // warnspace is the C-drive icon, so it reports a shortage for the install
                    // part.
                    warnspace.Visibility = Visibility.Visible;
                    warnspacetotal.Visibility = Visibility.Visible;
                    ComponentsOccupy = true;
                }
                // Each drive is checked only against the part that lands on it, and both checks
                // may fire. Each sets the total icon and the flag.
                if (DownloadDriveSpace * 1024 <= Convert.ToInt32(Occupyty))
                {
                    // warnotherspace reports a shortage on the download drive, which is not C in
                    // this branch.
                    warnotherspace.Visibility = Visibility.Visible;
                    warnspacetotal.Visibility = Visibility.Visible;
                    ComponentsOccupy = true;
                }
            }
            else if(DownloadDrive=="C" && InstallDrive!="C")
            {
                // Download on C and install elsewhere: the sizes swap boxes compared with the
                // previous branch.
                otherspace.Text = CommonUtil.HumanReadableFilesize(installOccupyty, 2);
                space.Text = CommonUtil.HumanReadableFilesize(Occupyty, 2);
                totalspace.Text = CommonUtil.HumanReadableFilesize(Occupyty + otherOccupyty + installOccupyty, 2);

                //warnspace--will download in C disk;warnotherspace--will install in other disk
                if (DownloadDriveSpace * 1024 <= Convert.ToInt32(Occupyty))
                {
                    // The C-drive icon here means the download does not fit on C.
                    warnspace.Visibility = Visibility.Visible;
                    warnspacetotal.Visibility = Visibility.Visible;
                    ComponentsOccupy = true;
                }
                if (InstallDriveSpace * 1024 <= Convert.ToInt32(installOccupyty))
                {
                    // The other-drive icon here means the install does not fit on its non-C drive.
                    warnotherspace.Visibility = Visibility.Visible;
                    warnspacetotal.Visibility = Visibility.Visible;
                    ComponentsOccupy = true;
                }
            }
            else
            {
                //C盘
                space.Text = "0 MB";
                //其他盘
                otherspace.Text = CommonUtil.HumanReadableFilesize(Occupyty + installOccupyty, 2);
                // Neither path is on C, so space is zero and everything shows under otherspace.
                // Only the other-drive and total icons can appear.
                totalspace.Text = CommonUtil.HumanReadableFilesize(Occupyty + otherOccupyty + installOccupyty, 2);

                // When both paths share one non-C drive, download and install compete for that
                // drive's free space and are checked as a sum.
                if (DownloadDrive.Equals(InstallDrive))
                {
                    // InstallDriveSpace equals DownloadDriveSpace here, since both come from the
                    // same letter.
                    if (InstallDriveSpace*1024 <= Convert.ToInt32(Occupyty+installOccupyty))
                    {
                        warnotherspace.Visibility = Visibility.Visible;
                        warnspacetotal.Visibility = Visibility.Visible;
                        ComponentsOccupy = true;
                    }
                }
                else
                {
                    // Two different non-C drives are checked separately, each against its own
                    // part. Either shortage lights the same other-drive icon.
                    if (InstallDriveSpace * 1024 <= Convert.ToInt32(installOccupyty))
                    {
                        warnotherspace.Visibility = Visibility.Visible;
                        warnspacetotal.Visibility = Visibility.Visible;
                        ComponentsOccupy = true;
                    }
                    // A shortage on the download drive uses the same other-drive icon as the
                    // install drive, so the icon does not tell which drive is short.
                    if (DownloadDriveSpace * 1024 <= Convert.ToInt32(Occupyty))
                    {
                        warnotherspace.Visibility = Visibility.Visible;
                        warnspacetotal.Visibility = Visibility.Visible;
                        ComponentsOccupy = true;
                    }
                }
                
            }

        }

        //MR版本占用空间计算及提示初始化
        protected void OccupySpace_MR(int MR_drive, int MR_other, TextBlock space, TextBlock totalspace, Image warnspace, Image warnspacetotal)
        {
            // The MR layout always measures drive C, whatever path is chosen.
            long SystemDriveSpace = CommonUtil.GetHardDiskFreeSpace("C");
            space.Text = "";
            totalspace.Text = "";
            space.Text = CommonUtil.HumanReadableFilesize(MR_drive, 2);
            totalspace.Text = CommonUtil.HumanReadableFilesize(MR_drive + MR_other, 2);
            // MR_drive + MR_other is compared with C's free space times 1024. Equality counts as
            // not enough, as in the other space methods.
            if (SystemDriveSpace * 1024 <=
                (MR_drive + MR_other))
            {
                warnspace.Visibility = Visibility.Visible;
                warnspacetotal.Visibility = Visibility.Visible;
                ComponentsOccupy = true;
            }
            else
            {
                // A drive with enough room clears both icons and the flag, undoing any earlier
                // warning.
                warnspace.Visibility = Visibility.Collapsed;
                warnspacetotal.Visibility = Visibility.Collapsed;
                ComponentsOccupy = false;
            }
        }
        /// <summary>
        /// 安装路径磁盘空间验证
        /// </summary>
        /// <param name="saveurl"></param>
        /// <param name="para"></param>
        /// <returns></returns>
        protected bool ValidateInstallPara(string saveurl, int para)
        {
            // Gives true unless ComponentsOccupy was set by one of the space methods.
            bool flag = true;
            if (ComponentsOccupy)
            {
                // When a space check has failed, a warning box is shown and false is returned, so
                // Btn_Click stops before saving history or opening the download window.
                CustomMessageBoxResult result = CustomMessageBox.Show(BaseUtil.getResource("message_box_btn_label_title"), BaseUtil.getResource("message_box_alert_window_space_Insufficient"), CustomMessageBoxButton.OK, CustomMessageBoxIcon.Warning);
                flag = false;
                return flag;
            }
            else
            {
                // Each row in sub is split on '|'. Field 6 holds the full version and field 7 the
                // MR version.
                if (para == 2)
                {

                    List<string> downNameList = new List<string>();
                    for (int i = 0; i < sub.Count; i++)
                    {
                        string[] sub = this.sub[i].Split('|');
                        string fileSaveName = sub[1];
                        string serverapi = sub[2];
                        string pos_installed = sub[6].Trim();
                        string prev_installed = sub[7].Trim();
                        if (!string.IsNullOrEmpty(prev_installed))
                        {
                            if (pos_installed != prev_installed)
                            {
                                downNameList.Add(serverapi);
                            }
                        }


                    }
                }
            }
            return flag;
        }
        /// <summary>
        /// Order matters: validate space, save the history config, choose the delete list and mode,
        /// then hand them to a new DownloadAndInstallTwo window and hide this one.
        /// </summary>
        protected void Btn_Click(int para, string save_download_url, string save_installer_url)
        {
            // Nothing is saved or opened when the space check fails.
            if (ValidateInstallPara(save_download_url, para) == false)
            {
                return;
            }
            bool page_update = false;
            TorroRiaHistoryConfigFacade historyConfig = TorroRiaHistoryConfigFacade.GetInstance();
            // The chosen paths and mode are saved before the next window opens.
            SaveHisConfig(historyConfig, save_download_url, save_installer_url, para);

            // Mode 3 marks the run as an update and uses the upgrade delete list. Mode 1 uses the
            // download-only delete list. Any other mode keeps the current pack_installed_delete.
            if (para == 3)
            {
                page_update = true;
                pack_installed_delete = pack_upgrade_delete;
            }
            else if (para == 1)
            {
                pack_installed_delete = pack_onlydown_delete;
            }


            isCloseProcess = false;
            // The mode value para is passed into the new window's constructor.
            DownloadAndInstallTwo DownloadandInstallwindow = new DownloadAndInstallTwo(para);

            DownloadandInstallwindow.update_url = update_url;
            DownloadandInstallwindow.p_index = productconfig.Index;
            // pe_index is always passed as an empty string from here.
            DownloadandInstallwindow.pe_index = "";
            DownloadandInstallwindow.page_update = page_update;//true表示下面的更新适合的产品
            DownloadandInstallwindow.pack_installed_delete = pack_installed_delete;
            DownloadandInstallwindow.productName = productconfig.ProductName;
            // This window is hidden rather than closed before the next one is shown.
            this.Hide();
            DownloadandInstallwindow.Show();
        }
        /// <summary>
        /// Sets every ComboBox in the child grids to the item whose text contains the text of
        /// Unifiedcbi. It falls back to the first item when nothing matches.
        /// </summary>
        protected void GetMRselect(Grid data, ComboBoxItem Unifiedcbi)
        {

            // Every direct child of data must be a Grid, because the typed foreach casts each one
            // and throws otherwise.
            foreach (Grid grid in data.Children)
            {
                foreach (UIElement control in grid.Children)
                {
                    if (control is ComboBox)
                    {
                        ComboBox comboBox = control as ComboBox;

                        ItemCollection ics = comboBox.Items;
                        bool flag = false;
                        // The loop keeps going after a match, so when several items contain the
                        // text the last one wins. For example, items "A1" and "A12" with target
                        // "A1" end on "A12".
                        for (int j = 0; j < ics.Count; j++)
                        {
                            ComboBoxItem cbi = (ComboBoxItem)ics[j];
                            if (cbi.Content.ToString().Contains(Unifiedcbi.Content.ToString()))
                            {
                                // An empty target text is contained in every item. That case
                                // resets to index 0 instead of selecting an item.
                                if (!string.IsNullOrEmpty(Unifiedcbi.Content.ToString()))
                                {
                                    comboBox.SelectedItem = cbi;
                                    flag = true;
                                }
                                else
                                {
                                    comboBox.SelectedIndex = 0;
                                }
                            }
                        }

                        // No match at all also falls back to the first item. The combo box is
                        // never left without a selection, provided it has items.
                        if (!flag)
                        {
                            comboBox.SelectedIndex = 0;
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Applies one visibility to every ComboBox inside the child grids of data. Those children
        /// must all be Grid, as in GetMRselect.
        /// </summary>
        protected void GetMRshow(Grid data, Visibility statue)
        {
            foreach (Grid grid in data.Children)
            {
                foreach (UIElement control in grid.Children)
                {
                    if (control is ComboBox)
                    {
                        ComboBox comboBox = control as ComboBox;
                        comboBox.Visibility = statue;
                    }
                }

            }

        }

        /// <summary>
        /// Adds the element to the grid and moves the column and row cursors forward, wrapping
        /// after colomnpare columns. It does not set the element's grid position itself.
        /// </summary>
        protected void OperRowAndColumn(Grid grid, object obj, int colomnpare, ref int cloumn, ref int row)
        {
            grid.Children.Add((UIElement)obj);
            // With colomnpare = 3, a cursor at column 2 wraps to column 0 of the next row; columns
            // 0 and 1 just step right.
            if (cloumn == colomnpare - 1)
            {
                cloumn = 0;
                row = row + 1;
            }
            else
            {
                cloumn = cloumn + 1;
            }
        }
        /// <summary>
        /// Rebuilds the component layout, but only while first_windows is set: it resets counters,
        /// syncs selections, then picks a column count from the width.
        /// </summary>
        protected void Window_SizeChanged(Grid Products_dtdata, Grid window)
        {
            if (first_windows)
            {
                Clealgird();
                SynchronousChoice(Products_dtdata);
                // 300 is taken off the window width before choosing. For example, a window 1500
                // wide leaves 1200, which falls in 1000 to 1339 and gives 3 columns.
                double Productswidth = window.ActualWidth - 300;
                if (Productswidth >= 1000 && Productswidth < 1340)
                {
                    PrepareInitComponent(3);
                    initcloum = 3;
                }
                else if (Productswidth >= 1340 && Productswidth < 1680)
                {
                    PrepareInitComponent(4);
                    initcloum = 4;
                }
                else if (Productswidth >= 1680)
                {
                    PrepareInitComponent(5);
                    initcloum = 5;

                }
                else
                {
                    // Anything narrower than 1000 after the subtraction gets 2 columns.
                    PrepareInitComponent(2);
                    initcloum = 2;
                }
            }
        }

        /// <summary>
        /// Resets the layout cursors for both grids and the two size totals to zero, so a rebuild
        /// starts at the top-left with nothing counted.
        /// </summary>
        public void Clealgird()
        {
            column = 0;
            row = 0;
            installedcolumn = 0;
            installedrow = 0;
            Occupy = 0;
            InstallOccupy = 0;

        }

        /// <summary>
        /// Moves DwExport and several child packages from sub_Individual into the component list,
        /// picking the build whose version matches the parent component. DwExport follows
        /// PowerBuilder; the calls at the end apply the same rule to the other parent and child
        /// pairs.
        /// </summary>
        public void ConvertIndividualToComponent(int operateType)
        {

            // Both lookups take the first entry whose text contains the name.
            string str_dwexport_name = sub_Individual.Where(x => x.Contains("DwExport")).FirstOrDefault();//个性化列表中未安装的DwExport包名
            string pb = sub.Where(x => x.Contains("PowerBuilder")).FirstOrDefault();//组件列表中的PowerBuilder组件
            if (str_dwexport_name != null && pb != null)
            {
                ComponentConfig DwExportFull = null;
                ComponentConfig DwExportMr = null;

                // When PowerBuilder is in the list, fields 6 and 7 of its row give the full and MR
                // versions to match against.
                string fullVersion = pb.Split('|')[6].Trim();
                string mrVersion = pb.Split('|')[7].Trim();

                // Equal full and MR versions are treated as full only, so no separate MR config is
                // looked up.
                if (fullVersion.Equals(mrVersion))
                    mrVersion = "";

                //判断DwExport是否存在
                if (!"".Equals(fullVersion))
                {
                    DwExportFull = allComponentConfigs.Where(x => x.ComponentName.Equals("DwExport") && x.Version.Equals(fullVersion)).FirstOrDefault();
                }

                if (!"".Equals(mrVersion))
                {
                    DwExportMr = allComponentConfigs.Where(x => x.ComponentName.Equals("DwExport") && x.Version.Equals(mrVersion)).FirstOrDefault();
                }

                // With both builds found, mode 1 writes both versions into one row. Other modes
                // leave the full-version field empty and keep the MR version, still using the full
                // build's zip and sizes.
                if (DwExportFull != null && DwExportMr != null)
                {
                    if (operateType == 1)
                    {
                        Add(DwExportFull.ZipName + "|" + DwExportFull.ComponentName + "|" + DwExportFull.Name + "|" + DwExportFull.FileSize + "|" + DwExportFull.Type + "|" + DwExportFull.InstallSize + "|" + DwExportFull.Version + "|" + DwExportMr.Version + "|" + DwExportFull.UnpackSize);
                    }
                    else
                    {
                        Add(DwExportFull.ZipName + "|" + DwExportFull.ComponentName + "|" + DwExportFull.Name + "|" + DwExportFull.FileSize + "|" + DwExportFull.Type + "|" + DwExportFull.InstallSize 
                            + "|" + "" + "|" + DwExportMr.Version + "|" + DwExportFull.UnpackSize);
                    } 
                }
                else if (DwExportFull != null && DwExportMr == null)
                {
                    Add(DwExportFull.ZipName + "|" + DwExportFull.ComponentName + "|" + DwExportFull.Name + "|" + DwExportFull.FileSize + "|" + DwExportFull.Type + "|" + DwExportFull.InstallSize + "|" + DwExportFull.Version + "|" + ""+ "|" + DwExportFull.UnpackSize);
                }
                else if (DwExportFull == null && DwExportMr != null)
                {
                    Add(DwExportMr.ZipName + "|" + DwExportMr.ComponentName + "|" + DwExportMr.Name + "|" + DwExportMr.FileSize + "|" + DwExportMr.Type + "|" + DwExportMr.InstallSize 
                        + "|" + "" + "|" + DwExportMr.Version + "|" + DwExportMr.UnpackSize);
                }
                // The entry leaves sub_Individual even when no matching config was found, in which
                // case nothing was added.
                sub_Individual.Remove(str_dwexport_name);
            }
            else if (str_dwexport_name != null && pb == null)
            {
                // PowerBuilder is not selected, so its installed version decides which DwExport
                // build is added.
                Install_Component_Information PBifo = installedList.Where(P => P.ComponetName.Equals("PowerBuilder")).FirstOrDefault();
                if (PBifo != null)
                {
                    string pbversion = PBifo.Version;
                    if (pbversion != null && !"".Equals(pbversion))
                    {
                        ComponentConfig DeXP = allComponentConfigs.Where(x => x.ComponentName.Equals("DwExport") && x.Version.Equals(pbversion)).FirstOrDefault();

                        if (DeXP != null)
                        {
                            // Type "1" puts the version in the full field. Types "3" and "4" put
                            // it in the MR field. Any other type adds nothing.
                            if ("1".Equals(DeXP.Type))
                            {
                                Add(DeXP.ZipName + "|" + DeXP.ComponentName + "|" + DeXP.Name + "|" + DeXP.FileSize + "|" + DeXP.Type + "|" + DeXP.InstallSize + "|" + DeXP.Version + "|" + "" +"|" + DeXP.UnpackSize);
                            }
                            else if ("3".Equals(DeXP.Type) || "4".Equals(DeXP.Type))
                            {
                                Add(DeXP.ZipName + "|" + DeXP.ComponentName + "|" + DeXP.Name + "|" + DeXP.FileSize + "|" + DeXP.Type + "|" + DeXP.InstallSize + "|" + "" + "|" + DeXP.Version + "|" + DeXP.UnpackSize);
                            }

                        }

                    }

                    // Removal here happens only when installed PowerBuilder info exists. Without
                    // it, the DwExport entry stays in sub_Individual.
                    sub_Individual.Remove(str_dwexport_name);
                }
            }

            // These calls run in every case, after the DwExport handling, each for a parent name
            // and child name pair.
            ConvertIndividualToComponent(operateType, "SnapDevelop", "DwConverter");
            ConvertIndividualToComponent(operateType, "SnapDevelop", "ScriptMigrator");
            ConvertIndividualToComponent(operateType, "Toolkit", "toolkitpackage");
            ConvertIndividualToComponent(operateType, "RapidSnapDevelop", "RsDwConverter");
            ConvertIndividualToComponent(operateType, "RapidSnapDevelop", "RsScriptMigrator");
        }

        /// <summary>
        /// Does the same conversion as the DwExport block for any child name and parent name. Both
        /// lists are matched by substring containment.
        /// </summary>
        public void ConvertIndividualToComponent(int operateType, string ParentComponentName, string ComponentName)
        {
            string str_ComponentName = sub_Individual.Where(x => x.Contains(ComponentName)).FirstOrDefault();//个性化列表中未安装的组件包名
            string porgram = sub.Where(x => x.Contains(ParentComponentName)).FirstOrDefault();//组件列表中的父组件
            if (str_ComponentName != null && porgram != null)
            {
                ComponentConfig FullplConfig= null;
                ComponentConfig MrplConfig = null;

                string fullVersion = porgram.Split('|')[6].Trim();
                string mrVersion = porgram.Split('|')[7].Trim();

                // Same version in both fields means only a full build is looked up.
                if (fullVersion.Equals(mrVersion))
                    mrVersion = "";

                //判断后台有没有该组件的Full版
                if (!"".Equals(fullVersion))
                {
                    FullplConfig = allComponentConfigs.Where(x => x.ComponentName.Equals(ComponentName) && x.Version.Equals(fullVersion)).FirstOrDefault();
                }

                //判断后台有没有该组件的Mr版
                if (!"".Equals(mrVersion))
                {
                    MrplConfig = allComponentConfigs.Where(x => x.ComponentName.Equals(ComponentName) && x.Version.Equals(mrVersion)).FirstOrDefault();
                }

                // Both builds found: mode 1 records both versions, and other modes leave the full
                // field empty.
                if (FullplConfig != null && MrplConfig != null)
                {
                    if (operateType == 1)
                    {
                        Add(FullplConfig.ZipName + "|" + FullplConfig.ComponentName + "|" + FullplConfig.Name + "|" + FullplConfig.FileSize + "|" + FullplConfig.Type + "|" + FullplConfig.InstallSize + "|" + FullplConfig.Version + "|" + MrplConfig.Version + "|" + FullplConfig.UnpackSize);
                    }
                    else
                    {
                        Add(FullplConfig.ZipName + "|" + FullplConfig.ComponentName + "|" + FullplConfig.Name + "|" + FullplConfig.FileSize + "|" + FullplConfig.Type + "|" + FullplConfig.InstallSize 
                            + "|" + "" + "|" + MrplConfig.Version + "|" + FullplConfig.UnpackSize);
                    }
                }
                else if (FullplConfig != null && MrplConfig == null)
                {
                    // The two consecutive separators give an empty MR field, so the row still has
                    // nine fields.
                    Add(FullplConfig.ZipName + "|" + FullplConfig.ComponentName + "|" + FullplConfig.Name + "|" + FullplConfig.FileSize + "|" + FullplConfig.Type + "|" + FullplConfig.InstallSize + "|" + FullplConfig.Version + "|"  + "|" + FullplConfig.UnpackSize);
                }
                else if (FullplConfig == null && MrplConfig != null)
                {
                    Add(MrplConfig.ZipName + "|" + MrplConfig.ComponentName + "|" + MrplConfig.Name + "|" + MrplConfig.FileSize + "|" + MrplConfig.Type + "|" + MrplConfig.InstallSize + "|" + "" + "|" + MrplConfig.Version + "|" + MrplConfig.UnpackSize);
                }
                // Removed from sub_Individual whether or not a config matched.
                sub_Individual.Remove(str_ComponentName);
            }
            else if (str_ComponentName != null && porgram == null)
            {
                // Falls back to the installed parent's version when the parent is not in the
                // component list.
                Install_Component_Information Prgifo = installedList.Where(P => P.ComponetName.Equals(ParentComponentName)).FirstOrDefault();
                if (Prgifo != null)
                {
                    string version = Prgifo.Version;
                    if (version != null && !"".Equals(version))
                    {
                        ComponentConfig plConfig = allComponentConfigs.Where(x => x.ComponentName.Equals(ComponentName) && x.Version.Equals(version)).FirstOrDefault();

                        if (plConfig != null)
                        {
                            // Type decides the slot for the version: "1" goes in the full field,
                            // "3" or "4" in the MR field, and other types are skipped.
                            if ("1".Equals(plConfig.Type))
                            {
                                Add(plConfig.ZipName + "|" + plConfig.ComponentName + "|" + plConfig.Name + "|" + plConfig.FileSize + "|" + plConfig.Type + "|" + plConfig.InstallSize + "|" + plConfig.Version + "|"+ "" +"|" + plConfig.UnpackSize);
                            }
                            else if ("3".Equals(plConfig.Type) || "4".Equals(plConfig.Type))
                            {
                                Add(plConfig.ZipName + "|" + plConfig.ComponentName + "|" + plConfig.Name + "|" + plConfig.FileSize + "|" + plConfig.Type + "|" + plConfig.InstallSize + "|"+ "" +"|"+ plConfig.Version + "|" + plConfig.UnpackSize);
                            }
                        }
                    }
                    // The entry is removed only when installed parent info was found, even if no
                    // config matched its version.
                    sub_Individual.Remove(str_ComponentName);
                }
            }
        }
        #endregion
    }
}
