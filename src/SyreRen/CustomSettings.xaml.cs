/*
 * Runs the custom-install page of the setup wizard. Before the window is built, it loads the
 * installed product list (maintenance mode only) and the embedded product tree XML into static
 * GlobalVariables collections. ProductsViewModel turns those collections into a three-level
 * checkbox tree: a select-all root, product groups and sub-products. Check and enable changes flow
 * down to children and back up to parents. The Next handler copies the checked nodes into
 * GlobalVariables.SelectedProducts, writes the firewall choice and products to the silent INI
 * file, then opens the footprint or license dialog. Most state is shared through GlobalVariables,
 * so call order matters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Forms = System.Windows.Forms; // Added for BINGO-100 requirement
using System.Resources;
using System.Reflection;
using System.Xml;
using System.Windows.Input;
using System.Runtime.InteropServices;
using System.Windows.Navigation;
using System.IO;

namespace SyreRen
{
    /// <summary>
    /// Interaction logic for CustomSettings.xaml
    /// </summary>
    public partial class CustomSettings : Window
    {
        public CustomSettings()
        {
            // ReadComponentsDatFile fills strProductsInCmpntsDat, which ReadProductsDataFromXML
            // reads to seed SelectedProducts, so these two calls must keep this order and both
            // must run before the window content is created.
            ReadComponentsDatFile();
            ReadProductsDataFromXML();
            InitializeComponent();

            //Setting Dialog properties
            TitleText.Text = Constants.CUSTOM_SETTINGS_DLG_TITLE;
            ReleaseText.Text = Constants.RELEASE_TITLE;
            this.Title = Constants.WINDOW_TITLE;

            // Checked by default; the admin check below clears and disables it again when the user
            // lacks rights.
            AllowFirewall.IsChecked = true; //[Bingo 181] If flow comes to CustomSetting by skipping BasicSettings Dlg then Enable Firewall Checkbox
            this.MouseDown += Window_MouseDown;
            // SaveSelectedProductList is the only place in this window that sets this flag to
            // true, so it is cleared here to give each visit a fresh decision.
            GlobalVariables.ShowFootPrintDlg = false; //Re-initialize the dlg show flow after control is returned to Customsetting UI

            //Browse Control File
            ControlFileDirPath.Text = GlobalVariables.strControlFilepath;

            // Both admin checks must fail before the firewall option is locked off; passing either
            // one keeps the checkbox usable.
            if (!Utilities.IsUserAdministratorOnMachine())
            {
                if (!Utilities.CheckIfUserIsAdministrator())
                {
                    AllowFirewall.IsEnabled = false;
                    AllowFirewall.IsChecked = false;
                }
            }
            // Sets the Next button from the tree's starting state, which may already have checked
            // items restored from SelectedProducts.
            EnableDisableNextBtn();
            GlobalVariables.bCustomInstallation = true;  //[Bingo 181] Silent mode ini file must be updated in case of Maintenance flow under custom setting flow priorly it was only updated in Basicsetting Flow
        }

        /// <summary>
        /// Does work only in maintenance mode, and only once per process because bIsCmpntsDatRead
        /// is set at the end. It finds the components file in the installation directory looked up
        /// by Constants.GUID_174, reads its entries with the silent INI reader, and passes them
        /// through Utilities.SplitString on '=' to get the installed product paths that later
        /// decide which tree items are locked.
        /// </summary>
        private void ReadComponentsDatFile()
        {
            if (GlobalVariables.bIsMaintenanceMode && !GlobalVariables.bIsCmpntsDatRead)
            {
                String strInsDir = Utilities.GetInstallationDirectory(Constants.GUID_174);
                GlobalVariables.COMPONENTS_FILE_PATH = System.IO.Path.Combine(strInsDir, GlobalVariables.strCompntsDatFileName);
                GlobalVariables.bReadingCompDatFile = true;
                String[] stringSeparators = null;
                // A missing file, or a read that returns null, ends the process with exit code 0
                // before any product list is set up.
                if (File.Exists(GlobalVariables.COMPONENTS_FILE_PATH))
                { 
                //Read Featurs List from Silent INI file
                   stringSeparators = Utilities.ReadSilentIniFile(GlobalVariables.COMPONENTS_FILE_PATH);
                   if (stringSeparators == null)
                   {
                       //Exit - no product found in the component file
                       Logger.WriteToLog("No product found in compnts.dat file. Exiting Installation");
                       Environment.Exit(0);
                       System.Windows.Application.Current.Shutdown();
                   }
                }
                else
                {
                    Logger.WriteToLog("compnts.dat file not found in the installation directory. Exiting Installation");
                    Environment.Exit(0);
                    System.Windows.Application.Current.Shutdown();
                }
                GlobalVariables.strProductsInCmpntsDat = Utilities.SplitString(stringSeparators, '=');
                Logger.WriteToLog("Products Found In Compnts dat file:");
                // The null check in the loop condition lets this logging step run harmlessly when
                // SplitString returns null.
                for (int i=0; GlobalVariables.strProductsInCmpntsDat != null && i < GlobalVariables.strProductsInCmpntsDat.Length; i++)
                {
                     Logger.WriteToLog(GlobalVariables.strProductsInCmpntsDat[i]);

                }
                GlobalVariables.bIsCmpntsDatRead = true;
            }
        }
       
        /// <summary>
        /// Finds the drive whose name equals the root of TARGET_DIR_PATH and shows its free space
        /// in whole megabytes. Example: a target of C:\Cad\Inst has the root "C:\"; 5,368,709,120
        /// free bytes / 1,048,576 gives 5120, so the label reads "5120 MB of space available on the
        /// C drive". If no drive matches or the drive is not ready, the value shown is 0.
        /// </summary>
        private void UpdateSpaceLabels()
        {
            FileInfo fileInfo = new FileInfo(GlobalVariables.TARGET_DIR_PATH);
            string root = Path.GetPathRoot(fileInfo.FullName);
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            long AvailableSpaceInMB = 0;
            foreach (DriveInfo d in allDrives)
            {
                if (d.Name == root)
                {
                    if (d.IsReady == true)
                    {
                        AvailableSpaceInMB = d.AvailableFreeSpace / (1024 * 1024);                       
                    }
                }
            }

            LblSpcaeAvailable.Text = AvailableSpaceInMB + " MB" + " of space available on the " + root.Substring(0, 1) + " drive";                      
        }

        /// <summary>
        /// Builds GlobalVariables.ProductsList from the embedded XML. Each entry's key is a
        /// one-entry dictionary mapping a group heading to its description. Its value maps each
        /// sub-product name to its description. It also fills ListOfAllProducts with every heading
        /// and every "Heading\Name" path. Any heading or path that appears in the components list
        /// is added to SelectedProducts with the value false.
        /// </summary>
        private void ReadProductsDataFromXML()
        {
            Assembly a_Assembly = Assembly.GetExecutingAssembly();
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                // The resource name must match the embedded resource exactly. If loading fails,
                // the exception is only logged; the document stays empty, SelectNodes finds
                // nothing, and the product collections are left empty.
                xmlDoc.Load(a_Assembly.GetManifestResourceStream("downloadManager.Dlg.ProductTree.xml"));
            }
            catch(Exception xnfe)
            {
                Logger.WriteToLog("Exception occured while loading ProductsTree XML: " + xnfe.Message);
            }
            string strGroup = string.Empty, strHeadingDes = string.Empty;
            string strProduct, strProductDes;
            GlobalVariables.ProductsList = new Dictionary<Dictionary<string, string>, Dictionary<string, string>>();

            XmlNodeList productGroupNodeLst = xmlDoc.SelectNodes("//ProductTree/ProductGroup");

            //Read individual child products in dictionary
            Dictionary<string, string>[] SubProductList = new Dictionary<string,string>[productGroupNodeLst.Count];
            for (int j = 0; j < productGroupNodeLst.Count; j++)
            {
                SubProductList[j] = new Dictionary<string, string>();
            }
            // Existing selections are kept so a return visit to this page does not lose them.
            if (GlobalVariables.SelectedProducts == null)
            {
                GlobalVariables.SelectedProducts = new Dictionary<string, bool>();
            }
            //read complete product tree in a list
            int iCount = 0;
            GlobalVariables.ListOfAllProducts = new List<string>();
            foreach (XmlNode productGroupNode in productGroupNodeLst)
            {
                strGroup = productGroupNode.Attributes["Heading"].Value;
                //read the selected product list
                for (int i = 0; (GlobalVariables.strProductsInCmpntsDat != null) && i < GlobalVariables.strProductsInCmpntsDat.Length; i++)
                {
                    // False marks an already installed product, which CreateProductList later
                    // shows checked and disabled. The ContainsKey guard stops Add from throwing on
                    // a repeated heading.
                    if (strGroup.Equals(GlobalVariables.strProductsInCmpntsDat[i]) && (GlobalVariables.SelectedProducts.ContainsKey(strGroup) == false) )
                    {
                        GlobalVariables.SelectedProducts.Add(strGroup, false);
                    }
                }
                GlobalVariables.ListOfAllProducts.Add(strGroup);
                
                strHeadingDes = productGroupNode.Attributes["Description"].Value;
                // When this media flag is set, groups with any other heading are still recorded in
                // ListOfAllProducts, but they skip the rest of the loop. They therefore get no
                // sub-products, no ProductsList entry and no iCount step.
                if (GlobalVariables.bOrCADMediaFound && strGroup != "OrCAD Products")
                {
                    continue;
                }
                // The XPath starts at the document root and filters by heading, so it selects the
                // sub-products of every group carrying this heading, not only the current node's.
                XmlNodeList subProductInGroup = productGroupNode.SelectNodes("//ProductTree/ProductGroup[@Heading='" + strGroup + "']/SubProduct");
                foreach (XmlNode subProduct in subProductInGroup)
                {
                    string strFullPath;
                    // Paths use the form "Heading\Name", the same form used by the components
                    // list, SaveSelectedProductList and SelectProductsOnTree, so string equality
                    // works across them.
                    strFullPath = strGroup + "\\";

                    strProduct = subProduct.Attributes["Name"].Value;
                    GlobalVariables.ListOfAllProducts.Add(strFullPath + strProduct);

                    //read the selected product list from compnts.dat file
                    for (int i = 0; (GlobalVariables.strProductsInCmpntsDat != null) && i < GlobalVariables.strProductsInCmpntsDat.Length; i++)
                    {
                        if ( (strFullPath + strProduct).Equals(GlobalVariables.strProductsInCmpntsDat[i]) &&
                               (GlobalVariables.SelectedProducts.ContainsKey((strFullPath + strProduct)) == false)) 
                        {
                            GlobalVariables.SelectedProducts.Add((strFullPath + strProduct), false);
                        }
                    }
                    strProductDes = subProduct.Attributes["Description"].Value;
                    // Guards the array index; iCount never exceeds the number of group nodes
                    // because it rises at most once per group.
                    if (iCount < productGroupNodeLst.Count)
                    {
                        SubProductList[iCount].Add(strProduct, strProductDes);
                    }
                }
                // A new dictionary instance serves as the key for each group, and dictionary keys
                // compare by reference, so two groups with the same heading still form separate
                // entries.
                Dictionary<string, string> ProductTitle = new Dictionary<string, string>();
                ProductTitle.Add(strGroup, strHeadingDes);

                GlobalVariables.ProductsList.Add(ProductTitle, SubProductList[iCount]);

                iCount++;
            }           

        }

        /// <summary>
        /// Lets the user drag the window by pressing the left mouse button anywhere on it.
        /// </summary>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            this.DragMove();
        }

        /// <summary>
        /// Goes back to the maintenance dialog or the basic settings dialog, depending on the mode.
        /// An exception from Show is logged and this window still closes.
        /// </summary>
        private void CustomSettingBacktBtnClickCB(object sender, RoutedEventArgs e)
        {
            if (GlobalVariables.bIsMaintenanceMode)
            {
                MaintenanceDlg Md = new MaintenanceDlg();
                try
                {
                    Md.Show();
                }
                catch (Exception ex)
                {
                    Logger.WriteToLog("Basic settings page not shown due to exception occur at CustomSettingBacktBtnClickCB: " + ex.Message);
                }
            }
            else
            {
                BasicSettings basic = new BasicSettings();
                try
                {
                    basic.Show();
                }
                catch (Exception ex)
                {
                    Logger.WriteToLog("Basic settings page not shown due to exception occur at CustomSettingBacktBtnClickCB: " + ex.Message);
                }
            }
            this.Close();
        }

        /// <summary>
        /// Rebuilds SelectedProducts from the tree. It walks root, then groups, then sub-products.
        /// A checked item gets the value false if it is in the components list (already installed)
        /// and true otherwise. Example: if the components list holds "G\A" and the user checks A
        /// and B under group G, the result is {"G\A": false, "G\B": true}, plus "G" itself if every
        /// child of G is checked.
        /// </summary>
        private void SaveSelectedProductList()
        {           
            //save the selected products in globalVariable List 
            List<ProductsViewModel> trvItems = (List<ProductsViewModel>)tree.ItemsSource;
            GlobalVariables.SelectedProducts = new Dictionary<string, bool>();
            bool bFlag = false;
            foreach (var parent in trvItems)
            {
                var children = parent.Children;
                foreach (var child in children)
                {
                    bFlag = false;
                    // A group reads true only when all its children are checked; mixed children
                    // give null, which fails this test, so partly checked groups are not recorded.
                    if (child.IsChecked == true)
                    {
                       
                        for (int i=0; GlobalVariables.strProductsInCmpntsDat != null && i < GlobalVariables.strProductsInCmpntsDat.Length; i++)
                         {
                            if (child.Name.Equals(GlobalVariables.strProductsInCmpntsDat[i]))
                            {
                                GlobalVariables.SelectedProducts.Add(child.Name, false);
                                bFlag = true;
                            }
                         }
                        if (!bFlag)
                        {
                            GlobalVariables.SelectedProducts.Add(child.Name, true);
                        }
                    }

                    // The root node is never added, only groups and sub-products.
                    var childrenOfChild = child.Children;
                    foreach (var childOfChild in childrenOfChild)
                    {
                        string strFullPath = child.Name + "\\";
                        bFlag = false;
                        if (childOfChild.IsChecked == true)
                        {
                            strFullPath = strFullPath+ childOfChild.Name;
                            //Show Footprint dialog if any allegro product is selected to install
                            if (childOfChild.Name.Equals("Allegro Design Authoring CIS") || childOfChild.Name.Equals("OrCAD Capture CIS") ||
                                childOfChild.Name.Equals("OrCAD PCB Designer") || childOfChild.Name.Equals("OrCAD PSpice Designer") ||
                                childOfChild.Name.Equals("Allegro PCB Librarian") || childOfChild.Name.Equals("Allegro PCB Editor Router and SI"))
                            {
                                GlobalVariables.ShowFootPrintDlg = true;
                            }

                            for (int i = 0; GlobalVariables.strProductsInCmpntsDat != null && i < GlobalVariables.strProductsInCmpntsDat.Length; i++)
                            {
                                if (strFullPath.Equals(GlobalVariables.strProductsInCmpntsDat[i]))
                                {
                                    GlobalVariables.SelectedProducts.Add(strFullPath, false);
                                    bFlag = true;
                                }
                            }
                            if (!bFlag)
                            {
                                GlobalVariables.SelectedProducts.Add(strFullPath, true);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Writes Y or N under the State section's CONFIGURE_FIREWALL key, following the checkbox.
        /// </summary>
        private void SaveInstallationTypeAndFirewallConfiguration()
        {
            if (AllowFirewall.IsChecked == true)
            {
                Utilities.UpdateSilentINIFile("State", "CONFIGURE_FIREWALL", "Y");
                    
            }
            else
            {
                Utilities.UpdateSilentINIFile("State", "CONFIGURE_FIREWALL", "N");
            }

        }

        private void CustomSettingNextBtnClickCB(object sender, RoutedEventArgs e)
        {
            // In maintenance mode a low-space warning appears, and the user can still go on by
            // answering Yes; any other answer stays on this page.
            if (GlobalVariables.bIsMaintenanceMode)
            {
                if (!Utilities.CheckIfDriveHasEnoughSpace())
                {
                    // The required space in the message is MediaSize divided by 1024^3, times 2.5,
                    // rounded to two decimal places.
                    double SpaceNeeded = GlobalVariables.MediaSize / (1024 * 1024 * 1024) * 2.5;
                    SpaceNeeded = Math.Round(SpaceNeeded, 2);
                    if (DMMessageBox.Show(String.Format(Constants.NOT_ENOUGH_SPACE_AVAILABLE_INSTALLATION_DIR_MAINTENANCE_MODE, SpaceNeeded.ToString()), Constants.WINDOW_TITLE, DMMessageBoxButton.YesNo, DMMessageBoxImage.Question, false) != MessageBoxResult.Yes)
                    {
                        return;
                    }
                }
            }
            //Create Silent INI file
            if (!GlobalVariables.bIsSilentIniCreated)
            {
                // The silent INI file must exist before the firewall key and product list are
                // written to it below.
                Utilities.CreateSilentINIFile();
            }
            
            // Refreshes SelectedProducts and ShowFootPrintDlg before the INI product update and
            // the dialog choice that follow.
            SaveSelectedProductList();
            SaveInstallationTypeAndFirewallConfiguration();
            Utilities.UpdateProductsInSilentINIFile();

            //check if a product needing footprints is selected then footprint Dlg will open
            if (GlobalVariables.ShowFootPrintDlg)
            {
                FootPrintViewer footPrint = new FootPrintViewer();
                try
                {
                    footPrint.Show();
                }
                catch (Exception ex)
                {
                    Logger.WriteToLog("FootPrintViewerDlg not shown due to exception occur at CustomSettingNextBtnClickCB: " + ex.Message);
                }
            }
            else
            {
                //[BINGO-50] License Input Dlg Flow
                LicenseInputDlg LicenseDlg = new LicenseInputDlg();
                try
                {
                    LicenseDlg.Show();
                }
                catch (Exception ex)
                {
                    Logger.WriteToLog("LicenseInputDlg not shown due to exception occur at CustomSettingNextBtnClickCB: " + ex.Message);
                }
                // Cleared after the license dialog is opened from this page rather than from the
                // basic settings page.
                GlobalVariables.LicenseInputLaunchedThroughbasic = false;
            }
            this.Close();
        }

        /// <summary>
        /// Ends the whole process with exit code 0, not only this window.
        /// </summary>
        private void Close_MouseLeftButtonClick(object sender, RoutedEventArgs e)
        {
            Environment.Exit(0);
            System.Windows.Application.Current.Shutdown();
        }

        private void Minimize_MouseLeftButtonClick(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Shows the description of the tree node that was just selected.
        /// </summary>
        private void tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            ProductsViewModel productsViewModel;
            productsViewModel = e.NewValue as ProductsViewModel;
            ProductDescription.Text = productsViewModel.Desription;
        }

        /// <summary>
        /// Enables Next when any group or sub-product is checked and disables it otherwise,
        /// including for an empty tree. Each break leaves only its innermost loop, but once bFlag
        /// is true the button stays enabled.
        /// </summary>
        private void EnableDisableNextBtn()
        {
            List<ProductsViewModel> trvItems = (List<ProductsViewModel>)tree.ItemsSource;
            
            bool bFlag = false;
            foreach (var parent in trvItems)
            {
                var children = parent.Children;
                foreach (var child in children)
                {
                    if (child.IsChecked == true)
                    {

                        CustomSettingNextBtn.IsEnabled = true;
                        bFlag = true;
                        break;
                    }

                    var childrenOfChild = child.Children;
                    foreach (var childOfChild in childrenOfChild)
                    {

                        if (childOfChild.IsChecked == true)
                        {

                            CustomSettingNextBtn.IsEnabled = true;
                            bFlag = true;
                            break;
                        }
                    }
                }
            }
            if (!bFlag)
            {
                CustomSettingNextBtn.IsEnabled = false;
            }
        
        }
        /// <summary>
        /// Lets the user pick a control file; on OK its path is stored globally and shown with a
        /// tooltip. IsFileSelected starts true and only Cancel clears it, so every other result
        /// also goes on to process the control file at the current path.
        /// </summary>
        private void BrowseControlFileFolderBtnClick(object sender, RoutedEventArgs e)
        {
            Logger.WriteToLog("opening BrowseControlFileFolderBtnClick");
            Forms.OpenFileDialog FolderBrowseDialog = new Forms.OpenFileDialog();
            FolderBrowseDialog.FileName  = ControlFileDirPath.Text;
            Forms.DialogResult result = FolderBrowseDialog.ShowDialog();
            bool IsFileSelected = true;
            switch (result)
            {
                case Forms.DialogResult.OK:
                    string fileName = FolderBrowseDialog.FileName;
                    GlobalVariables.strControlFilepath = fileName;
                    ControlFileDirPath.Text = fileName;
                    ControlFileDirPath.ToolTip = fileName;
                    Logger.WriteToLog("ControlFileDirPath folder changed to " + ControlFileDirPath.Text);
                   
                    break;
                case Forms.DialogResult.Cancel:
                    IsFileSelected = false;
                    break;
            }
            if (IsFileSelected)
            {
                Logger.WriteToLog("Processing Control File");
                // The product map is built before the control file is read, and the tree is
                // updated from the result.
                Utilities.CreateControlFileProductMap();
                Utilities.ReadControlFile();
                SelectProductsOnTree();
            }
        }

        /// <summary>
        /// Checks each sub-product whose "Group\Name" path is in ListproductOnCD and unchecks every
        /// other one. It works on the tree stored by CreateProductList. If that list is null or
        /// empty, the tree is left as it is, but the Next button is still refreshed.
        /// </summary>
        private void SelectProductsOnTree()
        {
            if (GlobalVariables.ListproductOnCD != null && GlobalVariables.ListproductOnCD.Count > 0 && GlobalVariables.TreeProductList != null)
            {
                List<ProductsViewModel> PlatformList = GlobalVariables.TreeProductList;
                foreach (var parent in PlatformList)
                {
                    var children = parent.Children;
                    string strProductCathegory= string.Empty;
                    foreach (var child in children)
                    {
                        strProductCathegory = child.Name + "\\";
                        var subProducts = child.Children;
                        foreach (var subProduct in subProducts)
                        {
                            string strtemp = strProductCathegory + subProduct.Name;
                            if (GlobalVariables.ListproductOnCD.Contains(strtemp))
                            {
                                // Setting IsChecked through the property runs SetIsChecked, so the
                                // group and root states are recomputed at once.
                                subProduct.IsChecked = true;
                            }
                            else
                            {
                                subProduct.IsChecked = false;
                            }
                        }
                    }
                }
            }
            EnableDisableNextBtn();
        }

        /// <summary>
        /// Re-evaluates the Next button after each click on a tree item.
        /// </summary>
        private void TreeItem_Click(object sender, RoutedEventArgs e)
        {
             EnableDisableNextBtn();
        }

        private void Hyperlink_RequestNavigateInstHelp(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // Opens the help address with the system's default handler.
                System.Diagnostics.Process.Start(GlobalVariables.INSTALLATION_HELP_URL);
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Error in launching Instalalltion Help: " + ex.Message);
            }
            finally
            {
                // Marking the event handled in finally stops WPF from also trying to navigate,
                // even when the launch fails.
                e.Handled = true;
            }
        }

        private void Hyperlink_RequestNavigateSysReq(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(GlobalVariables.SYSTEM_REQUIREMENT_URL);
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Error in launching System Requirement: " + ex.Message);
            }
            finally
            {
                e.Handled = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Starts with the select-all root's description, the same text given in
            // CreateProductList.
            ProductDescription.Text = "Install all Allegro Products";
        }

    }

    /// <summary>
    /// A node of the product checkbox tree. IsChecked is tri-state: true, false, or null for a
    /// group whose children differ. Changes flow down to children and up through Parent.
    /// </summary>
    public class ProductsViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Set only by Initialize; it stays null for the root and for any node built before
        /// Initialize runs.
        /// </summary>
        ProductsViewModel Parent;

        /// <summary>
        /// Builds the select-all root with one child per ProductsList entry, and each of those with
        /// its sub-products. It links parents, then marks the products already in SelectedProducts,
        /// and stores the result in TreeProductList for SelectProductsOnTree.
        /// </summary>
        public static List<ProductsViewModel> CreateProductList()
        {          
            string strGroupName = string.Empty, strGroupDes = string.Empty;
            strGroupName = "OrCAD and Allegro Products";
            strGroupDes = "Install all Allegro Products";
            ProductsViewModel Selectall = new ProductsViewModel(strGroupName, strGroupDes)
            {
                IsInitiallySelected = true
            };
            ProductsViewModel itemprodgroup = null;
            foreach (var item in GlobalVariables.ProductsList)
            {
                Dictionary<string, string> productGroup = item.Key;
                // Each key dictionary holds one heading, so this loop creates exactly one group
                // node; with more entries, only the last would be kept.
                foreach (var prdGrp in productGroup)
                {
                    itemprodgroup = new ProductsViewModel(prdGrp.Key, prdGrp.Value);
                }
                Dictionary<string, string> groupSubProducts = item.Value;
                
                foreach (var child in groupSubProducts)
                {
                    itemprodgroup.Children.Add(new ProductsViewModel(child.Key,child.Value ));
                }
                if (itemprodgroup != null)
                {
                    Selectall.Children.Add(itemprodgroup);
                }
            }

            // Parent links must exist before the IsChecked and IsEnabled assignments below, or the
            // changes would not flow up to the groups and the root.
            Selectall.Initialize();

            //should mark the products selected in uninstall flow.
            if (GlobalVariables.SelectedProducts != null && GlobalVariables.SelectedProducts.Count > 0)
            {
                var selectedList = Selectall.Children;               
                foreach (var platform in selectedList)
                {
                    string strtemp = string.Empty;
                    strtemp = platform.Name + "\\";
                    var subProducts = platform.Children;
                    foreach (var subProduct in subProducts)
                    {
                        string strPrd = strtemp + subProduct.Name;
                        // Each entry is compared with the sub-product's full path; a match checks
                        // it, and a false value (installed product) also locks it.
                        foreach (KeyValuePair<string, bool> keyValue in GlobalVariables.SelectedProducts)
                        {
                            if (keyValue.Key.Equals(strPrd))
                            {
                                //Check and mark the prodcut on the tree
                                subProduct.IsChecked = true;
                                // Disabling through the property also asks the parent group to
                                // recompute its check state.
                                if (keyValue.Value == false)
                                {
                                    //disable the selection on the products software and spp
                                    subProduct.IsEnabled = false;
                                }
                            }
                        }
                    }
                }
            }
            // The list is kept globally so later control-file processing can change the same node
            // objects shown in the tree.
            GlobalVariables.TreeProductList = new List<ProductsViewModel>() { Selectall };
            
            return GlobalVariables.TreeProductList;
        }
        private ProductsViewModel(string name, string desc)
        {
            this.Name = name;
            this.Desription = desc;
            this.Children = new List<ProductsViewModel>();
        }

        void Initialize()
        {
            foreach (ProductsViewModel child in this.Children)
            {
                child.Parent = this;
                child.Initialize();
            }
        }

        public List<ProductsViewModel> Children { get; private set; }

        public bool IsInitiallySelected { get; private set; }

        public string Name { get; private set; }

        public string Desription { get; private set; }

        /// <summary>
        /// Starts unchecked; null means the node's children are mixed.
        /// </summary>
        bool? bIsChecked = false;
        public bool? IsChecked
        {
            get { return bIsChecked; }
            set { this.SetIsChecked(value, true, true); }
        }

        bool? bIsEnable = true;
        public bool? IsEnabled
        {
            get { return bIsEnable; }
            set { this.SetIsEnable(value, true, true); }
        }
        /// <summary>
        /// Returns at once when the value is unchanged, which ends the recursion. A non-null value
        /// is pushed to all descendants, and the parent then re-checks its own state.
        /// </summary>
        void SetIsEnable(bool? value, bool updateChildren, bool updateParent)
        {
            if (value == this.bIsEnable) return;

            this.bIsEnable = value;

            if (updateChildren && this.bIsEnable.HasValue)
                this.Children.ForEach(c => c.SetIsEnable(this.bIsEnable, true, false));

            if (updateParent && this.Parent != null)
                this.Parent.VerifyCheckState();

            this.OnPropertyChanged("IsEnabled");
        }
        /// <summary>
        /// Returns early when unchanged. A non-null value is pushed down, and disabled children are
        /// forced to true instead of copying the parent. Children are updated with updateParent
        /// false, so parents are not recomputed during the downward pass. Example: checking the
        /// root sets every enabled group and sub-product to true.
        /// </summary>
        void SetIsChecked(bool? value, bool updateChildren, bool updateParent)
        {
            if (value == this.bIsChecked) return;

            this.bIsChecked = value;

            if (updateChildren && this.bIsChecked.HasValue)
            {
                foreach (ProductsViewModel child in this.Children)
                {
                    if (child.IsEnabled == true)
                        child.SetIsChecked(this.bIsChecked, true, false);
                    else
                        child.SetIsChecked(true, true, true);
                }
            }

            if (updateParent && this.Parent != null)
                this.Parent.VerifyCheckState();

            this.OnPropertyChanged("IsChecked");
        }

        /// <summary>
        /// Takes the common IsChecked value of the children, or null if any two differ. For
        /// example, children true and true give true, while true and false give null; no children
        /// also gives null. The result is set without touching children and then flows further up.
        /// </summary>
        void VerifyCheckState()
        {
            bool? state = null;
            for (int i = 0; i < this.Children.Count; ++i)
            {
                bool? current = this.Children[i].IsChecked;
                if (i == 0)
                    state = current;
                else if (state != current)
                {
                    state = null;
                    break;
                }
            }
            this.SetIsChecked(state, false, true);
        }
        /// <summary>
        /// Notifies bindings so the checkbox and enabled state on screen follow the model.
        /// </summary>
        void OnPropertyChanged(string prop)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
