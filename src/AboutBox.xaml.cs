/*
 * Fills the about dialog from the entry assembly's title attribute and version when it is built,
 * and closes it with a true result when OK is clicked.
 */
using System.Reflection;
using System.Windows;

namespace FilterProDT
{
    /// <summary>
    /// Interaction logic for AboutBox.xaml
    /// </summary>
    public partial class AboutBox : Window
    {
        #region Constructor

        /// <summary>
        /// Shows the program's title and version, read from the entry assembly.
        /// </summary>
        public AboutBox()
        {
            InitializeComponent();

            // The entry assembly can be null, for example when called from unmanaged code, so the
            // executing assembly is the fallback.
            Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            object[] titles = assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
            string productTitle = titles.Length > 0 ? ((AssemblyTitleAttribute)titles[0]).Title : assembly.GetName().Name;

            this.Title = "About " + productTitle;
            this.txtProductTitle.Text = productTitle;
            this.txtVersion.Text = "Version " + assembly.GetName().Version;
        }

        #endregion

        #region Private Methods

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // On a window shown with ShowDialog, this closes it and makes that call return true.
            this.DialogResult = true;
        }

        #endregion
    }
}
