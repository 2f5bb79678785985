/*
 * Lets the user enter a filter specification for one of five filter types, and keeps the text
 * boxes, their validation bounds and an annotated response picture in step. Setting filterType
 * fills the boxes with defaults for that type and swaps in the matching picture. Loaded then
 * chooses the pole-count list and makes each relevant binding validate. TextChanged handlers
 * rebuild RangeValidator rules whose bounds come from a sibling field, so the stopband frequency,
 * stopband bandwidth or all-pass phase delay is checked against the current passband value. Focus
 * handlers highlight the matching part of the picture, and user edits bubble out through the
 * OnTextChanged routed event.
 */
using FilterPro.Common;
using FilterPro.Common.Mathematics;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using FilterProDT.CustomControls;
using FilterProDT.Validators;
using FilterProDT.Converters;

namespace FilterProDT.NewDesignWizard
{
	/// <summary>
	/// Interaction logic for Step2FilterSpec.xaml
	/// </summary>
	public partial class Step2FilterSpec : System.Windows.Controls.UserControl
	{
		/// <summary>
		/// Registered without metadata, so both properties start at 0.0 until a TextChanged handler
		/// writes a parsed value.
		/// </summary>
		public static DependencyProperty filterGainDBProperty = DependencyProperty.Register("filterGainDB", typeof(double), typeof(Step2FilterSpec));
		public static DependencyProperty filterPhaseShiftProperty = DependencyProperty.Register("filterPhaseShift", typeof(double), typeof(Step2FilterSpec));
		/// <summary>
		/// Bubbles, so handlers attached on ancestor elements such as the hosting wizard receive
		/// each notification raised by RaiseInputTextChangedEvent.
		/// </summary>
		private static readonly RoutedEvent OnTextChangedRoutedEvent = EventManager.RegisterRoutedEvent("OnTextChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Step2FilterSpec));
		// Create a custom routed event
		public event RoutedEventHandler OnTextChanged
		{
			add { AddHandler(OnTextChangedRoutedEvent, value); }
			remove { RemoveHandler(OnTextChangedRoutedEvent, value); }
		}
		/// <summary>
		/// The picture currently shown in imageGrid. SetDefaultValues replaces it on each type
		/// change, and the focus handlers set highlight flags on whichever instance is current.
		/// </summary>
		private FilterProDT.CustomControls.IAnnotate annotatedImage;
		/// <summary>
		/// Holds the passband frequency that the stopband bounds read. For Allpass it is swapped
		/// for the XAML "phaseConverter" resource, so frequency updates also reach the bindings
		/// that use that converter.
		/// </summary>
		private FilterProDT.Converters.PhaseDelayToShiftConverter converterPhaseDelay;
		private string _filterType;

		public string filterType
		{
			get { return _filterType; }
			set
			{
				_filterType = value;
				SetDefaultValues();
			}
		}

		public FilterSpec filterSpec
		{
			// Looked up by resource key on every access, so it returns the instance the XAML
			// bindings write into; FindResource throws if the key is missing.
			get { return (FilterSpec)this.FindResource("filterSpecification"); }
		}

		public double filterGainDB
		{
			get { return (double)GetValue(filterGainDBProperty); }
			set { SetValue(filterGainDBProperty, value); }
		}

		public double filterPhaseShift
		{
			get { return (double)GetValue(filterPhaseShiftProperty); }
			set { SetValue(filterPhaseShiftProperty, value); }
		}

		public Step2FilterSpec()
		{
			// Set before InitializeComponent so the inherited Language reaches every child.
			// Bindings and converters then format and parse with the user's culture instead of the
			// WPF default en-US.
			this.Language = System.Windows.Markup.XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag);

			converterPhaseDelay = new PhaseDelayToShiftConverter();

			InitializeComponent();

            if (_filterType != null)
            {
                SetDefaultValues();
            }
			// Gives the picture grid a scale transform, which starts at identity scale.
			imageGrid.RenderTransform = new ScaleTransform();
		}

		public Step2FilterSpec(string filterType)
			: this()
		{
			// The property applies the type's defaults and picture.
			this.filterType = filterType;
		}


