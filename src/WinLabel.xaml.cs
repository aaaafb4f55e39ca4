/*
 * Shows a small fixed-height edit window for one value, placed so that its bottom-right corner
 * sits at the mouse cursor. The constructor stores the starting text and the edge flag. On Loaded,
 * the window sizes itself to the visible controls, moves to the cursor and sets the button images.
 * OK or Enter writes the result into the public value field and closes the window, while Cancel
 * closes it with value as it was passed in. With edge set, an infinity toggle hides the text box
 * and makes OK store the fixed text "6000".
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZALDETIX.Properties;
using Helper;

namespace ZALDETIX
{
    /// <summary>
    /// Interaction logic for WinLabel.xaml
    /// </summary>
    public partial class WinLabel : Window
    {
        private int startLocationX = 0;
        private int startLocationY = 0;
        private double offset = 12.0; // Fenster padding 12 (6+6 PaddingLeft + PaddingRight); insgesamt ist es also 3x4
        public string value;
        public bool edge;

        /// <summary>
        /// edge decides in WindowDimensions whether the infinity toggle is shown and counted in the
        /// window width.
        /// </summary>
        public WinLabel(MainWindow pform, int x, int y, string val,bool e=false)
        {
            InitializeComponent();

            startLocationX = x;
            startLocationY = y;
            value = val;
            edge = e;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Sizing runs first because the move subtracts the window's ActualWidth and
            // ActualHeight from the cursor position.
            WindowDimensions();

            MoveBottomRightEdgeOfWindowToMousePosition();

            txtChangeLabel.Text = value;
            txtChangeLabel.Focus();
            
            ImageBrush myBrush = new ImageBrush(Helper.Helper.bitmapToBitmapImage(Helper.Helper.ImageBackgroundPolish(Properties.Resources.greenv)));
            myBrush.Stretch = Stretch.None;
            btnOk.Background = myBrush;

            ImageBrush infinityBrush = new ImageBrush(Helper.Helper.bitmapToBitmapImage(Helper.Helper.ImageBackgroundPolish(Properties.Resources.infinity)));
            infinityBrush.Stretch = Stretch.None;
            btnInfinity.Background = infinityBrush;

            ImageBrush closeBrush = new ImageBrush(Helper.Helper.bitmapToBitmapImage(Helper.Helper.ImageBackgroundPolish(Properties.Resources.redcross)));
            closeBrush.Stretch = Stretch.None;
            this.btnCancel.Background = closeBrush;

            btnInfinity.IsChecked = false;
        }

        /// <summary>
        /// Equal Min, Max and Height pin the height to 21. The width is the sum of the visible
        /// controls' ActualWidth plus offset, pinned the same way. Example: without the toggle, a
        /// text box of 60 and buttons of 20 each give 60 + 20 + 20 + 12 = 112.
        /// </summary>
        private void WindowDimensions()
        {
            this.MaxHeight = 21.0;
            this.MinHeight = 21.0;
            this.Height = 21.0;   // dann Height bestimmen


            grdForm.Height = 21.0;                  // Gridwidth
            grdForm.VerticalAlignment = VerticalAlignment.Top;
            grdForm.HorizontalAlignment = HorizontalAlignment.Left;
            grdForm.Margin = new Thickness(0, 0, 0, 0);

            double gridWidth = 0.0;

            if (edge)
            {
                btnInfinity.Visibility = System.Windows.Visibility.Visible;

                // With the toggle checked, the text box is not counted and the buttons sit at left
                // margins 0, 21 and 42. Otherwise each margin is shifted right by the text box
                // width.
                if (btnInfinity.IsChecked == true)
                {
                    // absolut festsetzen 0.0, 1.0, 0.0, 0.0

                    gridWidth = btnOk.ActualWidth + btnCancel.ActualWidth + btnInfinity.ActualWidth + offset;    // ganze width bestimmen

                    btnOk.Margin = new Thickness(0.0, 1.0, 0.0, 0.0);
                    btnCancel.Margin = new Thickness(21.0, 1.0, 0.0, 0.0);
                    btnInfinity.Margin = new Thickness(42.0, 1.0, 0.0, 0.0);
                }
                else
                {
                    // relativ festsetzen 0.0, 1.0, 0.0, 0.0

                    gridWidth = txtChangeLabel.ActualWidth + btnOk.ActualWidth + btnCancel.ActualWidth + btnInfinity.ActualWidth + offset;    // ganze width bestimmen

                    txtChangeLabel.Margin = new Thickness(0.0, 1.0, 0.0, 0.0);
                    btnOk.Margin = new Thickness(txtChangeLabel.ActualWidth + 1.0, 1.0, 0.0, 0.0);
                    btnCancel.Margin = new Thickness(txtChangeLabel.ActualWidth + 22.0, 1.0, 0.0, 0.0);
                    btnInfinity.Margin = new Thickness(txtChangeLabel.ActualWidth + 43.0, 1.0, 0.0, 0.0);
                }
            }
            else
            {
                // The hidden toggle's width is left out of gridWidth.
                btnInfinity.Visibility = System.Windows.Visibility.Hidden;

                gridWidth = txtChangeLabel.ActualWidth + btnOk.ActualWidth + btnCancel.ActualWidth + offset;    // ganze width bestimmen
            }

            this.MaxWidth = gridWidth;
            this.MinWidth = gridWidth;
            this.Width = gridWidth;                 // Windowwidth
            grdForm.Width = gridWidth;                                   // Gridwidth
        }

        /// <summary>
        /// The checked toggle overrides the typed text, and the typed text itself is not checked
        /// here.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            if (btnInfinity.IsChecked == true)
            {
                value = "6000";
            }
            else
            {
                value = txtChangeLabel.Text;
            }

            Close();
        }

        /// <summary>
        /// value is assigned only in btnOk_Click and on Enter, so after Cancel it still holds the
        /// constructor text.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Called with the toggle unchecked, the handler shows the text box again, restores its
        /// text from value and returns focus to it. Both paths recompute the window size.
        /// </summary>
        private void btnInfinity_Checked(object sender, RoutedEventArgs e)
        {
            if (btnInfinity.IsChecked == true)
            {
                txtChangeLabel.Visibility = System.Windows.Visibility.Hidden;

                WindowDimensions();
                return;
            }
            else
            {
                txtChangeLabel.IsEnabled = true;
                txtChangeLabel.Visibility = System.Windows.Visibility.Visible;

                txtChangeLabel.Text = value;
            }

            WindowDimensions();

            txtChangeLabel.Focus();
        }

        private void MoveBottomRightEdgeOfWindowToMousePosition()
        {
            // Get the DPI transformation matrix so you can adjust your coordinates for DPI
            // based on the primary monitor DPI
            Matrix m = PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice;

            // Move your window to the mouse position:
            Point mouse = m.Transform(GetMousePosition());
            // hier ist "WindowStartupLocation="Manual"" und "SizeToContent="WidthAndHeight"" gesetzt, damit das Fenster immer 
            // an der gleichen Stelle aufpoppt: 
            this.Left = (mouse.X) - this.ActualWidth; // absolute mouse position on the desktop (not window)
            // TransformFromDevice scales screen pixels to device-independent units; at 144 DPI, a
            // cursor X of 300 pixels becomes 200.
            this.Top = (mouse.Y) - this.ActualHeight; // absolute mouse position on the desktop (not window)
        }

        /// <summary>
        /// Reads the cursor position in screen pixels through Windows Forms and returns it
        /// unscaled.
        /// </summary>
        public Point GetMousePosition()
        {
            // System.Windows.Point is WPF's Point
            System.Drawing.Point position = System.Windows.Forms.Control.MousePosition;
            return new Point(position.X, position.Y);
        }

        /// <summary>
        /// Enter commits the text and closes the window, and Tab is left unfiltered. Any other key
        /// is passed to the Helper checks. The length limit of 5 applies only when no text is
        /// selected, so typing over a selection is not limited by it.
        /// </summary>
        private void txtChangeLabel_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                value = txtChangeLabel.Text;
                Close();
            }
            else if (e.Key == Key.Tab)
            {
            }
            else
            {
                TextBox tb = (TextBox)sender;

                Helper.Helper.IsNumber(e);
                Helper.Helper.IsComma(e);

                if (tb.SelectedText.Length <= 0)
                {
                    Helper.Helper.CheckStringLength(e, tb.Text, 5);
                }

            }
        }

        /// <summary>
        /// Selecting all the text on focus lets the first keystroke replace the current value.
        /// </summary>
        private void txtChangeLabel_GotFocus(object sender, RoutedEventArgs e)
        {
            txtChangeLabel.SelectAll();
        }
    }
}
