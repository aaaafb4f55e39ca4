/*
 * Sorts calculation results into three grids (unsuitable, approved and rejected), puts translated
 * text on the window, and answers a click on a cell either by building a long PDF report through
 * an external engine or by opening a copy of a stored PDF. The constructor only stores the shared
 * data, and the Loaded event then runs LoadData followed by TranslateForm. Each grid's selection
 * handler marks the clicked row with an arrow image and passes the row and its column header to
 * SelectPdf. SelectPdf chooses between BuildPdf and showPDF by matching that header against the
 * same translated words TranslateForm set, so the headers must be translated before a click can do
 * anything.
 */
using MU.Data;
using ZALDETIX.Project;
using ZALDETIX.Properties;
using MUF.ACP.Calculate;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CommonData;

using Newtonsoft.Json;

namespace ZALDETIX {
    public partial class OutputGrid:Window {
        /// <summary>
        /// Every result handed to the window; LoadData copies each one into exactly one of the
        /// three lists below.
        /// </summary>
        public List<ResultDataView> resultData;
        public List<ResultDataView> approvedAnchors;
        public List<ResultDataView> rejectedAnchors;
        public List<ResultDataView> unsuitableAnchors;
        public Base projectData;
        public MUF.Calculate.Calculate calculate;
        /// <summary>
        /// The constructor replaces this list with its argument, so the initial empty list is only
        /// seen before construction finishes.
        /// </summary>
        public List<MUF.Calculate.Calculate> E020calculates = new List<MUF.Calculate.Calculate>();
        public List<MUF.ACP.Calculate.Calculate> E001calculates = new List<MUF.ACP.Calculate.Calculate>();
        public ZALDETIXData mdbData;
        public ZALDETIX.Graphics3D.BaseGraphics graphics;
        public Family selectedFamily;
        public Anchor selectedAnchor;
        public Assortment selectedAssortment;
        public ProgramData sqliteData;
        /// <summary>
        /// The size of the 3D control, passed on to graphics.TakeScreen when the installation
        /// picture is captured.
        /// </summary>
        public int glcontrolWidth;
        public int glcontrolHeight;
        
        public OutputGrid(List<ResultDataView> result, Base project, 
                          ZALDETIXData dbData, ProgramData dbSQLite,
                          List<MUF.Calculate.Calculate> E020calculates,
                          List<MUF.ACP.Calculate.Calculate> E001calculates,
                          int glWidth, int glHeight, ZALDETIX.Graphics3D.BaseGraphics grp) {
            this.InitializeComponent();
            this.resultData = result;
            this.projectData = project;
            this.mdbData = dbData;
            this.graphics = grp;
            this.sqliteData = dbSQLite;
            this.glcontrolWidth = glWidth;
            this.glcontrolHeight = glHeight;
            this.E020calculates = E020calculates;
            this.E001calculates = E001calculates;
            // The three lists start empty and are only filled by LoadData.
            this.approvedAnchors = new List<ResultDataView>();
            this.unsuitableAnchors = new List<ResultDataView>();
            this.rejectedAnchors = new List<ResultDataView>();

            /*Icon*/
            if(!File.Exists(Helper.Helper.MUunpackDirectory + @"icon.ico")) { Helper.Helper.ExtractIcon("ZALDETIX", Helper.Helper.MUunpackDirectory, 3); }
            Icon = BitmapFrame.Create(new Uri(Helper.Helper.MUunpackDirectory + "icon.ico", UriKind.Absolute));

        }

        private void winOutputGrid_SizeChanged(object sender, SizeChangedEventArgs e) {
            // Sizes follow the window with fixed margins; for example, an 800 by 600 window gives
            // a 755 by 550 tab control and 730 by 530 grids.
            this.tctAnchors.Width = this.ActualWidth - 45;
            this.tctAnchors.Height = this.ActualHeight - 50;
            this.gridApproved.Height = this.ActualHeight - 70;
            this.gridRejected.Height = this.ActualHeight - 70;
            this.gridUnsuitable.Height = this.ActualHeight - 70;
            this.gridApproved.Width = this.ActualWidth - 70;
            this.gridRejected.Width = this.ActualWidth - 70;
            this.gridUnsuitable.Width = this.ActualWidth - 70;
        }

        private void winOutputGrid_Loaded(object sender, RoutedEventArgs e) {
            this.LoadData();
            this.TranslateForm();
        }