		/// <summary>
		/// Type names are matched case-sensitively here, unlike the Compare calls in the
		/// force-poles handlers. The old picture is cleared first so that only one is ever shown.
		/// The defaults already satisfy the validators: Lowpass stopband 5000 lies above passband
		/// 1000, Highpass stopband 2000 lies below passband 10000, and Bandpass and Bandstop swap
		/// their 100 and 1000 bandwidths.
		/// </summary>
		private void SetDefaultValues()
		{
			// Gain and corner attenuation get the same defaults for every type.
			txtGainVV.Text = "1";
			txtCornerFrequencyAttenuation.Text = "-3";
			imageGrid.Children.Clear();
			switch (_filterType)
			{
				case "Lowpass":
					{
						txtPassbandFrequency.Text = "1000";
						txtPassbandRipple.Text = "1";
						txtStopbandAttenuation.Text = "-45";
						txtStopbandFrequency.Text = "5000";
						txtCenterFrequency.Text = "0";
						txtPassbandBandwidth.Text = "0";
						txtStopbandBandwidth.Text = "0";
						txtPhaseDelay.Text = "0";
						txtPhaseShift.Text = "0";

						annotatedImage = new AnnotatedLowpass();
					} break;
				case "Highpass":
					{
						txtPassbandFrequency.Text = "10000";
						txtPassbandRipple.Text = "1";
						txtStopbandAttenuation.Text = "-45";
						txtStopbandFrequency.Text = "2000";
						txtCenterFrequency.Text = "0";
						txtPassbandBandwidth.Text = "0";
						txtStopbandBandwidth.Text = "0";
						txtPhaseDelay.Text = "0";
						txtPhaseShift.Text = "0";
						annotatedImage = new AnnotatedHighpass();
					} break;
				case "Bandpass":
					{
						txtCenterFrequency.Text = "1000";
						txtPassbandRipple.Text = "1";
						txtStopbandAttenuation.Text = "-45";
						txtPassbandBandwidth.Text = "100";
						txtStopbandBandwidth.Text = "1000";
						txtPassbandFrequency.Text = "0";
						txtStopbandFrequency.Text = "0";
						txtPhaseDelay.Text = "0";
						txtPhaseShift.Text = "0";
						annotatedImage = new AnnotatedBandpass();
					} break;
				case "Bandstop":
					{
						txtCenterFrequency.Text = "1000";
						txtPassbandRipple.Text = "1";
						txtStopbandAttenuation.Text = "-45";
						txtPassbandBandwidth.Text = "1000";
						txtStopbandBandwidth.Text = "100";
						txtPassbandFrequency.Text = "0";
						txtStopbandFrequency.Text = "0";
						txtPhaseDelay.Text = "0";
						txtPhaseShift.Text = "0";
						annotatedImage = new AnnotatedBandstop();
					} break;
				case "Allpass":
					{
						txtPassbandFrequency.Text = "1000";
						txtPassbandRipple.Text = "1";
						// Allpass switches to the shared XAML converter and seeds it with 1000,
						// the same value given to the passband box. With that frequency the
						// phase-delay upper bound is 13.9 / (2π·1000) ≈ 0.00221, so the default
						// delay of 0.000175 is valid.
						converterPhaseDelay = (PhaseDelayToShiftConverter)this.FindResource("phaseConverter");
						converterPhaseDelay.Frequency = 1000;
						txtPhaseDelay.Text = "0.000175";
						txtCenterFrequency.Text = "0";
						txtPassbandBandwidth.Text = "0";
						txtStopbandBandwidth.Text = "0";
						annotatedImage = new AnnotatedAllpass();
					} break;
			}

			imageGrid.Children.Add((UserControl)annotatedImage);
		}

