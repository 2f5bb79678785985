/*
 * A band-stop adder stage control that receives resistor values and Vin/Vout visibility through
 * IResistorAdder and writes them straight into its text boxes and labels.
 */
using System.Windows;
using System.Windows.Controls;
using FilterPro.Common;
using FilterProDT.Resources;

namespace FilterProDT.CustomControls.FilterControls.Bandstop
{
    /// <summary>
    /// Interaction logic for Bandstop_OddOrder_MFB_Adder.xaml
    /// </summary>
    public partial class Bandstop_OddOrder_MFB_Adder : FilterStage , IResistorAdder
    {
        public Bandstop_OddOrder_MFB_Adder()
        {
            InitializeComponent();
        }

        #region IResistorAdder Members

        /// <summary>
        /// The property is write-only, so the text can't be read back through it.
        /// </summary>
        public string R4
        {
            set { 
                text_R4.Text = value; 
            }
        }

        public string R5
        {
            set { 
                text_R5.Text = value; 
            }
        }

        public string R6
        {
            set { 
                text_R6.Text = value; 
            }
        }

        public string R7
        {
            // The setter discards the value, so R7 is accepted but never shown.
            set { }
        }

        public bool isVinVisible
        {
            set
            {
                // Hidden keeps the label's layout space, and only true makes the label visible.
                label_Vin.Visibility = value == true ? Visibility.Visible : Visibility.Hidden;
            }
        }

        public bool isVoutVisible
        {
            set
            {
                label_Vout.Visibility = value == true ? Visibility.Visible : Visibility.Hidden;
            }
        }

        #endregion
    }
}
