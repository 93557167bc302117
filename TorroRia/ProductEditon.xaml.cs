/*
 * Shows one card per configured product, each with install, update and download buttons, in a grid
 * of one column, or two when the product area is at least 950 wide. PrepareInitProduct builds each
 * card as a XAML string, parses it with XamlReader and wires its buttons. Before each card it
 * calls Checkinstall, which refreshes shared fields (installedList, all_installed, number, the
 * three type counts and Visibilitys) that the card markup reads right afterwards, so that call
 * must come first for every product. Each click handler splits the button's '|'-joined Tag, hands
 * the parts to an install, download or update window, and clears isCloseProcess before closing so
 * that Window_Closing does not end the process. Once the window has loaded, a resize clears the
 * grid and builds every card again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TorroRia.Model.Config;
using TorroRia.BLL.Repository;
using TorroRia.Common.Util;
using System.Windows.Markup;
using System.IO;
using System.Xml;
using TorroRia.Custom;
using System.Windows.Documents;
using TorroRia.Common;
using Log = TorroRia.Common.Log;
using TorroRia.Utils;
using System.Data;
using TorroRia.BLL.Models;
using System.Text;
using TorroRia.Model.Component;
using TorroRia.BLL.Services;
using System.Reflection;
using Microsoft.WindowsAPICodePack.Dialogs;
using TorroRia.BLL.Services.Util;
using System.Windows.Input;

namespace TorroRia
{
    /// <summary>
    /// ProductEditon.xaml 的交互逻辑
    /// </summary>
    public partial class ProductEditon : Window
    {
        /// <summary>
        /// Singleton configuration facade; its Config, product list and product lookups drive both
        /// the card list and the install checks.
        /// </summary>
        public TorroRiaConfigFacade facade= TorroRiaConfigFacade.GetInstance();
        /// <summary>
        /// Read from the facade in the constructor before InitializeComponent, so it is already set
        /// when Window_Loaded runs.
        /// </summary>
        public TorroRiaConfig webconfig;
        /// <summary>
        /// Component list of the product being checked, replaced on each Checkinstall call;
        /// GetShowComponent filters by the names in it.
        /// </summary>
        public List<IncludeComponentConfig> lsComponents;
        /// <summary>
        /// Count of updatable components for the product just checked; it is reset to zero at the
        /// start of each Checkinstall and shown in the Update button caption.
        /// </summary>
        public int number = 0;
        /// <summary>
        /// These three counts split number by component kind and travel to the update window as
        /// parts 4, 5 and 6 of the Update button Tag.
        /// </summary>
        public int PowerScriptComponentNumber;
        public int CsharpComponentNumber;
        public int WEBComponentNumber;
        /// <summary>
        /// Inserted as text into the Update button's Visibility attribute, so it must be a valid
        /// Visibility name such as Visible or Collapsed.
        /// </summary>
        public string Visibilitys = "Visible";//显示升级Button
        /// <summary>
        /// Every component entry of the current product's version configuration, loaded in
        /// Checkinstall and used for version lookups.
        /// </summary>
        protected List<ComponentConfig> allComponentConfigs;
        protected List<ComponentConfig> componentConfigs;
        /// <summary>
        /// Handed unchanged to the installer window opened by the install button.
        /// </summary>
        public OperateObjectModel oom_user;
        public ProductConfig productconfig;//edition窗口传入的参数信息
        public List<WebSite> websitelist = new List<WebSite>();
        public IISControl iiscontrol = new IISControl();
        /// <summary>
        /// Stays false until the first build in Window_Loaded, so SizeChanged events raised during
        /// initial layout do not rebuild the grid.
        /// </summary>
        public bool first_windows = false;//标志首次进入窗体
        /// <summary>
        /// Set by Checkinstall when every shown component is found installed. PrepareInitProduct
        /// clears it before each product because Checkinstall only ever sets it to true.
        /// </summary>
        public bool all_installed = false;
        /// <summary>
        /// When true, closing the window ends the whole process. The handlers that move on to
        /// another window set it to false first.
        /// </summary>
        public bool isCloseProcess = true;
        public List<Install_Component_Information> installedList=new List<Install_Component_Information>();
        /// <summary>
        /// Filled only while the product with Index "0" is checked, and kept afterwards. The
        /// install click for Index "1" reads it to decide whether to warn first.
        /// </summary>
        protected List<Install_Component_Information> installedList2019 = new List<Install_Component_Information>();
        /// <summary>
        /// Replaced in Checkinstall with the instance for the product's IncludeConfig.
        /// GetShowComponent reads it, so it must be set before that call.
        /// </summary>
        public  ProductVersionConfigFacade productVersionconfigFacade;
        public ProductEditon()
        {
            // The configuration is taken before InitializeComponent, so it is available to
            // everything the window does later.
            webconfig = facade.Config;
            InitializeComponent();
            
            
        }

        /// <summary>
        /// Appends rowCount auto-sized rows (default GridLength is Auto). A zero or negative count
        /// adds nothing, and existing rows are kept.
        /// </summary>
        public static void InitRows(int rowCount, Grid g)
        {
            while (rowCount-- > 0)
            {
                RowDefinition row = new RowDefinition();
                row.Height = default(GridLength);
                g.RowDefinitions.Add(row);
            }
        }

        /// <summary>
        /// Appends colCount auto-sized columns in the "TextLabel" shared size group, so within a
        /// shared size scope they take a common width. Existing columns are kept.
        /// </summary>
        public static void InitColumns(int colCount, Grid g)
        {
            while (colCount-- > 0)
            {
                ColumnDefinition column = new ColumnDefinition();
                column.Width = default(GridLength);
                column.SharedSizeGroup = "TextLabel";
                g.ColumnDefinitions.Add(column);
            }
        }

        /// <summary>
        /// 点击不同的按钮,进入不同的安装程序（版本选择）
        /// </summary>
        /// <param name="sender">按钮</param>
        /// <param name="e">事件本身</param>
        private void Only_Button_Click(object sender, RoutedEventArgs e)
        {
            ResultMsg rm_sever = new ResultMsg();
            // Tag layout is index|display name|inner version|include config, as written by
            // PrepareInitProduct. Fewer than four parts throws when indexing.
            String[] tags = ((Button)sender).Tag.ToString().Split('|');
            int p_index = Convert.ToInt32(tags[0]);
            // For the Index "1" product, if a 2019 build was found while checking the Index "0"
            // product, the user must confirm. Answering No leaves this window open and does
            // nothing else.
            if (installedList2019.Count > 0 && ("1".Equals(tags[0])) && CustomMessageBox.Show(this, BaseUtil.getResource("message_box_btn_label_title"), BaseUtil.getResource("page_label_product_edition_2019r2_install_tip"), CustomMessageBoxButton.YesNo, CustomMessageBoxIcon.Warning) == CustomMessageBoxResult.No) { return; }
            ComponentInstallerupdate componentinstaller = new ComponentInstallerupdate();
            // The shared static parameter list is replaced with an empty one, so the next window
            // starts without parameters collected earlier.
            BaseComponentWindow.ComponentParameterstotal = new List<ComponentParameters>();
            componentinstaller.oom_user = oom_user;
            componentinstaller.fromPage = 1;
            componentinstaller.rm_sever = rm_sever;
            componentinstaller.p_index =tags[0];
            componentinstaller.selectVersionName = tags[1];
            componentinstaller.selectInnerVersion = tags[2];
            componentinstaller.IncludeConfig = tags[3];
            componentinstaller.Show();
            // Cleared before Close so that Window_Closing does not call Environment.Exit while the
            // installer window is showing.
            this.isCloseProcess = false;
            this.Close();
        }
      
        /// <summary>
        /// Handler attached to menu items by Add_event_download. The menu item's Tag uses the same
        /// four-part layout as the install and download buttons.
        /// </summary>
        private void Button_Click_down(object sender, RoutedEventArgs e)
        {
            string[] abc = ((MenuItem)sender).Tag.ToString().Split('|');

            ComponentDownload componentinstall_down = new ComponentDownload();
            BaseComponentWindow.ComponentParameterstotal = new List<ComponentParameters>();
            componentinstall_down.fromPage = 1;
            componentinstall_down.p_index = abc[0];
            componentinstall_down.selectVersionName = abc[1];
            componentinstall_down.selectInnerVersion = abc[2];
            componentinstall_down.IncludeConfig = abc[3];
            componentinstall_down.Show();
            this.isCloseProcess = false;
            this.Close();
        }
        /// <summary>
        /// Download button handler. It reads the same four Tag parts as the install button and
        /// opens the download window instead.
        /// </summary>
        private void Only_Button_Click_down(object sender, RoutedEventArgs e)
        {
            string[] tags = ((Button)sender).Tag.ToString().Split('|');
            ComponentDownload componentinstall_down = new ComponentDownload();
            BaseComponentWindow.ComponentParameterstotal = new List<ComponentParameters>();
            componentinstall_down.fromPage = 1;
            componentinstall_down.p_index = tags[0];
            componentinstall_down.selectVersionName = tags[1];
            componentinstall_down.selectInnerVersion = tags[2];
            componentinstall_down.IncludeConfig = tags[3];
            componentinstall_down.Show();
            this.isCloseProcess = false;
            this.Close();
        }
        /// <summary>
        /// Update button handler. Its Tag has seven parts: the four shared ones plus the
        /// PowerScript, web and C# counts, in that order.
        /// </summary>
        private void Button_Click_Update(object sender, RoutedEventArgs e)
        {
            string[] tags = ((Button)sender).Tag.ToString().Split('|');
            ComponentUpdate componentinstall_update = new ComponentUpdate();
            BaseComponentWindow.ComponentParameterstotal = new List<ComponentParameters>();
            componentinstall_update.isUpdateButton = true;
            componentinstall_update.fromPage = 1;
            componentinstall_update.p_index = tags[0];
            // selectVersionName is assigned through the class, not the instance, so the value is
            // shared by every ComponentUpdate.
            ComponentUpdate.selectVersionName = tags[1];
            componentinstall_update.selectInnerVersion = tags[2];
            componentinstall_update.IncludeConfig = tags[3];
            // The counts passed on are this product's, carried in the button's Tag.
            componentinstall_update.PowerScriptComponentNumber = Convert.ToInt32(tags[4]);
            componentinstall_update.WEBComponentNumber = Convert.ToInt32(tags[5]);
            componentinstall_update.CsharpComponentNumber = Convert.ToInt32(tags[6]);
            componentinstall_update.Show();
            this.isCloseProcess = false;
            this.Close();
        }

        /// <summary>
        /// 窗口关闭时，退出所有程序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">事件本身</param>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Reached with the flag still true only when the user closes this window. Exit code 0
            // then ends the application, including any other open windows.
            if (isCloseProcess)
            {
                Environment.Exit(0);
            }
        }
        /// <summary>
        /// 初始加页面,动态添加 button和image
        /// </summary>
        /// <param name="sender">窗口</param>
        /// <param name="e">事件本身</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Builds the cards from the product area's current width, then sets first_windows so
            // that later resizes rebuild them.
            PrepareInitProduct(products.ActualWidth);
            first_windows = true;
            // Each link gets its address from the configuration. Links whose configured value is
            // null or empty keep whatever NavigateUri the markup gave them.
            SetLink(webconfig.DocumentationUrl, documents);
            SetLink(webconfig.PribemexUUrl, pribemexU);
            SetLink(webconfig.PribemexCommunityUrl, community);
            SetLink(webconfig.KnowledgebaseUrl, knowledgebase);
            SetLink(webconfig.PribemexSupportUrl, support);
            SetLink(webconfig.PrivacyStatementUrl, privacyStatement);
            SetLink(webconfig.PurchaseOnlineUrl, purchaseOnline);

            App application = Application.Current as App;
            // main_flag picks the product heading and the product link. The "rs" flag also sets
            // the troubleshooting link. Any other value leaves both unchanged.
            if ("im".Equals(application.main_flag))
            {
                SetLink(webconfig.InfoMakerUrl, productsPowerBuild);
                productName.Text = BaseUtil.getResource("page_label_welcome_head_introductiontwo_link_InfoMaker");
            }
            else if ("pb".Equals(application.main_flag))
            {
                SetLink(webconfig.PowerBuilderUrl, productsPowerBuild);
                productName.Text = BaseUtil.getResource("page_label_welcome_head_introductiontwo_link_PowerBuilder");
            }
            else if ("rs".Equals(application.main_flag))
            {
                SetLink(webconfig.PowerBuilderUrl, productsPowerBuild);
                SetLink(webconfig.TroubleShooting, troubleshooting);
                productName.Text = BaseUtil.getResource("page_label_welcome_head_introductiontwo_link_RapidSharp");
            }
            else if ("sd".Equals(application.main_flag))
            {
                SetLink(webconfig.PowerBuilderUrl, productsPowerBuild);
                productName.Text = BaseUtil.getResource("page_label_welcome_head_introductiontwo_link_SnapDevelop");
            }
        }

        /// <summary>
        /// Set hyperlink
        /// </summary>
        /// <param name="link"></param>
        /// <param name="hyper"></param>
        public void SetLink(string link,Hyperlink hyper)
        {
            // new Uri(string) throws UriFormatException for a relative or malformed address, so
            // configured addresses must be absolute.
            if (!string.IsNullOrEmpty(link))
            {
                hyper.NavigateUri = new Uri(link);
            }
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Resize events before the first build are ignored. After it, every size change
            // removes all cards and runs the full install check and build again.
            if (true == first_windows)
            {
                dtdata.Children.Clear();
                this.all_installed = false;
                PrepareInitProduct(products.ActualWidth);
            }
        }
        /// <summary>
        /// 执行链接文字中的超链接
        /// </summary>
        /// <param name="sender">超链接</param>
        /// <param name="e">事件本身</param>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                // Opens the link's absolute URI through the shell. A hyperlink with no NavigateUri
                // throws inside the try and is logged like any other failure.
                Process.Start(new ProcessStartInfo((sender as Hyperlink).NavigateUri.AbsoluteUri));

            }
            catch(Exception ex)
            {
                Log.Logger.LogInfo(typeof(HeadLicense), MethodBase.GetCurrentMethod().Name, "",
                CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, " link page fail:" + ex.Message));
            }
            

           
        }
        /// <summary>
        /// 跳转到Active now窗体
        /// </summary>
        /// <param name="sender">文本框</param>
        /// <param name="e">鼠标左键事件</param>
        private void Label_MouseDown(object sender, MouseButtonEventArgs e)
        {
           
            // Hides this window rather than closing it, so Window_Closing does not run and the
            // process stays alive while the license window is open.
            this.Hide();
            HeadLicense aote = new HeadLicense();
            aote.Show();
        }
        /// <summary>
        /// Chooses which configured components count for the product. For Index "0" it keeps type
        /// "1" entries whose name appears in lsComponents. For Index "1" it keeps type "4" entries
        /// and, where names repeat, only the first. Any other index returns an empty list.
        /// </summary>
        public List<ComponentConfig> GetShowComponent()
        {
            List<ComponentConfig> ls_showComponents = new List<ComponentConfig>();
            switch (productVersionconfigFacade.Config.Index)
            {
                case "0":
                    ls_showComponents = productVersionconfigFacade.AcquireFirstComponents().Where(x=>x.Type.Equals("1")&&lsComponents.Where(y=>y.ComponentName.Equals(x.ComponentName)).FirstOrDefault() !=null ).ToList();
                    break;
                case "1":
                    ls_showComponents = productVersionconfigFacade.AcquireFirstComponents().Where(x => (x.Type.Equals("4"))&&lsComponents.Where(y => y.ComponentName.Equals(x.ComponentName)).FirstOrDefault() != null).GroupBy(P => P.ComponentName).Select(g => g.First()).ToList();
                    break;
            }
            return ls_showComponents;
        }
        public void Checkinstall(ProductConfig pdconfig)
        {
            
            string product_index = pdconfig.Index;
            List <ComponentConfig> showcomponents = new List<ComponentConfig>();
            // Must run before GetShowComponent, which reads this facade's Config.Index to choose
            // its filter.
            productVersionconfigFacade = ProductVersionConfigFacade.GetInstance(pdconfig.IncludeConfig);
            allComponentConfigs = productVersionconfigFacade.AcquireAllComponents();
            // This local shadows the productconfig field. The component list comes from a fresh
            // lookup by index, not from pdconfig.
            ProductConfig productconfig = facade.AcquireProduct(product_index);
            lsComponents = productconfig.IncludeComponents;
            // When the product lists no components, nothing counts as installed.
            installedList = new List<Install_Component_Information>();
            if (lsComponents.Count > 0)
            {
                showcomponents = GetShowComponent();
                // Detection runs only against the shown components and the configured PB and PS
                // major versions. Its result is what the rest of this method and
                // IndividualInstalled inspect.
                installedList = CommonUtilService.CheckAllProductInstalled(showcomponents, webconfig.PbMajorVersion, webconfig.PsMajorVersion);
                if ("PowerBuilder".Equals(pdconfig.ProductName) && "1".Equals(pdconfig.Index))
                {
                    // For this one product name at Index "1", two more tools are checked and their
                    // details added to installedList.
                    CommonUtilService.CheckDwConverterInformation(webconfig.PbMajorVersion, installedList);
                    CommonUtilService.CheckPSMigratorInformation(webconfig.PbMajorVersion, installedList);
                }
                if ("0".Equals(pdconfig.Index))
                {
                    // Only 2019-built entries are kept here; Only_Button_Click reads them later.
                    installedList2019 = installedList.Where(x => x.BuildFlag.Equals("2019")).ToList();
                }
           }
            
            // number and the type counts count updatable components for this product only and
            // are shown on, or carried by, its Update button.
            number = 0;
            PowerScriptComponentNumber = 0;
            WEBComponentNumber = 0;
            CsharpComponentNumber = 0;
            if (installedList.Count > 0)
            {
                // Matching counts only suggest that everything is installed. For the two product
                // names checked next, IndividualInstalled must also confirm every prerequisite
                // before the card counts as fully installed.
                if (installedList.Count == showcomponents.Count)
                {
                    if ("RapidSharp".Equals(pdconfig.ProductName) || "PowerBuilder".Equals(pdconfig.ProductName))
                    {
                        if (IndividualInstalled(showcomponents))
                        {
                            this.all_installed = true;
                        }
                    }
                    else
                    {
                        this.all_installed = true;
                    }
                }
                string newFirst, newlast;
                for (int i = 0; i < installedList.Count; i++)
                {
                    //2019显示下载组件+升级包，其当前的Install版本不判断
                    if ("0".Equals(pdconfig.Index) && !"2019".Equals(installedList[i].BuildFlag))
                    {
                        continue;
                    }
                    //20/21显示上传包、下载组件+升级包，2019/2019R2上传包要判断版本
                    if ("1".Equals(pdconfig.Index))
                    {
                        // Tool components carry four-part versions and must be a "2019 R2" build
                        // here. Every other component must be a "2020" build, or it is skipped.
                        bool isToolComponent = "PowerBuilder".Equals(installedList[i].ComponetName) || "InfoMaker".Equals(installedList[i].ComponetName) || "SnapDevelop".Equals(installedList[i].ComponetName) ||
                        "DwConverter".Equals(installedList[i].ComponetName) || "ScriptMigrator".Equals(installedList[i].ComponetName) || "RapidSnapDevelop".Equals(installedList[i].ComponetName)
                        || "RsDwConverter".Equals(installedList[i].ComponetName) || "RsScriptMigrator".Equals(installedList[i].ComponetName);
                        if (isToolComponent ? !"2019 R2".Equals(installedList[i].BuildFlag) : !"2020".Equals(installedList[i].BuildFlag))
                        {
                            continue;
                        }
                    }

                    bool show_isnew = false;

                    // Versions must have at least four numeric dot-separated parts for tools and
                    // three for the rest; otherwise the indexing or Convert.ToInt32 below throws.
                    string[] str = installedList[i].Version.Split('.');
                    // Tools compare the first and fourth parts, others the first and third. For
                    // example, 19.2.0.2728 against a configured 19.2.0.2800 gives 19 <= 19 and
                    // 2728 < 2800, so an update is shown.
                    if ("PowerBuilder".Equals(installedList[i].ComponetName) || "InfoMaker".Equals(installedList[i].ComponetName) || "SnapDevelop".Equals(installedList[i].ComponetName) ||
                    "DwConverter".Equals(installedList[i].ComponetName) || "ScriptMigrator".Equals(installedList[i].ComponetName) || "RapidSnapDevelop".Equals(installedList[i].ComponetName)
                    || "RsDwConverter".Equals(installedList[i].ComponetName) || "RsScriptMigrator".Equals(installedList[i].ComponetName))
                    {
                        newFirst = str[0];
                        newlast = str[3];
                    }
                    else
                    {
                        newFirst = str[0];
                        newlast = str[2];
                    }
                    
                    // Any configured type "3" or "4" entry with the same name can mark the
                    // component as updatable. One match is enough, and later entries cannot clear
                    // the flag.
                    var componentVersion = allComponentConfigs.Where(x => x.ComponentName.Equals(installedList[i].ComponetName) && (x.Type.Equals("3") || x.Type.Equals("4"))).ToList();
                    if (componentVersion != null && componentVersion.Count > 0)
                    {
                        for (int k = 0; k < componentVersion.Count; k++)
                        {
                            string[] newstr = componentVersion[k].Version.Split('.');
                            if ("PowerBuilder".Equals(installedList[i].ComponetName) || "InfoMaker".Equals(installedList[i].ComponetName) || "SnapDevelop".Equals(installedList[i].ComponetName) ||
                            "DwConverter".Equals(installedList[i].ComponetName) || "ScriptMigrator".Equals(installedList[i].ComponetName) || "RapidSnapDevelop".Equals(installedList[i].ComponetName)
                            || "RsDwConverter".Equals(installedList[i].ComponetName) || "RsScriptMigrator".Equals(installedList[i].ComponetName))
                            {
                                // Both tests must hold. With installed 19.2.0.2728 and configured
                                // 18.0.0.2800, the first test fails (19 > 18), so no update is
                                // flagged even though 2728 < 2800.
                                if (Convert.ToInt32(newFirst) <= Convert.ToInt32(newstr[0]) && Convert.ToInt32(newlast) < Convert.ToInt32(newstr[3]))
                                {
                                    show_isnew = true;
                                }
                            }
                            else {

                                if (Convert.ToInt32(newFirst) <= Convert.ToInt32(newstr[0]) && Convert.ToInt32(newlast) < Convert.ToInt32(newstr[2]))
                                {
                                    show_isnew = true;
                                }
                            }

                        }
                    }
                    if (show_isnew)
                    {
                        //PowerScript，CSharp，Web，在当前升级版本中如果有新版本显示Update按钮
                        AllowUpdateTypeNumber(pdconfig, installedList[i].ComponetName);
                        // Each updatable component is counted once, however many configuration
                        // entries were newer.
                        number++;
                    }
                }
                if (number > 0)
                {
                    Visibilitys = "Visible";
                }
                else
                {
                    // With no updates the Update button is collapsed. PrepareInitProduct then
                    // shows the download-only notice when the product is also fully installed.
                    Visibilitys = "Collapsed";
                    number = 0;
                }
            }
            else
            {
                Visibilitys = "Collapsed";
                number = 0;
            }
        }
        /// <summary>
        /// Adds one to the PowerScript, web or C# count according to product and component name.
        /// Names with no case here still count in number but in none of the three type counts.
        /// </summary>
        public void AllowUpdateTypeNumber(ProductConfig pc,string allowUpdatecomponentName)
        {
            // For this product, index "0" and "1" share the same buckets, except that at "1" the
            // converter, migrator and rapid-develop tools also count as C#.
            if ("PowerBuilder".Equals(pc.ProductName))
            {
                if ("0".Equals(pc.Index))
                {
                    switch (allowUpdatecomponentName)
                    {
                        case "PowerBuilder":
                            PowerScriptComponentNumber++;
                            break;
                        case "PowerServerMobile":
                            WEBComponentNumber++;
                            break;
                        case "Toolkit":
                            WEBComponentNumber++;
                            break;
                        case "WebComponent":
                            WEBComponentNumber++;
                            break;
                        case "Help":
                            WEBComponentNumber++;
                            break;
                        case "SnapDevelop":
                            CsharpComponentNumber++;
                            break;
                    }
                }
                else if ("1".Equals(pc.Index))
                {
                    switch (allowUpdatecomponentName)
                    {
                        case "PowerBuilder":
                            PowerScriptComponentNumber++;
                            break;
                        case "PowerServerMobile":
                        case "Toolkit":
                        case "WebComponent":
                        case "Help":
                            WEBComponentNumber++;
                            break;
                        case "SnapDevelop":
                        case "DwConverter":
                        case "ScriptMigrator":
                        case "RapidSnapDevelop":
                        case "RsDwConverter":
                        case "RsScriptMigrator":
                            CsharpComponentNumber++;
                            break;
                    }
                }
            }
            else if ("InfoMaker".Equals(pc.ProductName)) {
                // For this product only its own main component is counted, as PowerScript.
                // Products other than these two add to no type count.
                if (allowUpdatecomponentName == "InfoMaker") {
                    PowerScriptComponentNumber++;
                }
            }
            
        }
        /// <summary>
        /// Starts from true and turns false when any check fails. Each break leaves only the inner
        /// loop, so later components are still checked, but the result cannot become true again. It
        /// reads installedList and allComponentConfigs, so it must run after Checkinstall has set
        /// them.
        /// </summary>
        public bool IndividualInstalled(List<ComponentConfig> componentConfigstest)
        {
            bool IndividualInstalled = true;
            for (int i = 0; i < componentConfigstest.Count; i++)
            {
                for (int j = 0; j < componentConfigstest[i].IncludeIndividualComponents.Count; j++)
                {
                    string componentName = componentConfigstest[i].IncludeIndividualComponents[j].IndividualComponentName;
                    string componentVerison = componentConfigstest[i].IncludeIndividualComponents[j].IndividualcomponentVersion;
                    // Prerequisites are recognised by substring of their name, and the first
                    // matching branch wins. A name that matches none of them is not checked.
                    if (componentName.Contains("netframework"))
                    {
                        if (CommonUtilService.CheckDotNetFxSDK(componentVerison))
                        {
                            continue;
                        }
                        else
                        {
                            IndividualInstalled = false;
                            break;
                        }
                    }
                    else if (componentName.Contains("netcoresdk"))
                    {
                        // On a 64-bit OS, names containing "64" use the 64-bit SDK check and all
                        // others the x86 check. On a 32-bit OS every .NET Core SDK name uses the
                        // plain check.
                        if (System.Environment.Is64BitOperatingSystem)
                        {
                            if (componentName.Contains("64"))
                            {
                                if (CommonUtilService.CheckDotNetCoreSDK(componentVerison))
                                {
                                    continue;
                                }
                                else
                                {
                                    IndividualInstalled = false;
                                    break;
                                }
                            }
                            else
                            {
                                if (CommonUtilService.CheckDotNetCoreSDK_86(componentVerison))
                                {
                                    continue;
                                }
                                else
                                {
                                    IndividualInstalled = false;
                                    break;
                                }
                            }

                        }
                        else
                        {
                            if (CommonUtilService.CheckDotNetCoreSDK(componentVerison))
                            {
                                continue;
                            }
                            else
                            {
                                IndividualInstalled = false;
                                break;
                            }
                        }
                    }
                    else if (componentName.Contains("typescript"))
                    {
                        if (CommonUtilService.CheckTypeScriptSDK(componentVerison))
                        {
                            continue;
                        }
                        else
                        {
                            IndividualInstalled = false;
                            break;
                        }
                    }
                    else if (componentName.Contains("DwExport")&&!CommonUtilService.CheckDwExportInstalled(webconfig.PbMajorVersion))
                    {
                        Install_Component_Information PBInstalled = installedList.Where(x=>x.ComponetName.Equals("PowerBuilder")).FirstOrDefault();
                        if (PBInstalled != null && allComponentConfigs != null)
                        {
                            var PB_Component = allComponentConfigs.Where(P => P.ComponentName.Equals("PowerBuilder")&&P.Version.Equals(PBInstalled.Version)).FirstOrDefault();
                            if (PB_Component != null && "0".Equals(PB_Component.Index))
                            {
                                
                                // The export update entry is looked up in the configuration of
                                // product "0", whichever product is being checked.
                                ComponentConfig dwexport_update= ProductVersionConfigFacade.GetInstance(facade.AcquireProduct("0").IncludeConfig).AcquireAllComponents().Where(
                                  P => P.ComponentName.Equals("DwExport") && P.Type.Equals("1")).FirstOrDefault();
                                // The versions are compared part by part as numbers.
                                if (PBInstalled != null && dwexport_update != null && new Version(PBInstalled.Version).CompareTo(new Version(dwexport_update.Version)) >= 0)
                                {
                                    IndividualInstalled = false;
                                    break;
                                }
                            }
                        }
                    }

                }
            }

            // After the prerequisite loops, an installed component whose matching configuration
            // entry has Index "1" also needs both converter and migrator tools present.
            Install_Component_Information SnapInstalled = installedList.Where(x => x.ComponetName.Equals("SnapDevelop")).FirstOrDefault();
            if (SnapInstalled != null && allComponentConfigs != null)
            {
                var Snap_Component = allComponentConfigs.Where(P => P.ComponentName.Equals(SnapInstalled.ComponetName) && P.Version.Equals(SnapInstalled.Version)).FirstOrDefault();

                if (Snap_Component != null && "1".Equals(Snap_Component.Index))
                {
                    if (!CommonUtilService.CheckDwConverterInstalled(webconfig.PbMajorVersion))
                    {
                        IndividualInstalled = false;
                    }
                    if (!CommonUtilService.CheckPSMigratorInstalled(webconfig.PbMajorVersion))
                    {
                        IndividualInstalled = false;
                    }
                }
            }

            // Same rule for the rapid-develop component, using the checks for that product line.
            Install_Component_Information RsSnapInstalled = installedList.Where(x => x.ComponetName.Equals("RapidSnapDevelop")).FirstOrDefault();
            if (RsSnapInstalled != null && allComponentConfigs != null)
            {
                var Rs_Component = allComponentConfigs.Where(P => P.ComponentName.Equals(RsSnapInstalled.ComponetName) && P.Version.Equals(RsSnapInstalled.Version)).FirstOrDefault();

                if (Rs_Component != null && "1".Equals(Rs_Component.Index))
                {
                    if (!CommonUtilService.CheckDwConverterInstalledForRS(webconfig.PbMajorVersion))
                    {
                        IndividualInstalled = false;
                    }
                    if (!CommonUtilService.CheckPSMigratorInstalledForRS(webconfig.PbMajorVersion))
                    {
                        IndividualInstalled = false;
                    }
                }
            }

            // The toolkit is matched to a "toolkitpackage" entry of the same version. When that
            // entry has Index "1", the package check receives the entry's iOS and Android keys and
            // the configured maximum display version.
            Install_Component_Information ToolkitInstalled = installedList.Where(x => x.ComponetName.Equals("Toolkit")).FirstOrDefault();
            if (ToolkitInstalled != null && allComponentConfigs != null)
            {
                var componentConfig = allComponentConfigs.Where(P => P.ComponentName.Equals("toolkitpackage") && P.Version.Equals(ToolkitInstalled.Version)).FirstOrDefault();

                if (componentConfig != null && "1".Equals(componentConfig.Index))
                {
                    if (!CommonUtilService.CheckToolkitPackageInstalled(ToolkitInstalled, componentConfig.IosKey, componentConfig.AndroidKey, webconfig.DisplayMaxVersion))
                    {
                        IndividualInstalled = false;
                    }
                }
            }
            return IndividualInstalled;
        }

        /// <summary>
        /// 动态添加所有product页面
        /// </summary>
        /// <param name="ActualWidth">宽度</param>
        private void PrepareInitProduct(double ActualWidth)
        {
            int ColumnSize = 0;
            // Width 950 and above gives two columns. Row count is the product count divided by the
            // column count, rounded up: 5 products in 2 columns give (5 + 1) / 2 = 3 rows.
            if (ActualWidth >= 950) { ColumnSize = 2; } else { ColumnSize = 1; }
            List<ProductConfig> productconfigs = facade.AcquireProducts();
            int all = (productconfigs.Count + ColumnSize - 1) / ColumnSize;
            NewestVersion.Text = webconfig.NewestVersion;
            int A_X = 0, A_Y = 0;
            InitRows(all, dtdata);
            InitColumns(ColumnSize, dtdata);
            // Checkinstall must run first for each product, because the button Tags, the Update
            // visibility and the caption below all read the fields it has just set.
            for (int i = 0; i < productconfigs.Count; i++)
            {
                this.all_installed = false;
                Checkinstall(productconfigs[i]);
                StringBuilder sb = new StringBuilder();
                StringBuilder sb_stack = new StringBuilder();

                string product_name = productconfigs[i].Name + " " + productconfigs[i].ProductSubName;

                string product_innerversion = webconfig.InnerVersion;
                string product_includeconfigs = productconfigs[i].IncludeConfig;
                string icon_png = CommonUtil.GetIconName(productconfigs[i].ProductName);

                #region 产品安装，更新按钮
                sb_stack.Append(@"<StackPanel Orientation='Horizontal' Margin='53,-35,0,0' >");

                // Parts are joined with '|' and split back by the click handlers, so their order
                // must match the indexes those handlers read.
                sb_stack.Append(@"<Button Style='{StaticResource ResourceKey=MyWpfButton}' Name='btn_install' Tag='" + productconfigs[i].Index + "|" + product_name + "|" + product_innerversion + "|" + product_includeconfigs + "' Content='{StaticResource ResourceKey=page_label_product_edition_btn_installer}' HorizontalAlignment='Left' Margin='0,155,10,10'  VerticalAlignment='Top'  />");
                // The Update Tag adds the three type counts as parts 4 to 6, and its Visibility
                // comes from Visibilitys as set by Checkinstall.
                sb_stack.Append(@"<Button Style='{StaticResource ResourceKey=MyWpfButton}' Name='btn_update'  Tag='" + productconfigs[i].Index + "|" + product_name + "|" + product_innerversion + "|" + product_includeconfigs + "|" + PowerScriptComponentNumber + "|" + WEBComponentNumber + "|" + CsharpComponentNumber + "' Content='{StaticResource ResourceKey=page_label_product_edition_btn_Update}' HorizontalAlignment='Left' Margin='0,155,10,10' VerticalAlignment='Top'  Visibility='" + Visibilitys + "'  />");
                //edition 下载
                sb_stack.Append(@"<Button Style='{StaticResource ResourceKey=MyWpfButton}' Name='btn_down' Tag='" + productconfigs[i].Index + "|" + product_name + "|" + product_innerversion + "|" + product_includeconfigs + "' Content='{StaticResource ResourceKey=page_label_product_edition_btn_Download}' HorizontalAlignment='Left' Margin='0,155,10,10' VerticalAlignment='Top' Width='180'  />");
                sb_stack.Append(@"</StackPanel>");
                #endregion

                // The default XAML namespace is declared on this outer Grid so that XamlReader can
                // parse the fragment on its own.
                sb.Append(@"<Grid Grid.Column='" + A_X + "' Grid.Row='" + A_Y + "'  Margin='25,10,10,0'  xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'>");
                sb.Append(@"<Image RenderOptions.BitmapScalingMode='HighQuality' UseLayoutRounding='True'   Source='Resource/image/" + icon_png + @"' HorizontalAlignment='Left' Height='40' VerticalAlignment='Top' Width='40' Margin='5,5,0,0'/>");
                sb.Append(@"<TextBlock TextOptions.TextFormattingMode='Display' UseLayoutRounding='True' Style='{StaticResource three_title_style}' TextWrapping='Wrap' Text='" + product_name + @"' HorizontalAlignment='Left' Margin='53,4,0,0' VerticalAlignment='Top'   />");
                sb.Append(@"<TextBlock Style='{StaticResource four_textblock_title_style}' HorizontalAlignment='Left' Margin='53,40,0,0' TextWrapping='Wrap' Text='" + productconfigs[i].Description + @"' VerticalAlignment='Top'  Width='480' />");
                sb.Append(@"<TextBlock  Visibility='Collapsed' Style='{StaticResource four_textblock_title_style}'  Name='only_exist_only_down'   Foreground='#ff7200' HorizontalAlignment='Left' Margin='53,75,0,0' TextWrapping='Wrap' Text='" + BaseUtil.getResource("page_label_product_infomation_onlydown") + @"' VerticalAlignment='Top'  Width='450' />");

                sb.Append(@"<TextBlock   HorizontalAlignment='Left' Margin='53,95,0,0' TextWrapping='Wrap' Text='' VerticalAlignment='Top'  FontSize='12' xml:space='preserve' Height='20'><Hyperlink Name='lt' NavigateUri='" + productconfigs[i].ReleaseNoteAddress + @"' >" + BaseUtil.getResource("page_label_product_edition_link_rb") + @"</Hyperlink>   |   <Hyperlink  Name='rn' NavigateUri='" + productconfigs[i].SystemRequirementsAddress + @"' >" + BaseUtil.getResource("page_label_product_edition_link_sr") + @"</Hyperlink></TextBlock>");

                sb.Append(sb_stack);
                sb.Append(@"</Grid>");



                // Parsing creates a new element tree with its own name scope, so the FindName
                // calls below search only this card.
                object page = XamlReader.Load(new XmlTextReader(new StringReader(sb.ToString())));
                FrameworkElement grid_page = (FrameworkElement)page;
                Button only_btn = (Button)grid_page.FindName("btn_install");
                Button btn_down = (Button)grid_page.FindName("btn_down");
                Button btn_change_1 = (Button)grid_page.FindName("DropDownBtn");
                Button btn_change_down = (Button)grid_page.FindName("DropDownBtn_download");
                Button btn_update = (Button)grid_page.FindName("btn_update");
                TextBlock only_exist_down = (TextBlock)grid_page.FindName("only_exist_only_down");

                Hyperlink lt = (Hyperlink)grid_page.FindName("lt");
                Hyperlink rn = (Hyperlink)grid_page.FindName("rn");

                // A fully installed product hides the install button. When there are also no
                // updates, the download-only notice is shown instead.
                if (all_installed)
                {
                    if (null != btn_change_1) { btn_change_1.Visibility = Visibility.Hidden; }
                    if (null != only_btn) { only_btn.Visibility = Visibility.Hidden; }
                    if (btn_update.Visibility == Visibility.Collapsed)
                        only_exist_down.Visibility = Visibility.Visible;
                }
                // The runtime product never offers install or update, whatever its install state.
                if ("Runtime".Equals(productconfigs[i].ProductName))
                {
                    if (null != only_btn) { only_btn.Visibility = Visibility.Hidden; }
                    btn_update.Visibility = Visibility.Hidden;
                }

                //添加右键菜单事件
                if (dtdata.FindName(productconfigs[i].ProductName + "contextMenu") != null)
                {
                    dtdata.UnregisterName(productconfigs[i].ProductName + "contextMenu");
                    dtdata.UnregisterName(productconfigs[i].ProductName + "contextMenu_download");
                }
                ContextMenu cM = (ContextMenu)grid_page.FindName(productconfigs[i].ProductName + "contextMenu");
                if ( cM !=null)
                {              
                    dtdata.RegisterName(productconfigs[i].ProductName + "contextMenu", cM);
                }
                ContextMenu cM_down = (ContextMenu)grid_page.FindName(productconfigs[i].ProductName + "contextMenu_download");
                if (  cM_down != null)
                {
   
                    dtdata.RegisterName(productconfigs[i].ProductName + "contextMenu_download", cM_down);
                }
              
                // The markup always contains both hyperlinks and the Update button, so these are
                // used without null checks. The optional buttons are wired only when found.
                lt.Click += Hyperlink_Click;
                rn.Click += Hyperlink_Click;
                if (only_btn != null)
                {
                    only_btn.Click += Only_Button_Click;
                }
                if (btn_down != null)
                {
                    btn_down.Click += Only_Button_Click_down;
                }
               
                if (btn_change_1 != null)
                {
                    btn_change_1.Click += DropDownBtn_Click;
                }
                if (btn_change_down != null)
                {
                    btn_change_down.Click += DropDownBtn_download_Click;
                }
                // The caption gets the updatable count, for example "(3)" when three components
                // are newer.
                btn_update.Content = btn_update.Content + "(" + number + ")";//不显示插件的数量
                btn_update.Click += Button_Click_Update;
                
                dtdata.Children.Add((UIElement)page);

                // Cards fill left to right, then wrap. With two columns the cells go (0,0), (1,0),
                // (0,1), (1,1).
                if (A_X == ColumnSize - 1) { A_X = 0; A_Y++; } else { A_X++; }
            }
        }

        
        /// <summary>
        /// The button's Tag must be the prefix under which a menu was registered in dtdata.
        /// Otherwise cm is null and the property assignments throw.
        /// </summary>
        private void DropDownBtn_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            string product_index = btn.Tag.ToString();

            // Opens the registered menu just below the clicked button.
            ContextMenu cm = (ContextMenu)dtdata.FindName(btn.Tag.ToString() + "contextMenu");
            cm.PlacementTarget = btn;
            cm.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            cm.IsOpen = true;
        }
        /// <summary>
        /// Same as DropDownBtn_Click, but looks up the menu registered with the
        /// "contextMenu_download" suffix.
        /// </summary>
        private void DropDownBtn_download_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            string product_index = btn.Tag.ToString();

            ContextMenu cm = (ContextMenu)dtdata.FindName(btn.Tag.ToString() + "contextMenu_download");
            cm.PlacementTarget = btn;
            cm.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            cm.IsOpen = true;
        }
        
        private void version_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show(((MenuItem)sender).Tag.ToString());
        }
        /// <summary>
        /// Attaches Button_Click_down to a menu item, whose Tag must use the four-part layout. A
        /// null item is ignored.
        /// </summary>
        public void Add_event_download(MenuItem mi)
        {
            if ( mi != null)
            {
                mi.Click += Button_Click_down;
            }
        }
    }
}
