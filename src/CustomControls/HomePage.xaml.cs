using System.Windows;
using System.Windows.Controls;

namespace FilterProDT.CustomControls
{
    /// <summary>
    /// Interaction logic for HomePage.xaml
    /// </summary>
    public partial class HomePage : UserControl
    {
        /// <summary>
        /// Start page. Its layout holds only an empty Grid.
        /// </summary>
        public HomePage()
        {
            InitializeComponent();
        }
    }
}
