using System.Windows;

namespace FilterProDT
{
    /// <summary>
    /// Interaction logic for DirectoryNameInput.xaml
    /// </summary>
    public partial class DirectoryNameInput : Window
    {
        #region Constructor

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public DirectoryNameInput()
        {
            InitializeComponent();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Reads and writes the text box directly, so it can only be used once the constructor has
        /// run.
        /// </summary>
        public string DirectoryName
        {
            get { return this.txtDirectory.Text; }
            set { this.txtDirectory.Text = value; }
        }

        /// <summary>
        /// A flag determines the directory name has been changed.
        /// </summary>
        public bool MustBeRenamed { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// engage the text box focus upon load of the dialog.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e"> Event data</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtDirectory.Focus();
        }

        /// <summary>
        /// close the dialog upon the OK button click
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event data</param>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog. Cancel closes it without
            // running this, so MustBeRenamed stays false.
            this.DialogResult = true;
            MustBeRenamed = true;
        }

        #endregion
    }
}
