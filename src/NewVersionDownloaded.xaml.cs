/*
 * A window with two buttons: each records a yes/no choice in SwitchNow and closes the window, so
 * SwitchNow holds the user's choice once the window has closed.
 */
using System.Windows;

namespace FilterProDT
{
    /// <summary>
    /// Interaction logic for NewVersionDownloaded.xaml
    /// </summary>
    public partial class NewVersionDownloaded : Window
    {
        /// <summary>
        /// Stays false if the window is closed without either button, because a bool field starts
        /// as false.
        /// </summary>
        private bool _switchNow;

        #region Constructor

        public NewVersionDownloaded()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        public bool SwitchNow
        {
            get
            {
                return _switchNow;
            }
            set
            {
                _switchNow = value;
            }
        }

        #endregion

        #region Events

        private void btnSwitchNow_Click(object sender, RoutedEventArgs e)
        {
            _switchNow = true;
            this.Close();
        }

        private void btnSwitchLater_Click(object sender, RoutedEventArgs e)
        {
            _switchNow = false;
            this.Close();
        }

        #endregion
    }
}
