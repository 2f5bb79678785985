/*
 * Code-behind for a two-pole SK unity-gain bandstop stage: it exposes the stage's resistor,
 * capacitor and gain text boxes and its labels as string properties, and turns user edits into
 * change notifications. Each editable box shares three handlers. GotFocus records its text in
 * OriginalValue, and Escape or losing focus writes that text back. Return or Tab checks the box's
 * Tag against its name and passes the edit, the stage's labels and the ElementChanged delegate to
 * the base FilterStage's OnElementValueChanged. OriginalValue is one field shared by all boxes, so
 * it holds the text of whichever box last gained focus.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FilterProDT.CustomControls.FilterControls.Bandstop {
    using FilterPro.Common;

    /// <summary>
    /// Interaction logic for Bandstop_2Pole_SK_UnityGain.xaml
    /// </summary>
    public partial class Bandstop_2Pole_SK_UnityGain : FilterControls.FilterStage, ITwoPoleSK, IOnePoleUnityGain {


        #region ITwoPoleSK Members

        /// <summary>
        /// Each component property reads or writes its own box's Text directly, so values stay as
        /// entered strings with no parsing or units applied here.
        /// </summary>
        public string R2 {
            get {
                return text_R2.Text;
            }
            set {
                text_R2.Text = value;
            }
        }

        public string C2 {
            get {
                return text_C2.Text;
            }
            set {
                text_C2.Text = value;
            }
        }

        public string R3 {
            get {
                return text_R3.Text;
            }
            set {
                text_R3.Text = value;
            }
        }

        public string C3 {
            get {
                return text_C3.Text;
            }
            set {
                text_C3.Text = value;
            }
        }

        public string R4 {
            get {
                return text_R4.Text;
            }
            set {
                text_R4.Text = value;
            }
        }

        /// <summary>
        /// This stage has no R5 box, so R5 reads null and any assignment is ignored.
        /// </summary>
        public string R5 {
            get {
                return null;
            }
            set {
            }
        }

        /// <summary>
        /// Backing delegate for ElementChanged; this class never invokes it but passes it, on
        /// Return or Tab, to OnElementValueChanged.
        /// </summary>
        private EventHandler<DataEventArgs<UIFilterDataChanged>> elementChanged;

        /// <summary>
        /// Synchronized accessors lock on this instance, so concurrent subscribe and unsubscribe
        /// calls cannot lose a handler while the delegate is combined.
        /// </summary>
        public event EventHandler<DataEventArgs<UIFilterDataChanged>> ElementChanged {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                elementChanged += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                elementChanged -= value;
            }
        }

        #endregion ITwoPoleSK Members

        #region IOnePoleUnityGain Members

        public string R1 {
            get {
                return text_R1.Text;
            }
            set {
                text_R1.Text = value;
            }
        }

        public string C1 {
            get {
                return text_C1.Text;
            }
            set {
                text_C1.Text = value;
            }
        }

        /// <summary>
        /// Label-backed properties call Content.ToString(), so reading one while its label has no
        /// content throws a NullReferenceException.
        /// </summary>
        public string FilterStage {
            get {
                return label_FilterStage.Content.ToString();
            }
            set {
                label_FilterStage.Content = value;
            }
        }

        /// <summary>
        /// Passband gain lives in the editable midband gain box, not a label, so it takes part in
        /// the shared focus and key handling.
        /// </summary>
        public string PassbandGain {
            get {
                return text_MidbandGain.Text;
            }
            set {
                text_MidbandGain.Text = value;
            }
        }

        /// <summary>
        /// Natural frequency is shown in the label named for center frequency.
        /// </summary>
        public string NaturalFrequency {
            get {
                return label_CenterFrequency.Content.ToString();
            }
            set {
                label_CenterFrequency.Content = value;
            }
        }

        public string FilterResponse {
            get {
                return label_FilterResponse.Content.ToString();
            }
            set {
                label_FilterResponse.Content = value;
            }
        }

        public string FilterTopology {
            get {
                return label_FilterTopology.Content.ToString();
            }
            set {
                label_FilterTopology.Content = value;
            }
        }

        public string Q {
            get {
                return label_Q.Content.ToString();
            }
            set {
                label_Q.Content = value;
            }
        }

        public string GainBandwidthProduct {
            get {
                return label_GBW.Content.ToString();
            }
            set {
                label_GBW.Content = value;
            }
        }

        public Bandstop_2Pole_SK_UnityGain()
            : base() {
            // InitializeComponent must run first because it creates the boxes the handlers below
            // attach to; all eight editable boxes get the same GotFocus, KeyUp and LostFocus
            // handlers.
            this.InitializeComponent();

            // Insert code required on object creation below this point.
            text_C1.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_C2.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_C3.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_R1.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_R2.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_R3.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_R4.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_MidbandGain.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);

            text_C1.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            text_C2.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            text_C3.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            text_R1.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            text_R2.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            text_R3.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            text_R4.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            text_MidbandGain.KeyUp += new KeyEventHandler(text_Component_KeyUp);

            // LostFocus restores OriginalValue, so leaving a box by mouse or any other focus
            // change discards typing that was not reported.
            text_C1.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_C2.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_C3.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_R1.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_R2.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_R3.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_R4.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_MidbandGain.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
        }

        public bool isVinVisible {
            set {
                // Hidden rather than Collapsed keeps the label's layout space, so the drawing does
                // not shift when Vin or Vout is toggled.
                label_Vin.Visibility = (value == true) ? Visibility.Visible : Visibility.Hidden;
            }
        }

        public bool isVoutVisible {
            set {
                label_Vout.Visibility = (value == true) ? Visibility.Visible : Visibility.Hidden;
            }
        }

        public string PassbandBandwidth {
            get {
                return label_PassbandBandwidth.Content.ToString();
            }
            set {
                label_PassbandBandwidth.Content = value;
            }
        }

        #endregion IOnePoleUnityGain Members

        /// <summary>
        /// Must be captured by GotFocus before Escape or LostFocus can restore it, since one value
        /// serves every box.
        /// </summary>
        public string OriginalValue { get; set; }

        /// <summary>
        /// KeyUp handler for the component text boxes of this filter stage.  Watches for
        /// Escape, Return or Tab key presses.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void text_Component_KeyUp(object sender, KeyEventArgs e) {

            // event for Escape, restore current value
            if (e.Key == Key.Escape) {
                // Escape puts back the text recorded on GotFocus and stops, so no change is
                // reported.
                TextBox t = ((TextBox)sender);
                t.Text = OriginalValue;

                return;
            }

            TextBox tb = ((TextBox)sender);
            // The midband gain box is swapped for text_C1 here, so Return or Tab in the gain box
            // checks and reports C1's Tag and text, not the gain box's.
            if (tb.Name == text_MidbandGain.Name) {
                tb = text_C1;
            }

            if (e.Key == Key.Return || e.Key == Key.Tab) {

                // Each box's Tag must be non-null and part of its Name, for example a Tag of R2
                // within text_R2; otherwise an Exception is thrown whose message joins the
                // resource parts with the tag, the name and this stage.
                if (tb.Name.IndexOf(tb.Tag.ToString()) < 0) {
                    throw new Exception(FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_1 + tb.Tag.ToString()
                        + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_2 + tb.Name
                        + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_3 + this.ToString());
                }

                // The tag serves as the element key alongside the entered text; whichever way the
                // base method returns, the key is marked handled so it goes no further up the
                // element tree.
                if (base.OnElementValueChanged(tb.Tag.ToString(),
                    tb.Text,
                    this.FilterStage,
                    this.PassbandGain,
                    this.FilterResponse,
                    this.FilterTopology,
                    elementChanged)) {
                        e.Handled = true;
                        return;
                }
                else {
                    e.Handled = true;

                    return;
                }
            }
        }
        
        /// <summary>
        /// LostFocus handler for the component text boxes of this filter stage.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void text_Component_LostFocus(object sender, RoutedEventArgs e) {
            // Writes OriginalValue back on every exit, whether or not the edit was reported.
            TextBox t = ((TextBox)sender);
            t.Text = OriginalValue;

            return;
        }

        private void text_Compenent_GotFocus(object sender, RoutedEventArgs e) {
            // Records the box's text on entry so Escape and LostFocus have a value to restore.
            TextBox t = ((TextBox)sender);
            this.OriginalValue = t.Text;
        }
    }
}
