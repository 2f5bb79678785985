/*
 * Provides the editing surface for one two-pole multiple-feedback highpass stage. It has text
 * boxes for R1, R2, C1, C2, C3 and the passband gain, and labels for the stage's computed figures.
 * Each property maps straight onto one of those controls, and the members this stage has no
 * control for throw NotSupportedException. Editing runs in a fixed cycle. Focusing a box stores
 * its text in OriginalValue, and Return or Tab sends the edit through OnElementValueChanged to the
 * ElementChanged subscribers. Escape, or leaving the box, puts the stored text back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FilterPro.Common;

namespace FilterProDT.CustomControls.FilterControls.Highpass
{
    /// <summary>
    /// Interaction logic for Highpass_2Pole_MFB.xaml
    /// </summary>
    public partial class Highpass_2Pole_MFB : FilterStage, ITwoPoleMFB, IOnePoleUnityGain
    {
        /// <summary>
        /// Runs the base constructor, then builds the XAML tree. The text box fields exist only
        /// after InitializeComponent, so all the handler wiring below must come after it.
        /// </summary>
        public Highpass_2Pole_MFB() : base()
        {
            InitializeComponent();

            // Each of the six editable boxes gets the same three handlers: GotFocus records the
            // value, KeyUp commits or cancels, and LostFocus restores. A box added to the XAML but
            // not wired here would accept typing that is never reported.
            text_C1.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_C2.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_C3.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_R1.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_R2.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_PassbandGain.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);

            text_C1.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            text_C2.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            text_C3.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            text_R1.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            text_R2.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            text_PassbandGain.KeyUp += new KeyEventHandler(text_Component_KeyUp);

            text_C1.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_C2.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_C3.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_R1.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_R2.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_PassbandGain.LostFocus += new RoutedEventHandler(text_Component_LostFocus);         
        }

        #region ctrls properties
        /// <summary>
        /// Component values pass through as raw text; nothing here parses them or checks units.
        /// </summary>
        public string R2
        {
            get
            {
                return text_R2.Text;
            }
            set
            {
                text_R2.Text = value;
            }
        }

        public string C2
        {
            get
            {
                return text_C2.Text;
            }
            set
            {
                text_C2.Text = value;
            }
        }

        /// <summary>
        /// R3 has no control on this stage, so any get or set throws NotSupportedException. R4, R5
        /// and PassbandBandwidth behave the same way.
        /// </summary>
        public string R3
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public string C3
        {
            get
            {
                return text_C3.Text;
            }
            set
            {
                text_C3.Text = value;
            }
        }

        public string R4
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public string R5
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        #region event handlers
        /// <summary>
        /// A private event backs the public one so its handler list can be handed to
        /// OnElementValueChanged. += and -= tolerate null, so adding to an empty list or removing
        /// an absent handler needs no guard.
        /// </summary>
        private event EventHandler<DataEventArgs<UIFilterDataChanged>> elementChanged;
        /// <summary>
        /// Subscribers are kept in the private elementChanged list, which KeyUp hands to
        /// OnElementValueChanged when an edit is committed.
        /// </summary>
        public event EventHandler<DataEventArgs<UIFilterDataChanged>> ElementChanged
        {
            add { elementChanged += value; }
            remove { elementChanged -= value; }
        }
        #endregion

        public string R1
        {
            get
            {
                return text_R1.Text;
            }
            set
            {
                text_R1.Text = value;
            }
        }

        public string C1
        {
            get
            {
                return text_C1.Text;
            }
            set
            {
                text_C1.Text = value;
            }
        }

        /// <summary>
        /// The computed figures (stage, frequency, response, topology, Q, GBW) live in
        /// Label.Content. Each getter calls ToString on that content, so a label must hold content
        /// before it is read.
        /// </summary>
        public string FilterStage
        {
            get
            {
                return label_FilterStage.Content.ToString();
            }
            set
            {
                label_FilterStage.Content = value;
            }
        }

        /// <summary>
        /// Sent to OnElementValueChanged with every committed edit, including edits to the
        /// resistors and capacitors.
        /// </summary>
        public string PassbandGain
        {
            get
            {
                return text_PassbandGain.Text.ToString();
            }
            set
            {
                text_PassbandGain.Text = value;
            }
        }

        /// <summary>
        /// Backed by the cutoff-frequency label, not a separate natural-frequency control.
        /// </summary>
        public string NaturalFrequency
        {
            get
            {
                return label_CutoffFrequency.Content.ToString();
            }
            set
            {
                label_CutoffFrequency.Content = value;
            }
        }

        public string FilterResponse
        {
            get
            {
                return label_FilterResponse.Content.ToString();
            }
            set
            {
                label_FilterResponse.Content = value;
            }
        }

        public string FilterTopology
        {
            get
            {
                return label_FilterTopology.Content.ToString();
            }
            set
            {
                label_FilterTopology.Content = value;
            }
        }

        public string Q
        {
            get
            {
                return label_Q.Content.ToString();
            }
            set
            {
                label_Q.Content = value;
            }
        }

        public string GainBandwidthProduct
        {
            get
            {
                return label_GBW.Content.ToString();
            }
            set
            {
                label_GBW.Content = value;
            }
        }

        /// <summary>
        /// Write-only. False sets Hidden rather than Collapsed, so the label keeps its layout space
        /// and the surrounding layout does not shift.
        /// </summary>
        public bool isVinVisible
        {
            set
            {
                if (value)
                {
                    label_Vin.Visibility = Visibility.Visible;
                }
                else
                {
                    label_Vin.Visibility = Visibility.Hidden;
                }
            }
        }

        public bool isVoutVisible
        {
            set
            {
                if (value)
                {
                    label_Vout.Visibility = Visibility.Visible;
                }
                else
                {
                    label_Vout.Visibility = Visibility.Hidden;
                }

            }
        }

        public string PassbandBandwidth
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion ctrls properties

        /// <summary>
        /// Holds the text of whichever box last gained focus. One field serves all six boxes
        /// because only one of them can have focus at a time.
        /// </summary>
        public string OriginalValue { get; set; }

        #region event handlers

        /// <summary>
        /// Escape restores OriginalValue and stops, and Return or Tab commits. Any other key only
        /// leaves the typing in place until focus is lost.
        /// </summary>
        void text_Component_KeyUp(object sender, KeyEventArgs e)
        {
            //** Restore the old value, if the user pressed <ESC>
            if (e.Key == Key.Escape)
            {
                ((TextBox)sender).Text = this.OriginalValue;
                return;
            }

            TextBox tbSender = (TextBox)sender;

            // if it is the passband gain textbox, casuse c1 to be updated instead.
            if (tbSender.Name == text_PassbandGain.Name)
            {
                // Edits made in the passband gain box are reported as C1, so the tag and text sent
                // are text_C1's. The gain value itself still reaches OnElementValueChanged through
                // this.PassbandGain.
                tbSender = text_C1;
            }

            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                //** Sanity Check wheather the name of the component is actually matching tag name of the component

                if (tbSender.Name.IndexOf(tbSender.Tag.ToString()) < 0)
                {
                    // A commit goes ahead only if the box name contains its Tag; for example, a
                    // Tag of R1 on text_R1 passes. On a mismatch this throws, and App's dispatcher
                    // handler shows the message, appends it to the log file and marks it handled.
                    throw new Exception(FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_1 + tbSender.Tag.ToString() + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_2 + tbSender.Name + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_3 + this.ToString());
                }

                // Sends the component tag and its new text along with the stage, gain, response
                // and topology. The private handler list goes as the last argument and is null
                // when nobody has subscribed.
                OnElementValueChanged(tbSender.Tag.ToString(), tbSender.Text, this.FilterStage, this.PassbandGain, this.FilterResponse, this.FilterTopology, this.elementChanged);

                //** Set Handled to true to prevent bubbling the event
                e.Handled = true;
            }

        }

        /// <summary>
        /// Leaving a box always replaces its text with OriginalValue, the text it held on focus,
        /// whether or not Return or Tab was pressed in between.
        /// </summary>
        void text_Component_LostFocus(object sender, RoutedEventArgs e)
        {
            //** Restore the value
            ((TextBox)sender).Text = this.OriginalValue;
        }

        /// <summary>
        /// GotFocus fires before any KeyUp in the box, so Escape and LostFocus always have a
        /// captured value to restore.
        /// </summary>
        void text_Compenent_GotFocus(object sender, RoutedEventArgs e)
        {
            this.OriginalValue = ((TextBox)sender).Text;
        }

        #endregion
    }
}