		/// <summary>
		/// Calling UpdateSource runs each binding's validation rules, so invalid defaults show
		/// their error state as soon as the control loads. Only the fields that matter for the
		/// current type are pushed.
		/// </summary>
		private void UpdateValidations()
		{
			switch (_filterType)
			{
				case "Lowpass":
					{
						txtGainVV.GetBindingExpression(TextBox.TextProperty).UpdateSource();
						txtGainDB.GetBindingExpression(TextBox.TextProperty).UpdateSource();
						txtPassbandFrequency.GetBindingExpression(TextBox.TextProperty).UpdateSource();
						txtStopbandFrequency.GetBindingExpression(TextBox.TextProperty).UpdateSource();
						txtStopbandAttenuation.GetBindingExpression(TextBox.TextProperty).UpdateSource();
					} break;
				case "Highpass":
					{
						txtGainVV.GetBindingExpression(TextBox.TextProperty).UpdateSource();
						txtGainDB.GetBindingExpression(TextBox.TextProperty).UpdateSource();
						txtPassbandFrequency.GetBindingExpression(TextBox.TextProperty).UpdateSource();
						txtStopbandFrequency.GetBindingExpression(TextBox.TextProperty).UpdateSource();
						txtStopbandAttenuation.GetBindingExpression(TextBox.TextProperty).UpdateSource();
					} break;
				case "Bandpass":
					{
						txtGainVV.GetBindingExpression(TextBox.TextProperty).UpdateSource();
						txtGainDB.GetBindingExpression(TextBox.TextProperty).UpdateSource();
						txtCenterFrequency.GetBindingExpression(TextBox.TextProperty).UpdateSource();
						txtPassbandBandwidth.GetBindingExpression(TextBox.TextProperty).UpdateSource();
						txtStopbandBandwidth.GetBindingExpression(TextBox.TextProperty).UpdateSource();
						txtStopbandAttenuation.GetBindingExpression(TextBox.TextProperty).UpdateSource();
					} break;
				case "Bandstop":
					{
						txtGainVV.GetBindingExpression(TextBox.TextProperty).UpdateSource();
						txtGainDB.GetBindingExpression(TextBox.TextProperty).UpdateSource();
						txtCenterFrequency.GetBindingExpression(TextBox.TextProperty).UpdateSource();
						txtPassbandBandwidth.GetBindingExpression(TextBox.TextProperty).UpdateSource();
						txtStopbandBandwidth.GetBindingExpression(TextBox.TextProperty).UpdateSource();
						txtStopbandAttenuation.GetBindingExpression(TextBox.TextProperty).UpdateSource();
					} break;
				case "Allpass":
					{
						txtGainVV.GetBindingExpression(TextBox.TextProperty).UpdateSource();
						txtGainDB.GetBindingExpression(TextBox.TextProperty).UpdateSource();
						txtPassbandFrequency.GetBindingExpression(TextBox.TextProperty).UpdateSource();
						txtPhaseDelay.GetBindingExpression(TextBox.TextProperty).UpdateSource();
					} break;
			}
		}


		/// <summary>
		/// Rebuilds the phase-delay rule from the current passband text, but only for an enabled
		/// Allpass box. The old rules are cleared first so that bounds do not pile up as the
		/// passband changes.
		/// </summary>
		private void updatePhaseDelayBindings()
		{
			if (string.Compare(_filterType, "Allpass", true) == 0 && null != txtPhaseDelay && txtPhaseDelay.IsEnabled)
			{
				Binding phaseDelayBinding = BindingOperations.GetBinding(txtPhaseDelay, TextBox.TextProperty);
				phaseDelayBinding.ValidationRules.Clear();
				RangeValidator phaseDelayMaxLimit = new RangeValidator();
				phaseDelayMaxLimit.Min = 1e-9;
				// The upper limit shrinks as frequency rises. A passband of 1000 gives 13.9 /
				// 6283.19 ≈ 0.00221, and a passband of 0 divides to +∞ in floating point.
				phaseDelayMaxLimit.Max = 13.9 / (2 * Math.PI * DeFormatter.ConvertFromUserFriendlyValue(txtPassbandFrequency.Text));
				phaseDelayBinding.ValidationRules.Add(phaseDelayMaxLimit);
				txtPhaseDelay.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			}
		}

