/*
 * Runs a dialog that lets the user narrow the anchor families of a loaded data file by steel,
 * assessment type, hole size and ticked families, and keeps the choices in the Filter of its own
 * project instance. On load it localizes its captions, sorts the families and anchors, fills the
 * steel, size and type lists, restores the stored choices and then builds the family list through
 * doFilter. The steel, type, size and utilisation handlers each rewrite their part of the Filter
 * and call doFilter, which runs the static filter_family over all families, refills the list view
 * and updates the selected-products count. Family ticks only rebuild the ticked IDs and the count.
 * The formload flag keeps the filter toggle from being switched on or off automatically until
 * loading ends. Calculate hands the Filter to the parent window and starts its calculation only
 * when some criterion is set and the count is not zero.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ZALDETIX.Project;

namespace ZALDETIX
{
    /// <summary>
    /// Description for AnchorsFilter.
    /// </summary>
    public partial class AnchorsFilter
    {
      
        /// <summary>
        /// Project state edited by this dialog. The constructor replaces this initial instance with
        /// one built from the caller's project.
        /// </summary>
        public ZALDETIX.Project.Base projectdata = new ZALDETIX.Project.Base();
        private System.Windows.Forms.ImageList myImages = new System.Windows.Forms.ImageList();
        private CheckBox MechanicalLbl = new CheckBox();
        private CheckBox ChemicalLbl = new CheckBox();
        private CheckBox CeLbl = new CheckBox();
        private CheckBox NoneLbl = new CheckBox();
        private CheckBox ddlSizeLbl = new CheckBox();
        /// <summary>
        /// These initial texts are replaced with other keys when the window loads, so the message
        /// boxes use the values set in winAnchorsFilter_Loaded.
        /// </summary>
        private string noResultsMsg = Helper.Helper.getWords("500");
        private string noResultsCapt = Helper.Helper.getWords("501");
        /// <summary>
        /// True from construction until the end of winAnchorsFilter_Loaded. While it is set,
        /// doFilter and FamilySelection leave the filter toggle alone, so restoring stored choices
        /// cannot switch it.
        /// </summary>
        internal bool formload = true;

        /// <summary>
        /// Needs the data file, the owning main window and the current project. Calculate calls
        /// back into the main window later.
        /// </summary>
        public AnchorsFilter(MU.Data.Datafile mud, MainWindow mw, ZALDETIX.Project.Base project)
        {
            InitializeComponent();
            // Builds a new Base from the caller's project and then assigns the caller's Filter to
            // it, so the dialog reads and writes that Filter.
            this.projectdata = new ZALDETIX.Project.Base(project);
            this.projectdata.Filter = project.Filter;
            this.mudata = mud;
            this._parent = mw;

            // The window icon is loaded from a file in the unpack directory, so the file is
            // extracted first if it is not there yet.
            if (!System.IO.File.Exists(Helper.Helper.MUunpackDirectory + "icon.ico"))
            {
                Helper.Helper.ExtractIcon("ZALDETIX", Helper.Helper.MUunpackDirectory, 3);
            }
            Icon = BitmapFrame.Create(new Uri(Helper.Helper.MUunpackDirectory + "icon.ico", UriKind.Absolute));
        }

        public MainWindow _parent;
        public bool isDebug = false;
        public MU.Data.Datafile mudata;
        List<MU.Data.Anchor> AllAnchors;
        List<MU.Data.Family> AllFamilies;
        private string FilterStatusActiveLbl = "";
        private string FilterStatusInactiveLbl = "";
        private string Message = "";
        private string MessageCaption = "";


        /// <summary>
        /// Runs once when the window loads. Localized captions are set first, because
        /// populateSizeList reads the caption of ddlSizeLbl for its first entry.
        /// </summary>
        private void winAnchorsFilter_Loaded(object sender, RoutedEventArgs e)
        {
            this.grpClearenceHole.Header = Helper.Helper.getWords("149");
            this.grpFamily.Header = Helper.Helper.getWords("479");
            this.grpTypeOfSteel.Header = Helper.Helper.getWords("123");
            this.grpUtilisation.Header = Helper.Helper.getWords("144");
            this.btnClose.Content = Helper.Helper.getWords("34");
            this.btnReset.Content = Helper.Helper.getWords("370");
            this.Title = Helper.Helper.getWords("124");
            this.comUtil.Items.Clear();
            this.comUtil.Items.Add(Helper.Helper.getWords("146"));
            this.comUtil.Items.Add(Helper.Helper.getWords("147"));
            this.comUtil.Items.Add(Helper.Helper.getWords("148"));
            this.grpType.Header = Helper.Helper.getWords("235");
            this.btnCalculate.Content = Helper.Helper.getWords("8");
            this.FilterStatusActiveLbl = Helper.Helper.getWords("474");
            this.FilterStatusInactiveLbl = Helper.Helper.getWords("475");
            this.Message = Helper.Helper.getWords("478");
            this.MessageCaption = Helper.Helper.getWords("124");
            this.ddlSizeLbl.Content = Helper.Helper.getWords("651");
            this.noResultsMsg = Helper.Helper.getWords("652");
            this.noResultsCapt = Helper.Helper.getWords("653");

            // Calculate is offered only when the main window's own Calculate button is enabled.
            btnCalculate.IsEnabled = (_parent.btnCalculate.IsEnabled);

            // AllFamilies refers to the data file's list itself, so this sort also reorders
            // mudata.families.
            this.AllFamilies = mudata.families;
            this.AllFamilies.Sort((j1, j2) => j1.Sort.CompareTo(j2.Sort));
            // Flattens the anchors of every family into one list, sorted by Df, so
            // populateSizeList adds its sizes in ascending order.
            AllAnchors = mudata.families.SelectMany(x => x.anchors).ToList();
            AllAnchors.Sort((j1, j2) => j1.Df.CompareTo(j2.Df));

            this.lblStatusFilterText.Content = Helper.Helper.getWords("471");
            this.lblSelectedProductsText.Content = Helper.Helper.getWords("473");
            this.chkFilterActive.Content = Helper.Helper.getWords("796");
            // The order matters. The choice lists must exist before restoreFilterCheck ticks them.
            // doFilter must build lstFamily before restoreFamiliesCheck can tick its rows.
            // formload is cleared only after all of this.
            populateSteelList(AllFamilies);
            populateSizeList(AllAnchors);
            populateTypeList();
            restoreFilterCheck();
            doFilter();
            restoreFamiliesCheck();
            formload = false;

        }

        /// <summary>
        /// Backing list of the family list view. Its rows are rebuilt in place, which is why the
        /// view is refreshed after each change.
        /// </summary>
        List<FamilyView> families = new List<FamilyView>();
        /// <summary>
        /// Rebuilds the family rows from the given families, keeping their order. Each row carries
        /// the family ID, formatted without decimals, as its tag. FamilySelection and
        /// restoreFamiliesCheck compare that tag with Filter.FamilyID.
        /// </summary>
        private void populateFamiliesList(IEnumerable<MU.Data.Family> Fam)
        {
            families.Clear();
            foreach (MU.Data.Family f in Fam)
            {
                FamilyView family = new FamilyView();
                family.name = f.Anchorname;
                family.type = f.Type;
                // A family with an ImgID of zero or less gets no image. A failure to load the
                // image file is swallowed and leaves that row without a picture.
                if (f.ImgID > 0)
                {
                    try
                    {
                        family.image = new BitmapImage(new Uri(Helper.Helper.MUunpackDirectory + "\\" + f.ImgID.ToString()));
                    }
                    catch (Exception) { }
                }
                family.tag = f.ID.ToString("0");
                families.Add(family);
            }
            // The same list object is assigned each time, so Refresh is needed to make the view
            // read the new rows.
            lstFamily.ItemsSource = families;
            lstFamily.Items.Refresh();
            var gridView = lstFamily.View as GridView;
            if (gridView == null && gridView.Columns.Count < 1) { return; }
            foreach (GridViewColumn column in gridView.Columns)
            {
                // Setting a fixed width and then NaN makes WPF re-measure each auto-sized column
                // against the new rows. Without it, columns keep the width of the old content.
                if (double.IsNaN(column.Width)) { column.Width = 1; }
                column.Width = double.NaN;
            }

        }

        /// <summary>
        /// Offers one steel checkbox per distinct Steel value among the families. The value is
        /// parsed as an index into seven prepared boxes, so it must be an integer from 0 to 6, or
        /// int.Parse or the array index throws. Box 0 gets no caption.
        /// </summary>
        private void populateSteelList(List<MU.Data.Family> AllFam)
        {

            CheckBox[] cb = new CheckBox[7];
            for (int i = 0; i < cb.Length; i++)
            {
                cb[i] = new CheckBox();
                cb[i].Checked += new RoutedEventHandler(steel_Checked);
                cb[i].Unchecked += new RoutedEventHandler(steel_Unchecked);
            }
            cb[1].Content = Helper.Helper.getWords("152");
            cb[5].Content = Helper.Helper.getWords("260");
            cb[4].Content = Helper.Helper.getWords("155");
            cb[6].Content = Helper.Helper.getWords("261");
            cb[2].Content = Helper.Helper.getWords("153");
            cb[3].Content = Helper.Helper.getWords("154");

            // Grouping keeps the first family of each Steel value, so the boxes appear in order of
            // first occurrence in the sorted families.
            var distinctSteel =
                   from family in AllFam
                   group family by family.Steel into g
                   select g.First();
            int count = 0;
            foreach (MU.Data.Family f in distinctSteel)
            {
                lstSteel.Items.Add(cb[int.Parse(f.Steel)]);
                ((System.Windows.Controls.CheckBox)lstSteel.Items[count]).Tag = f.Steel;
                count++;
            }
        }

        /// <summary>
        /// The first entry, with Value "0", means no size restriction. The rest are the distinct
        /// diameters Df truncated to whole millimetres, so Df 12.5 and 12 both give the entry "12
        /// mm".
        /// </summary>
        private void populateSizeList(List<MU.Data.Anchor> AllAnch)
        {
            List<string> Diameters = new List<string>();
            ComboboxItem itemS = new ComboboxItem();
            itemS.Text = ddlSizeLbl.Content.ToString();
            itemS.Value = "0";
            ddlSize.Items.Add(itemS);
            foreach (MU.Data.Anchor a in AllAnch)
            {
                string dia = ((int)a.Df).ToString();
                if (!Diameters.Contains(dia))
                {
                    Diameters.Add(dia);
                    ComboboxItem item = new ComboboxItem();
                    item.Text = dia + " mm";
                    item.Value = dia;
                    ddlSize.Items.Add(item);
                }
            }

            // With no stored size, both combos start at their first entry. This fires their
            // SelectionChanged handlers during load. Otherwise restoreFilterCheck selects the
            // stored entries.
            if (projectdata.Filter.Size.Count <= 0)
            {
                ddlSize.SelectedIndex = 0;
                comUtil.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Adds at most one checkbox for each of the three categories, and only when at least one
        /// family falls in it. The control Name is the key that TypeSelection and
        /// restoreFilterCheck turn into a Filter.Type code.
        /// </summary>
        private void populateTypeList()
        {
            foreach (MU.Data.Family f in AllFamilies)
            {
                if (f.Assessment.Contains("ETAG 020"))
                {
                    CheckBox cbplastic = new CheckBox();
                    cbplastic.Name = "plastic";
                    cbplastic.Content= Helper.Helper.getWords("1231");
                    cbplastic.Checked+=new RoutedEventHandler(type_Checked);
                    cbplastic.Unchecked += new RoutedEventHandler(type_Unchecked);
                    lstType.Items.Add(cbplastic);
                    break ;
                }
            }

            foreach (MU.Data.Family f in AllFamilies)
            {
                if (f.Assessment.Contains("ETAG 001") && f.AnchorType.Contains("Mechanical"))
                {
                    CheckBox cbMechanical = new CheckBox();
                    cbMechanical.Name = "mechanical";
                    cbMechanical.Content = Helper.Helper.getWords("476");
                    cbMechanical.Checked += new RoutedEventHandler(type_Checked);
                    cbMechanical.Unchecked += new RoutedEventHandler(type_Unchecked);
                    lstType.Items.Add(cbMechanical);
                    break;
                }
            }
             foreach (MU.Data.Family f in AllFamilies)
             {
                 if (f.Assessment.Contains("ETAG 001") && f.AnchorType.Contains("Chemical"))
                 {
                     CheckBox cbChemical = new CheckBox();
                     cbChemical.Name = "chemical";
                     cbChemical.Content= Helper.Helper.getWords("477");
                     cbChemical.Checked+=new RoutedEventHandler(type_Checked);
                     cbChemical.Unchecked += new RoutedEventHandler(type_Unchecked);
                     lstType.Items.Add(cbChemical);
                     break;
                 }
             }
        }

        /// <summary>
        /// Stores the chosen index in Filter.Util and refilters. filter_family itself does not read
        /// Util.
        /// </summary>
        private void comUtil_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox util = sender as ComboBox;
            projectdata.Filter.Util = util.SelectedIndex;
            doFilter();
        }

        /// <summary>
        /// Filter.Size holds at most one value. The entry "0" leaves it empty, which means any
        /// size.
        /// </summary>
        private void ddlSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            projectdata.Filter.Size.Clear();
            string SelectedValue = ((ComboboxItem)((ComboBox)sender).SelectedItem).Value;
            
            if (SelectedValue != "0")
            {
               
                projectdata.Filter.Size.Add(SelectedValue);
            }
            else
            {
                projectdata.Filter.Size.Clear();
            }
            doFilter();
        }

        private void type_Unchecked(object sender, RoutedEventArgs e)
        {

            TypeSelection();
        }

        private void type_Checked(object sender, RoutedEventArgs e)
        {
            TypeSelection();
        }

        private void steel_Unchecked(object sender, RoutedEventArgs e)
        {
            SteelSelection();
        }

        private void steel_Checked(object sender, RoutedEventArgs e)
        {
            SteelSelection();
        }
        private void chkFam_Checked(object sender, RoutedEventArgs e)
        {
            FamilySelection();
        }


        /// <summary>
        /// Rebuilds Filter.Steel from every ticked steel box, not just the one that changed, so the
        /// list always matches the boxes.
        /// </summary>
        private void SteelSelection()
        {
            this.projectdata.Filter.Steel.Clear();
            foreach (System.Windows.Controls.CheckBox chk in this.lstSteel.Items)
            {
                if (chk.IsChecked.Value)
                {
                    projectdata.Filter.Steel.Add(chk.Tag.ToString());
                }
            }
            doFilter();
        }

        /// <summary>
        /// Maps each ticked box to its type code. filter_family checks these same three codes.
        /// </summary>
        private void TypeSelection()
        {
            projectdata.Filter.Type.Clear();
            foreach (System.Windows.Controls.CheckBox chk in this.lstType.Items)
            {
                if (chk.IsChecked.Value)
                {
                    if (chk.Name == "plastic") { projectdata.Filter.Type.Add("ETAG 020"); }
                    if (chk.Name == "mechanical") { projectdata.Filter.Type.Add("ETAG 001 M"); }
                    if (chk.Name == "chemical") { projectdata.Filter.Type.Add("ETAG 001 C"); }
                }
            }
            doFilter();
        }
        /// <summary>
        /// Rebuilds Filter.FamilyID from the rows whose chkFam is set. Unlike the other selections
        /// it does not refilter, because doFilter does not hide families by tick. It can switch the
        /// toggle on after loading but never switches it off.
        /// </summary>
        private void FamilySelection() {
            projectdata.Filter.FamilyID.Clear();
            foreach (object ob in lstFamily.Items) {
                if (ob is FamilyView)
                {
                    FamilyView fv = (FamilyView)ob;
                    if (fv.chkFam)
                    {
                        projectdata.Filter.FamilyID.Add(fv.tag);
                    }
                }
            }
            
            if (Is_Filter_Checked() && !formload)
            {
                chkFilterActive.IsChecked = true;
            }
            doCountSelected(AllFamilies);
        }

        private void doFilter()
        {
            // The toggle follows whether any criterion is set. Its handler then updates the status
            // label and Active. While the dialog loads, restoreFilterCheck sets it from the stored
            // Active instead.
            if (Is_Filter_Checked() && !formload)
            {
                chkFilterActive.IsChecked = true;
            }
            else if (!formload)
            {
                chkFilterActive.IsChecked = false;
            }
            // The families are re-sorted by Sort and copied to a list, because filter_family takes
            // a List.
            IEnumerable<MU.Data.Family> tempFamilies = this.AllFamilies.OrderBy(x => x.Sort);
            List<MU.Data.Family> FamEnumerable = tempFamilies.ToList();
            // filterSingleFam is false here, so ticked families do not hide others. They only drive
            // the count and the calculation.
            tempFamilies = filter_family(projectdata.Filter, FamEnumerable, AllAnchors,false).Family;
            // The old rows are cleared and the view refreshed before the list is rebuilt from the
            // filtered families.
            families.Clear();
            lstFamily.Items.Refresh();
            populateFamiliesList(tempFamilies);
            doCountSelected(tempFamilies);
        }

       /// <summary>
       /// Applies the criteria of filterproject in turn. Size picks the anchors whose range fits
       /// the chosen hole and the families that own them. When filterSingleFam is set and some
       /// families are ticked, it returns just those families right after the size step. Otherwise
       /// steel, then type, then the size families narrow the list, each step sorted by Sort. The
       /// returned Anchor list holds the size-matched anchors only, and is empty when no size is
       /// chosen.
       /// </summary>
       public static FilterResult filter_family(ZALDETIX.Project.Filter filterproject, List<MU.Data.Family> fam, List<MU.Data.Anchor> AllAnchors, bool filterSingleFam) 
        {
            FilterResult myresult = new FilterResult();
            IEnumerable<MU.Data.Family> tempFamilies = fam;
            List<int> usedFamily = new List<int>();
            List<MU.Data.Family> reduceFam = new List<MU.Data.Family>();
            List<MU.Data.Anchor> reducedAnchors= new List<MU.Data.Anchor>();
            if (filterproject.Size.Count > 0)
            {
                foreach (string myfilterSize in filterproject.Size)
                {
                    // Each stored size must be an integer string, as populateSizeList writes, or
                    // int.Parse throws.
                    int myint = int.Parse(myfilterSize);

                    foreach (MU.Data.Anchor anchor in AllAnchors)
                    {
                        // Keeps an anchor when the chosen hole size lies between its larger of
                        // Dnom and D plus 0.1, and its Df. For example, with Dnom 10, D 8 and Df
                        // 12, sizes 11 and 12 match, while 10 does not, because 10.1 exceeds it.
                        if (Math.Max(anchor.Dnom, anchor.D) + 0.1m <= myint && myint <= anchor.Df)
                        {
                            reducedAnchors.Add(anchor);
                        }
                    }

                }
                // usedFamily may list a family several times, once per matching anchor. That does
                // no harm to the Contains test below.
                foreach (MU.Data.Anchor anchor in reducedAnchors)
                {
                    usedFamily.Add(anchor.FamilyID);
                }



            }
            
            // Ticked families here replace every other family criterion. They keep the order of
            // fam. The Anchor list is still only the size matches and is not reduced to these
            // families.
            if (filterproject.FamilyID.Count > 0 & filterSingleFam)
            {
                foreach (MU.Data.Family family in tempFamilies)
                {
                    if (filterproject.FamilyID.Contains(family.ID.ToString("0")))
                    {
                        reduceFam.Add(family);
                    }
                }
                myresult.Family= reduceFam.ToList();
                myresult.Anchor = reducedAnchors.ToList();
                return myresult;
  
            }
            if (filterproject.Steel.Count > 0)
            {
                tempFamilies = (from x in tempFamilies
                                where filterproject.Steel.Contains(x.Steel)
                                orderby x.Sort
                                select x);
            }
            // A family passes when it fits any one of the chosen categories. For example, with
            // codes ETAG 020 and ETAG 001 C chosen, a mechanical ETAG 001 family is dropped.
            if (filterproject.Type.Count > 0)
            {
                tempFamilies = (from x in tempFamilies
                                where (filterproject.Type.Contains("ETAG 020") && x.Assessment.Contains("ETAG 020"))
                                   || (filterproject.Type.Contains("ETAG 001 M") && x.Assessment.Contains("ETAG 001") && x.AnchorType.Contains("Mechanical"))
                                   || (filterproject.Type.Contains("ETAG 001 C") && x.Assessment.Contains("ETAG 001") && x.AnchorType.Contains("Chemical"))
                                orderby x.Sort
                                select x);
            }

            // For example, with size 12, an anchor of family 3 with Dnom 10, D 8 and Df 12
            // matches, while one of family 5 with Dnom 12, D 12 and Df 14 does not, since 12.1
            // exceeds 12. Only family 3 stays.
            if (filterproject.Size.Count > 0)
            {
                tempFamilies = (from y in tempFamilies
                                where usedFamily.Contains(y.ID)   
                               
                                orderby y.Sort
                                select y);
            }

           
            myresult.Family = tempFamilies.ToList();
            myresult.Anchor = reducedAnchors.ToList();
            return myresult;
        }

        /// <summary>
        /// Ticks the controls that match the stored Filter and sets the toggle and status label
        /// from the stored Active flag. The size and utilisation combos are selected last, which
        /// fires their refilter handlers.
        /// </summary>
        private void restoreFilterCheck()
        {

            foreach (CheckBox chk in lstSteel.Items)
            {
                if (projectdata.Filter.Steel.Contains(chk.Tag.ToString())) { chk.IsChecked = true; }
            }
            foreach (CheckBox chk in lstType.Items)
            {
                // Detaching type_Checked while ticking keeps each tick from rebuilding Filter.Type
                // from the boxes restored so far, which would drop stored types not yet ticked.
                // TypeSelection then runs once for all of them.
                chk.Checked -= new RoutedEventHandler(type_Checked);
                if (projectdata.Filter.Type.Contains("ETAG 020") && chk.Name=="plastic"){chk.IsChecked = true; }
                else if (projectdata.Filter.Type.Contains("ETAG 001 M") && chk.Name == "mechanical") { chk.IsChecked = true; }
                else if (projectdata.Filter.Type.Contains("ETAG 001 C") && chk.Name == "chemical") { chk.IsChecked = true; }
                chk.Checked += new RoutedEventHandler(type_Checked);
            }
            TypeSelection();

            // The toggle is shown as active only when the stored Active flag is set and the toggle
            // is enabled. Otherwise it is shown off with the red inactive label.
            if (projectdata.Filter.Active == true && chkFilterActive.IsEnabled == true)
            {
                chkFilterActive.IsChecked = true;
                this.lblStatusFilter.Content = FilterStatusActiveLbl;
                this.lblStatusFilter.Foreground = Brushes.Green;

            }
            else
            {
                chkFilterActive.IsChecked = false;
                this.lblStatusFilter.Content = FilterStatusInactiveLbl;
                this.lblStatusFilter.Foreground = Brushes.Red;
            }
            if (projectdata.Filter.Util > 0)
            {
                comUtil.SelectedIndex = projectdata.Filter.Util;
            }
            if (projectdata.Filter.Size.Count > 0)
            {
                // Selects the entry whose Value equals the first stored size, the only one
                // ddlSize_SelectionChanged ever stores.
                ComboboxItem myitem = ddlSize.Items.OfType<ComboboxItem>().FirstOrDefault(x => x.Value == projectdata.Filter.Size[0]);
                ddlSize.SelectedIndex = ddlSize.Items.IndexOf(myitem);

            }



        }
        /// <summary>
        /// Ticks the family rows whose tag is among the stored family IDs. It must run after
        /// doFilter has built the rows. Any exception is swallowed, leaving the rows unticked.
        /// </summary>
        private void restoreFamiliesCheck()
        {
            try
            {
                if (projectdata.Filter.FamilyID.Count > 0)
                {
                    foreach (FamilyView fv in lstFamily.Items)
                    {
                        if (projectdata.Filter.FamilyID.Contains(fv.tag)) { fv.chkFam = true; }
                    }
                }

            }
            catch (Exception) { }
        }

        /// <summary>
        /// Switching the toggle on sets Active only when some criterion exists. Otherwise the
        /// toggle reverts to off and an information message is shown. Switching it off always
        /// clears Active. The button colour and caption show the action that is now available.
        /// </summary>
        private void chkFilterActive_CheckedChanged(object sender, EventArgs e)
        {
            if (chkFilterActive.IsChecked.Value)
            {
                if (Is_Filter_Checked())
                {
                    projectdata.Filter.Active = true;
                    this.lblStatusFilter.Content = FilterStatusActiveLbl;
                    this.lblStatusFilter.Foreground = Brushes.Green;
                    this.chkFilterActive.Background = Brushes.Red;
                    this.chkFilterActive.Content = Helper.Helper.getWords("567");



                }
                else
                {
                    chkFilterActive.IsChecked = false;

                    System.Windows.Forms.MessageBox.Show(Message, MessageCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    this.lblStatusFilter.Content = FilterStatusInactiveLbl;
                    this.lblStatusFilter.Foreground = Brushes.Red;
                    this.chkFilterActive.Background = Brushes.LimeGreen;
                    this.chkFilterActive.Content = Helper.Helper.getWords("470");
                }

            }
            else
            {
                projectdata.Filter.Active = false;
                this.lblStatusFilter.Content = FilterStatusInactiveLbl;
                this.lblStatusFilter.Foreground = Brushes.Red;
                this.chkFilterActive.Background = Brushes.LimeGreen;
                this.chkFilterActive.Content = Helper.Helper.getWords("470");

            }

        }
        /// <summary>
        /// True when any of the four criterion lists has an entry. Util and Active are not
        /// considered.
        /// </summary>
        private bool Is_Filter_Checked()
        {
            if (projectdata.Filter.FamilyID.Count == 0 && projectdata.Filter.Size.Count == 0 && projectdata.Filter.Steel.Count == 0 && projectdata.Filter.Type.Count == 0)
            {
                return false;
            }
            else { return true; }
        }
       
        /// <summary>
        /// The label shows how many families the list currently shows, or, once any family is
        /// ticked, how many are ticked.
        /// </summary>
        private void doCountSelected(IEnumerable<MU.Data.Family> Fam)
        {
            int countdia;
            countdia = 0;
            foreach (MU.Data.Family myfamily in Fam)
            {
                if (projectdata.Filter.Size.Count> 0 && projectdata.Filter.FamilyID.Count == 0)
                {
                    countdia = countdia + AllAnchors.Where(x => myfamily.ID == x.FamilyID)
                                                      .Where(x => projectdata.Filter.Size.Contains(x.Df.ToString("0"))).Count() ;
                }
                       else if (projectdata.Filter.Size.Count > 0 && projectdata.Filter.FamilyID.Count > 0)
                       {
                           countdia = countdia + AllAnchors.Where(x => myfamily.ID == x.FamilyID)
                                                              .Where(x => projectdata.Filter.Size.Contains(x.Df.ToString("0")))
                                                              .Where(x => projectdata.Filter.FamilyID.Contains(x.ID.ToString("0"))).Count();
                       }
                       else if (projectdata.Filter.Size.Count == 0 && projectdata.Filter.FamilyID.Count > 0)
                       {
                           countdia = countdia + AllAnchors.Where(x => myfamily.ID == x.FamilyID)
                                                              .Where(x => projectdata.Filter.FamilyID.Contains(x.FamilyID.ToString("0"))).Count();
                       }
                       else {
                           countdia = countdia + AllAnchors.Where(x => myfamily.ID == x.FamilyID).Count();
    
                       }
            }
            if (projectdata.Filter.FamilyID.Count == 0)
            {
                lblSelectedProducts.Content = lstFamily.Items.Count.ToString();
            }
            else
            {
                lblSelectedProducts.Content = projectdata.Filter.FamilyID.Count.ToString();
            }

        }

        /// <summary>
        /// Unticking and then ticking the toggle makes its handler run the on path again, so Active
        /// is set from the current criteria before the check below. The button is disabled while
        /// the main window calculates.
        /// </summary>
        private void btnCalculate_Click(object sender, EventArgs e)
        {
            chkFilterActive.IsChecked = false;
            chkFilterActive.IsChecked = true;
            btnCalculate.IsEnabled = false;
            if (Is_Filter_Checked() && filterResultsNotEmpty() )
            {
                // The main window gets this dialog's Filter before its own calculation is started.
                this._parent.projectData.Filter = this.projectdata.Filter;
                this._parent.btnCalculate_Click(null, null);
            }
            btnCalculate.IsEnabled = true;
        }
        /// <summary>
        /// Reads the count label that doCountSelected writes as a string. A count of "0" shows the
        /// no-results message and returns false, so callers get the message as a side effect.
        /// </summary>
        private bool filterResultsNotEmpty() {
            
            if("0".Equals(lblSelectedProducts.Content)){
                System.Windows.Forms.MessageBox.Show(noResultsMsg, noResultsCapt, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;}
            else{ return true;}
        }

        /// <summary>
        /// With an active filter but no criteria left, the toggle is switched off before closing.
        /// When the count is zero, the message is shown and closing is cancelled only if
        /// DialogResult holds a value. A plain Close with no DialogResult still proceeds.
        /// </summary>
        private void winAnchorsFilter_Closing(object sender, CancelEventArgs e)
        {
            bool? DResult = this.DialogResult;

            if (projectdata.Filter.Active)
            {
                if (!Is_Filter_Checked())
                {
                    chkFilterActive.IsChecked = false;
                    chkFilterActive.Content = Helper.Helper.getWords("470");
                }
                if (!filterResultsNotEmpty()) 
                {
                    if (DResult.HasValue && DResult == this.DialogResult.Value) { e.Cancel = true; }
                }
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Unticking the boxes and resetting the combos each fire their handlers and refilter. The
        /// lists are then cleared outright, Util and Active are reset, and doFilter runs once more
        /// on the empty Filter.
        /// </summary>
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            foreach(object ob in lstFamily.Items){
                if(ob is FamilyView){
                    FamilyView fv = (FamilyView)ob;
                    if(fv.chkFam){
                        fv.chkFam=false;
                    }                
                }}
            foreach (CheckBox chk in lstSteel.Items)
            {

                if (chk.IsChecked.Value) { chk.IsChecked = false; }
            }
            foreach (CheckBox chk in lstType.Items)
            {

                if (chk.IsChecked.Value) { chk.IsChecked = false; }
            }

            ddlSize.SelectedIndex = 0;
            comUtil.SelectedIndex = 0;
            chkFilterActive.IsChecked = false;
            projectdata.Filter.FamilyID.Clear();
            projectdata.Filter.Size.Clear();
            projectdata.Filter.Steel.Clear();
            projectdata.Filter.Type.Clear();
            projectdata.Filter.Util = 0;
            projectdata.Filter.Active = false;
            doFilter();

        }

        /// <summary>
        /// Result of filter_family: the families that passed and the anchors that matched the
        /// chosen size.
        /// </summary>
        public class FilterResult 
        {
            public List<MU.Data.Family> Family { get; set; }
            public List<MU.Data.Anchor> Anchor { get; set; }
         }
       /// <summary>
       /// Entry of the size combo. ToString returns Text, so the combo shows the caption, while
       /// Value holds the size string, or "0" for no restriction.
       /// </summary>
       public class ComboboxItem
        {
            public string Text { get; set; }
            public string Value { get; set; }
            public override string ToString()
            {
                return Text;
            }
        }
    }
}
