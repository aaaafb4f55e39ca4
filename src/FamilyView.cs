using System.ComponentModel;
using System.Windows.Media;

namespace ZALDETIX
{
    /// <summary>
    /// One family row of the filter's family list.
    /// </summary>
    public class FamilyView : INotifyPropertyChanged
    {
        private bool checkedFamily;

        public event PropertyChangedEventHandler PropertyChanged;

        public string name { get; set; }
        public string type { get; set; }
        public ImageSource image { get; set; }
        public string tag;

        /// <summary>
        /// Ticked in the list; a change from code ticks or unticks the bound box.
        /// </summary>
        public bool chkFam
        {
            get { return checkedFamily; }
            set
            {
                checkedFamily = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(chkFam)));
            }
        }
    }
}
