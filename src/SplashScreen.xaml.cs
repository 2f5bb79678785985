using System.Windows;
using System.Windows.Threading;

namespace FilterProDT
{
    /// <summary>
    /// Interaction logic for SplashScreen.xaml
    /// </summary>
    public partial class SplashScreen : Window
    {
        #region Local Fields

        /// <summary>
        /// A instance of private class.
        /// </summary>
        private static SplashScreen _splashScreen;

        #endregion

        #region Class Constructor

        /// <summary>
        /// Class constructor
        /// </summary>
        private SplashScreen() :base()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Property to get instance of SplashScreen.
        /// </summary>
        public static SplashScreen SplashScreenInstance
        {
            get
            {
                // The window is created on first access and the same instance is returned
                // afterwards. A closed WPF window cannot be shown again.
                if (_splashScreen == null)
                {
                    _splashScreen = new SplashScreen();
                    // Not topmost, so the splash does not cover other windows, such as dialogs,
                    // opened during startup.
                    _splashScreen.Topmost = false;
                }
                return _splashScreen;
            }
        }

        #endregion
    }
}