		/// <summary>
		/// Skipped when the box is disabled or hidden. The rules are cleared for every type, but
		/// only Lowpass and Highpass get a new one.
		/// </summary>
		private void updateStopbandFrequencyBindings()
		{
			if (null != txtStopbandFrequency && txtStopbandFrequency.IsEnabled && txtStopbandFrequency.IsVisible)
			{
				Binding stopbandFrequencyBinding = BindingOperations.GetBinding(txtStopbandFrequency, TextBox.TextProperty);
				stopbandFrequencyBinding.ValidationRules.Clear();
				RangeValidator stopbandFrequencyLimit = new RangeValidator();
				if (_filterType == "Lowpass")
				{
					// Reads the converter's Frequency rather than the text, so
					// txtPassbandFrequency_TextChanged must update that value before calling here.
					// With passband 1000, a Lowpass stopband must fall between 1000 and
					// 10,000,000.
					stopbandFrequencyLimit.Min = converterPhaseDelay.Frequency;
					stopbandFrequencyLimit.Max = 10 * 1000 * 1000;
					stopbandFrequencyBinding.ValidationRules.Add(stopbandFrequencyLimit);
					txtStopbandFrequency.GetBindingExpression(TextBox.TextProperty).UpdateSource();
				}
				else if (_filterType == "Highpass")
				{
					// Highpass mirrors Lowpass: the stopband must lie between 0 and the passband
					// frequency, so with passband 10000 the default of 2000 passes.
					stopbandFrequencyLimit.Max = converterPhaseDelay.Frequency;
					stopbandFrequencyLimit.Min = 0;
					stopbandFrequencyBinding.ValidationRules.Add(stopbandFrequencyLimit);
					txtStopbandFrequency.GetBindingExpression(TextBox.TextProperty).UpdateSource();
				}
			}
		}

		private void updateStopbandBandwidthBindings()
		{
			if (null != txtStopbandBandwidth && txtStopbandBandwidth.IsEnabled && txtStopbandBandwidth.IsVisible)
			{
				Binding stopbandBandwidthBinding = BindingOperations.GetBinding(txtStopbandBandwidth, TextBox.TextProperty);
				stopbandBandwidthBinding.ValidationRules.Clear();
				RangeValidator stopbandBandwidthLimit = new RangeValidator();
				if (_filterType == "Bandpass")
				{
					// Bandpass needs a stopband bandwidth no smaller than the passband bandwidth
					// parsed from its text, for example at least 100 by default. Bandstop below
					// reverses this and caps it at the passband bandwidth.
					stopbandBandwidthLimit.Min = DeFormatter.ConvertFromUserFriendlyValue(txtPassbandBandwidth.Text);
					stopbandBandwidthLimit.Max = 10 * 1000 * 1000;
					stopbandBandwidthBinding.ValidationRules.Add(stopbandBandwidthLimit);
					txtStopbandBandwidth.GetBindingExpression(TextBox.TextProperty).UpdateSource();
				}
				else if (_filterType == "Bandstop")
				{
					stopbandBandwidthLimit.Max = DeFormatter.ConvertFromUserFriendlyValue(txtPassbandBandwidth.Text);
					stopbandBandwidthLimit.Min = 0;
					stopbandBandwidthBinding.ValidationRules.Add(stopbandBandwidthLimit);
					txtStopbandBandwidth.GetBindingExpression(TextBox.TextProperty).UpdateSource();
				}
			}
		}

		private void txtGainDB_TextChanged(object sender, TextChangedEventArgs e)
		{
			// The dB box is bound to the V/V box through DecToDBConverter; its text is parsed here
			// in the user's number format for filterGainDB.
			filterGainDB = DeFormatter.ConvertFromUserFriendlyValue(txtGainDB.Text);
		}

		private void txtPassbandFrequency_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Order matters here: the frequency is stored first, then both rule rebuilds below
			// read it. The phase-shift target refresh re-runs the binding's conversion at the new
			// frequency and is skipped when the frequency is zero or negative.
			converterPhaseDelay.Frequency = this.filterSpec.PassbandFrequency;
			if (converterPhaseDelay.Frequency > 0)
			{
				txtPhaseShift.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
			}

			updateStopbandFrequencyBindings();
			updatePhaseDelayBindings();
		}

		private void txtStopbandFrequency_TextChanged(object sender, TextChangedEventArgs e)
		{
			updateStopbandFrequencyBindings();
		}

		private void txtPassbandBandwidth_TextChanged(object sender, TextChangedEventArgs e)
		{
			updateStopbandBandwidthBindings();
		}

