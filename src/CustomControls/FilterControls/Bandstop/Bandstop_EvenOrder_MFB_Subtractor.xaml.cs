/*
 * Code-behind for a bandstop filter-stage diagram. Write-only string properties put resistor
 * values into their text elements, and two boolean properties show or hide the input and output
 * labels.
 */
using System.Windows;
using System.Windows.Controls;
using FilterPro.Common;

namespace FilterProDT.CustomControls.FilterControls.Bandstop
{
    /// <summary>
    /// Interaction logic for Bandstop_EvenOrder_MFB_Subtractor.xaml
    /// </summary>
    public partial class Bandstop_EvenOrder_MFB_Subtractor : FilterStage, IResistorAdder
    {
        public Bandstop_EvenOrder_MFB_Subtractor()
        {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// There is only a setter, so the value cannot be read back through this property. The text
        /// element is the only place it is kept.
        /// </summary>
        public string R4
        {
            set { this.text_R4.Text = value; }
        }

        public string R5
        {
            set { this.text_R5.Text = value; }
        }

        public string R6
        {
            set { this.text_R6.Text = value; }
        }

        public string R7
        {
            set { this.text_R7.Text = value; }
        }

        /// <summary>
        /// False sets Hidden rather than Collapsed, so the label keeps its layout space and the
        /// rest of the diagram does not shift.
        /// </summary>
        public bool isVinVisible
        {
            set 
            {
                if (value)
                    this.label_Vin.Visibility = Visibility.Visible;
                else
                    this.label_Vin.Visibility = Visibility.Hidden;
            }
        }

        public bool isVoutVisible
        {
            set
            {
                if (value)
                    this.label_Vout.Visibility = Visibility.Visible;
                else
                    this.label_Vout.Visibility = Visibility.Hidden;
            }
        }


    }
}