        private void LoadData() {
            // Unsuitable reasons take priority over the verdict: a result with verdict 1 and one
            // reason goes to the unsuitable list, and any verdict other than 1 without reasons
            // goes to rejected.
            foreach(ResultDataView r in resultData) {
                if(r.unsuitableReasons.Length > 0) {
                    unsuitableAnchors.Add(r);
                } else if(r.verdict == 1) {
                    approvedAnchors.Add(r);
                } else {
                    rejectedAnchors.Add(r);
                }
            }
            /*Load grid view data*/
            this.gridApproved.ItemsSource = approvedAnchors.OrderBy(x => x.family.Sort);
            this.gridApproved.Items.Refresh();
            this.gridRejected.ItemsSource = rejectedAnchors.OrderBy(x => x.family.Sort);
            this.gridRejected.Items.Refresh();
            this.gridUnsuitable.ItemsSource = unsuitableAnchors.OrderBy(x => x.family.Sort);
            this.gridUnsuitable.Items.Refresh();
        }

        /// <summary>
        /// The header texts set here are also what SelectPdf compares against, using keys 655, 631
        /// and 310, so changing those keys changes what a click does.
        /// </summary>
        private void TranslateForm() {
            /*Translations*/
            this.Title = Helper.Helper.getWords("125");
            this.tabValidated.Header = Helper.Helper.getWords("139");
            this.tabRejected.Header = Helper.Helper.getWords("229");
            this.tabNonCompatibles.Header = Helper.Helper.getWords("580");

            this.approvedAPicture.Header = Helper.Helper.getWords("310");
            this.approvedApproval.Header = Helper.Helper.getWords("631");
            this.approvedType.Header = Helper.Helper.getWords("235");
            this.approvedAssessment.Header = Helper.Helper.getWords("886");
            this.approvedAName.Header = Helper.Helper.getWords("854");
            this.approvedLongPDF.Header = Helper.Helper.getWords("655");
            this.approvedADiam.Header = Helper.Helper.getWords("1214");
            this.approvedUtil.Header = Helper.Helper.getWords("144");

            this.rejectedAPicture.Header = Helper.Helper.getWords("310");
            this.rejectedApproval.Header = Helper.Helper.getWords("631");
            this.rejectedType.Header = Helper.Helper.getWords("235");
            this.rejectedAssessment.Header = Helper.Helper.getWords("886");
            this.rejectedAName.Header = Helper.Helper.getWords("854");
            this.rejectedLongPDF.Header = Helper.Helper.getWords("655");
            this.rejectedADiam.Header = Helper.Helper.getWords("1214");
            this.rejectedUtil.Header = Helper.Helper.getWords("144");

            this.nonCompatiblesAPicture.Header = Helper.Helper.getWords("310");
            this.nonCompatiblesType.Header = Helper.Helper.getWords("235");
            this.nonCompatiblesAName.Header = Helper.Helper.getWords("854");
            this.nonCompatiblesRealName.Header = Helper.Helper.getWords("654");
            this.nonCompatiblesAssessment.Header = Helper.Helper.getWords("886");
            this.nonCompatiblesReasons.Header = Helper.Helper.getWords("581");
            this.nonCompatiblesADiam.Header = Helper.Helper.getWords("1214");
            this.nonCompatiblesMaxtfix.Header = Helper.Helper.getWords("315");
        }

