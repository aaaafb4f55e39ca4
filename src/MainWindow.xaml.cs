using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonData;
using ZALDETIX.Graphics3D;
using ZALDETIX.Project;

namespace ZALDETIX
{
    /// <summary>
    /// The project window: the panel's edge distances and spacings, the catalogue filter and the
    /// check of the catalogue. Started with the argument "debug", the check writes its
    /// verification file.
    /// </summary>
    public partial class MainWindow : Window
    {
        public Base projectData = new Base();
        private readonly ZALDETIXData mdbData;
        private readonly ProgramData programData;
        private readonly BaseGraphics graphics = new BaseGraphics();
        /// <summary>
        /// Exact, case-sensitive match on a whole argument, so "Debug" or "-debug" leaves the check
        /// without its verification file.
        /// </summary>
        private readonly bool isDebug = Environment.GetCommandLineArgs().Contains("debug");

        public MainWindow()
        {
            InitializeComponent();
            mdbData = new ZALDETIXData(Helper.Helper.MUunpackDirectory + "catalogue.json");
            programData = ProgramData.Load();
            btnFilter.Content = Helper.Helper.getWords("124");
            btnCalculate.Content = Helper.Helper.getWords("8");
            // Each label's Tag must be the exact name of a public double field of DesignData. An
            // unknown name makes GetField return null, and the constructor then throws.
            foreach (Label label in new[] { lblEdgeXn, lblEdgeXp, lblEdgeYn, lblEdgeYp, lblS1, lblS2 })
            {
                label.Content = DesignDataField(label).GetValue(projectData.designData);
            }
        }

        private static FieldInfo DesignDataField(Label label)
        {
            return typeof(DesignData).GetField((string)label.Tag);
        }

        /// <summary>
        /// Edits one value of the design data in a WinLabel at the label; the edges also offer
        /// the infinity button.
        /// </summary>
        private void lblDesignData_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Label label = (Label)sender;
            FieldInfo field = DesignDataField(label);
            Point position = label.PointToScreen(new Point(label.ActualWidth, label.ActualHeight));
            // The dialog opens at the label's bottom-right corner in screen pixels. Only fields
            // whose names start with "edge" get the infinity button.
            WinLabel winLabel = new WinLabel(this, (int)position.X, (int)position.Y, label.Content.ToString(), field.Name.StartsWith("edge"));
            winLabel.Owner = this;
            winLabel.ShowDialog();

            double value;
            // Both decimal separators are accepted, so "1,5" becomes 1.5. Text with both, such as
            // "1.000,5", fails to parse; field and label then keep their old value.
            if (double.TryParse(winLabel.value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                field.SetValue(projectData.designData, value);
                label.Content = value;
            }
        }

        private void btnFilter_Click(object sender, RoutedEventArgs e)
        {
            AnchorsFilter anchorsFilter = new AnchorsFilter(mdbData, this, projectData);
            anchorsFilter.Owner = this;
            anchorsFilter.ShowDialog();
        }

        public void btnCalculate_Click(object sender, RoutedEventArgs e)
        {
            // The output window opens only after a successful calculation, and it reads DoCalc's
            // static results of that run.
            if (DoCalc.DoCalculation(projectData, mdbData, progressBar, isDebug))
            {
                OutputGrid outputGrid = new OutputGrid(DoCalc.resDataView, projectData, mdbData, programData, DoCalc.E020calculateList, DoCalc.E001calculateList, (int)ActualWidth, (int)ActualHeight, graphics);
                outputGrid.Owner = this;
                outputGrid.ShowDialog();
            }
        }
    }
}