		private void txtStopbandBandwidth_TextChanged(object sender, TextChangedEventArgs e)
		{
			updateStopbandBandwidthBindings();
		}

		private void txtPhaseDelay_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Keeps the converter's frequency current before the phase-delay binding converts the
			// new text.
			converterPhaseDelay.Frequency = this.filterSpec.PassbandFrequency;
		}

		private void txtPhaseShift_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Parses the shown shift in the user's number format and writes it both to the
			// dependency property and straight into the shared specification.
			converterPhaseDelay.Frequency = this.filterSpec.PassbandFrequency;

			filterPhaseShift = DeFormatter.ConvertFromUserFriendlyValue(txtPhaseShift.Text);
			filterSpec.PhaseShift = filterPhaseShift;
		}

		/// <summary>
		/// When poles are forced, drops the range rule on the field that is constrained for this
		/// type. UpdateTarget then re-reads its value from the source with no rule attached.
		/// </summary>
		private void chkBoxForcePoles_Checked(object sender, RoutedEventArgs e)
		{
			if (string.Compare(_filterType, "Lowpass", true) == 0 || string.Compare(_filterType, "Highpass", true) == 0)
			{
				BindingOperations.GetBinding(txtStopbandFrequency, TextBox.TextProperty).ValidationRules.Clear();
				txtStopbandFrequency.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
			}
			else if (string.Compare(_filterType, "Bandpass", true) == 0 || string.Compare(_filterType, "Bandstop", true) == 0)
			{
				BindingOperations.GetBinding(txtStopbandBandwidth, TextBox.TextProperty).ValidationRules.Clear();
				txtStopbandBandwidth.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
			}
			else if (string.Compare(_filterType, "Allpass", true) == 0)
			{
				BindingOperations.GetBinding(txtPhaseDelay, TextBox.TextProperty).ValidationRules.Clear();
				txtPhaseDelay.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
			}
			cmbNumberOfPoles.SelectedItem = cmbNumberOfPoles.SelectedItem;
		}

		/// <summary>
		/// A WPF ToggleButton raises Click after Checked. When the box is checked, the rules
		/// cleared there come back only if the guarded box is still enabled and visible. When it is
		/// unchecked, this handler alone restores them.
		/// </summary>
		private void chkBoxForcePoles_Click(object sender, RoutedEventArgs e)
		{
			if (string.Compare(_filterType, "Lowpass", true) == 0 || string.Compare(_filterType, "Highpass", true) == 0)
			{
				updateStopbandFrequencyBindings();
			}
			else if (string.Compare(_filterType, "Bandpass", true) == 0 || string.Compare(_filterType, "Bandstop", true) == 0)
			{
				updateStopbandBandwidthBindings();
			}
			else if (string.Compare(_filterType, "Allpass", true) == 0)
			{
				updatePhaseDelayBindings();
			}
			// Also tells listeners that the specification input has changed.
			RaiseInputTextChangedEvent();
		}

		/// <summary>
		/// Each GotFocus/LostFocus pair sets and clears one highlight flag on the current picture.
		/// </summary>
		private void txtGainVV_GotFocus(object sender, RoutedEventArgs e)
		{
			annotatedImage.isGainSelected = true;
		}

		private void txtGainVV_LostFocus(object sender, RoutedEventArgs e)
		{
			annotatedImage.isGainSelected = false;
		}

		private void txtGainDB_GotFocus(object sender, RoutedEventArgs e)
		{
			annotatedImage.isGainSelected = true;
		}

		private void txtGainDB_LostFocus(object sender, RoutedEventArgs e)
		{
			annotatedImage.isGainSelected = false;
		}

		private void txtStopbandAttenuation_GotFocus(object sender, RoutedEventArgs e)
		{
			annotatedImage.isStopbandAttenuationSelected = true;
		}

		private void txtStopbandAttenuation_LostFocus(object sender, RoutedEventArgs e)
		{
			annotatedImage.isStopbandAttenuationSelected = false;
		}

		private void txtCenterFrequency_GotFocus(object sender, RoutedEventArgs e)
		{
			annotatedImage.isCenterFrequencySelected = true;
		}

		private void txtCenterFrequency_LostFocus(object sender, RoutedEventArgs e)
		{
			annotatedImage.isCenterFrequencySelected = false;
		}

		private void txtPassbandFrequency_GotFocus(object sender, RoutedEventArgs e)
		{
			annotatedImage.isPassbandFrequencySelected = true;
		}

		private void txtPassbandFrequency_LostFocus(object sender, RoutedEventArgs e)
		{
			annotatedImage.isPassbandFrequencySelected = false;
		}

		private void txtPassbandRipple_GotFocus(object sender, RoutedEventArgs e)
		{
			annotatedImage.isPassbandRippleSelected = true;
		}

		private void txtPassbandRipple_LostFocus(object sender, RoutedEventArgs e)
		{
			annotatedImage.isPassbandRippleSelected = false;
		}

		private void txtStopbandFrequency_GotFocus(object sender, RoutedEventArgs e)
		{
			annotatedImage.isStopbandFrequencySelected = true;
		}

		private void txtStopbandFrequency_LostFocus(object sender, RoutedEventArgs e)
		{
			annotatedImage.isStopbandFrequencySelected = false;
		}

		private void txtPassbandBandwidth_GotFocus(object sender, RoutedEventArgs e)
		{
			annotatedImage.isPassbandBandwidthSelected = true;
		}

		private void txtPassbandBandwidth_LostFocus(object sender, RoutedEventArgs e)
		{
			annotatedImage.isPassbandBandwidthSelected = false;
		}

		private void txtStopbandBandwidth_GotFocus(object sender, RoutedEventArgs e)
		{
			annotatedImage.isStopbandBandwidthSelected = true;
		}

		private void txtStopbandBandwidth_LostFocus(object sender, RoutedEventArgs e)
		{
			annotatedImage.isStopbandBandwidthSelected = false;
		}

		private void txtPhaseDelay_GotFocus(object sender, RoutedEventArgs e)
		{
			// The phase-delay box shares the phase-shift highlight because the picture has no
			// separate delay flag.
			annotatedImage.isPhaseShiftSelected = true;
		}

		private void txtPhaseDelay_LostFocus(object sender, RoutedEventArgs e)
		{
			annotatedImage.isPhaseShiftSelected = false;
		}

		private void txtPhaseShift_GotFocus(object sender, RoutedEventArgs e)
		{
			annotatedImage.isPhaseShiftSelected = true;
		}

		private void txtPhaseShift_LostFocus(object sender, RoutedEventArgs e)
		{
			annotatedImage.isPhaseShiftSelected = false;
		}

		private void imageGrid_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
		{
		}

		/// <summary>
		/// The pole-count list is chosen from _filterType when Loaded fires: Bandpass and Bandstop
		/// get the even-order collection, and every other type gets the full one. Validation runs
		/// afterwards, once the bindings are live.
		/// </summary>
		private void Step2FilterSpec1_Loaded(object sender, RoutedEventArgs e)
		{
			if (_filterType == "Bandpass" || _filterType == "Bandstop")
			{
				Binding cmbBindingEvenPole = new Binding();
				cmbBindingEvenPole.Source = CommonUtils.FilterEvenOrderCollection;

				cmbNumberOfPoles.SetBinding(ComboBox.ItemsSourceProperty, cmbBindingEvenPole);
			}
			else
			{
				Binding cmbBindingPole = new Binding();
				cmbBindingPole.Source = CommonUtils.FilterOrderCollection;

				cmbNumberOfPoles.SetBinding(ComboBox.ItemsSourceProperty, cmbBindingPole);
			}

			UpdateValidations();
		}

		private void OnKeyUpEventHandler(object sender, System.Windows.Input.KeyEventArgs e)
		{
			RaiseInputTextChangedEvent();
		}

		private void txtPassbandRipple_TextChanged(object sender, TextChangedEventArgs e)
		{
			RaiseInputTextChangedEvent();
		}

		/// <summary>
		/// Raised on key up, on passband ripple edits and on force-poles clicks, so the routed
		/// event signals any user change to the specification.
		/// </summary>
		private void RaiseInputTextChangedEvent()
		{
			RoutedEventArgs newEventArgs = new RoutedEventArgs(Step2FilterSpec.OnTextChangedRoutedEvent);
			RaiseEvent(newEventArgs);
		}
	}
}