        private void BuildPdf(ResultDataView res) {
            Mouse.OverrideCursor = Cursors.Wait;
            bool order = false;
            ZALDETIX.Pdf.Pdf createPdf;
            // An assessment containing "ETAG 020" selects the matching E020 calculation by
            // assortment id; any other assessment uses the E001 list, matched on assortmentID. The
            // row's verdict is copied into the calculation before the Pdf object is built from it.
            if(res.assessment.Contains("ETAG 020")) {
                MUF.Calculate.Calculate correctCalc = E020calculates.Find(x => x.anchorData.assortment.id == res.assId);
                correctCalc.resultData.Verdict = res.verdict;
                createPdf = new ZALDETIX.Pdf.Pdf(projectData, correctCalc, order);
            } else {
                MUF.ACP.Calculate.Calculate correctCalc = E001calculates.Find(x => x.assortmentID == res.assId);
                correctCalc.finalData.Verdict = res.verdict;
                createPdf = new ZALDETIX.Pdf.Pdf(projectData, correctCalc, order);
            }
            // This sets selectedFamily, selectedAssortment and selectedAnchor, which the next call
            // reads, so it has to come first.
            setAnchorFam(res);
            if(res.assessment.Contains("ETAG 020")) {
                createPdf.anchorData.PopulateAnchorStaticData(selectedFamily, selectedAssortment, selectedAnchor);
            } else {
                // The E001 path passes the anchor's D0 value as a double instead of the anchor
                // object.
                createPdf.anchorData.PopulateAnchorStaticData(selectedFamily, selectedAssortment, (double)selectedAnchor.D0);
            }
            // The images are written before the Pdf object is serialized, so they are on disk when
            // the engine runs.
            BuildPdfStaticImages(res.family.InstallationID, createPdf.pdfInfo.resourcesPath);
            createPdf.SetTranslationsInPdf();
            // The name uses the yyyyMMddHHmmss format, so two reports built within the same second
            // get the same file name.
            createPdf.pdfInfo.fileName = DateTime.Now.ToString("yyyyMMddHHmmss") + ".pdf";
            createPdf.pdfInfo.companyName = sqliteData.Name;
            createPdf.pdfInfo.programVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            createPdf.pdfInfo.datafileVersion = mdbData.datafileversion.Replace("engine ", "");

            createPdf.pdfInfo.reportType = "long";

            // The whole Pdf object is written as JSON; the engine receives this file's quoted path
            // followed by the word zaldetix.
            File.WriteAllText(Helper.Helper.MUunpackDirectory + @"\newpdfoutput.json", JsonConvert.SerializeObject(createPdf));

            // Starting at -1 means that a process that never starts, or an exception, counts as a
            // failure below.
            int exitCode = -1;
            var start = new ProcessStartInfo();
            start.FileName = AppDomain.CurrentDomain.BaseDirectory + @"\PdfEngine.exe";
            start.Arguments = " \"" + Helper.Helper.MUunpackDirectory + "\\newpdfoutput.json\" zaldetix";
            start.WindowStyle = ProcessWindowStyle.Hidden;
            start.CreateNoWindow = true;
            // This first instance gives the Dispose call at the end an object to act on when
            // Process.Start throws.
            Process processForPdfEngine = new Process();
            try {
                processForPdfEngine = Process.Start(start);
                // Waits at most 10 000 ms. A still-running engine is killed before its exit code is
                // read, and a killed engine gives -1.
                processForPdfEngine.WaitForExit(10000);
                if(!processForPdfEngine.HasExited) {
                    processForPdfEngine.Kill();
                    processForPdfEngine.WaitForExit();
                }
                exitCode = processForPdfEngine.ExitCode;
            } catch(Exception ex) {
                MessageBox.Show(ex.Message);
            }
            //check exitcode and process output file; the engine has exited here, so an engine that
            //ended without the file failed
            string pdfPath = createPdf.pdfInfo.resourcesPath + @"\" + createPdf.pdfInfo.fileName;
            // Success needs both a non-negative exit code and the output file; the file is then
            // opened with the system's default handler.
            if(exitCode >= 0 && File.Exists(pdfPath)) {
                Process.Start(pdfPath)?.Dispose();
            } else {
                System.Windows.Forms.MessageBox.Show("Failed to create PDF", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                
            }
            processForPdfEngine.Dispose();
            Mouse.OverrideCursor = Cursors.Arrow;
            // Only installation.jpeg, under the same name BuildPdfStaticImages saved it as, is
            // removed; company.jpeg in the unpack directory stays.
            DeletePastCreations(createPdf.pdfInfo.resourcesPath);
        }

        private void DeletePastCreations(string resourcesPath) {
            if(File.Exists(resourcesPath + "installation.jpeg")) { File.Delete(resourcesPath + "installation.jpeg"); }
        }

        /// <summary>
        /// Writes the company logo from the stored bytes as company.jpeg, then captures the 3D view
        /// and saves the file named after the installation id as installation.jpeg in the resources
        /// path.
        /// </summary>
        private void BuildPdfStaticImages(int installationID, string resourcesPath) {
            /*Company logo*/
            BitmapImage compLogo = Helper.Helper.byteToBitmapImage(this.sqliteData.PrintLogo);
            var encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(compLogo));
            using(var fileStream = new System.IO.FileStream(Helper.Helper.MUunpackDirectory + @"\company.jpeg", System.IO.FileMode.Create)) { encoder.Save(fileStream); }

            /*Installation image*/
            graphics.TakeScreen(2200, 1800, glcontrolWidth, glcontrolHeight, true, Helper.Helper.MUunpackDirectory, "MUCstruct", projectData);
            System.Drawing.Image img;
            // The using block closes the source file once the copy exists, so only the copy is
            // saved and disposed.
            using(System.Drawing.Bitmap bm = new System.Drawing.Bitmap(Helper.Helper.MUunpackDirectory + @"\" + installationID.ToString())) {
                img = new System.Drawing.Bitmap(bm);// important otherwise you will get a System.ArgumentException in Gdi+
            }
            img.Save(resourcesPath + "installation.jpeg", System.Drawing.Imaging.ImageFormat.Jpeg);
            img.Dispose();
        }

        /// <summary>
        /// Each loop scans the whole list and keeps the last match; when nothing matches, the
        /// earlier selection stays in place.
        /// </summary>
        private void setAnchorFam(ResultDataView res) {
            foreach(Assortment a in mdbData.assortments) { if(a.ID == res.assId) { this.selectedAssortment = a; } }
            foreach(Anchor a in mdbData.anchors) { if(a.ID == res.aId) { this.selectedAnchor = a; } }
            foreach(Family f in mdbData.families) { if(f.ID == res.famId) { this.selectedFamily = f; } }
        }

        /*Functionality*/
        private void img_MouseEnterLeave(object sender, MouseEventArgs e) {
            // The cursor shows a hand while over an image and returns to the arrow when the
            // pointer leaves it.
            if(((Image)sender).IsMouseOver) { Mouse.OverrideCursor = Cursors.Hand; } else { Mouse.OverrideCursor = Cursors.Arrow; }
        }

        /// <summary>
        /// An id below 1 shows message 257. Otherwise the stored file named by the id is copied to
        /// the temp folder under a new GUID name, so each opening gets its own file; only
        /// IOException is caught.
        /// </summary>
        private void showPDF(int pdfid) {
            if(pdfid < 1) {
                MessageBox.Show(Helper.Helper.getWords("257"));
            } else {
                try  {
                    string tempPath = System.IO.Path.GetTempPath();
                    Guid guid = Guid.NewGuid();
                    File.Copy(Helper.Helper.MUunpackDirectory + @"\" + pdfid.ToString(), tempPath + guid.ToString() + ".pdf");
                    Process.Start(tempPath + guid.ToString() + ".pdf");
                } catch(System.IO.IOException ex) {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Only the first row with an arrow is cleared before the new row gets one. The refresh
        /// shows the arrow, the click is dispatched by the current cell's column header, and
        /// resetting SelectedIndex to -1 lets the same row be clicked again. The SelectionChanged
        /// that this reset raises stops at the check for an index of 0 or more.
        /// </summary>
        private void gridApproved_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if(this.gridApproved.SelectedIndex >= 0) {
                foreach(ResultDataView res in this.approvedAnchors) { if(res.selector != null) { res.selector = null; break; } }
                ((ResultDataView)this.gridApproved.SelectedItem).selector =
                    Helper.Helper.bitmapToBitmapImage(Helper.Helper.ImageBackgroundPolish(ZALDETIX.Properties.Resources._1419175657_arrow_right_01_24));
                this.gridApproved.Items.Refresh();
                this.SelectPdf((ResultDataView)this.gridApproved.CurrentCell.Item, this.gridApproved.CurrentCell.Column.Header.ToString());
                this.gridApproved.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Works like the approved grid's handler, using the rejected list.
        /// </summary>
        private void gridRejected_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if(this.gridRejected.SelectedIndex >= 0) {
                foreach(ResultDataView res in this.rejectedAnchors) { if(res.selector != null) { res.selector = null; break; } }
                ((ResultDataView)this.gridRejected.SelectedItem).selector =
                    Helper.Helper.bitmapToBitmapImage(Helper.Helper.ImageBackgroundPolish(ZALDETIX.Properties.Resources._1419175657_arrow_right_01_24));
                this.gridRejected.Items.Refresh();
                this.SelectPdf((ResultDataView)this.gridRejected.CurrentCell.Item, this.gridRejected.CurrentCell.Column.Header.ToString());
                this.gridRejected.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Works like the approved grid's handler, using the unsuitable list.
        /// </summary>
        private void gridUnsuitable_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if(this.gridUnsuitable.SelectedIndex >= 0) {
                foreach(ResultDataView res in this.unsuitableAnchors) { if(res.selector != null) { res.selector = null; break; } }
                ((ResultDataView)this.gridUnsuitable.SelectedItem).selector =
                    Helper.Helper.bitmapToBitmapImage(Helper.Helper.ImageBackgroundPolish(ZALDETIX.Properties.Resources._1419175657_arrow_right_01_24));
                this.gridUnsuitable.Items.Refresh();
                this.SelectPdf((ResultDataView)this.gridUnsuitable.CurrentCell.Item, this.gridUnsuitable.CurrentCell.Column.Header.ToString());
                this.gridUnsuitable.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// The checks run in order (655 builds the report, 631 shows the approval PDF, 310 shows
        /// the picture PDF), and the first header that contains the word wins; any other column
        /// does nothing.
        /// </summary>
        private void SelectPdf(ResultDataView result, string column) {
            if(column.Contains(Helper.Helper.getWords("655"))) { this.BuildPdf(result); return; }
            if(column.Contains(Helper.Helper.getWords("631"))) {
                // The approval PDF opens only when the family's YesNo flag is set; otherwise the
                // same message 257 that showPDF uses for a missing id is shown.
                if(result.family.YesNo) {
                    this.showPDF(result.family.PdfApprovalID); return;
                } else { MessageBox.Show(Helper.Helper.getWords("257")); return; }
            }
            if(column.Contains(Helper.Helper.getWords("310"))) {
                this.showPDF(result.family.PdfID); return;
            }
            
        }
    }
}
