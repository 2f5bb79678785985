/*
 * Runs a four-step filter design wizard: step 1 picks the filter type, step 2 the specifications,
 * step 3 a response from a list of candidate filters, and step 4 the topology, while a summary
 * panel of labels is bound to whatever each step holds. Steps 2 to 4 are created lazily by their
 * properties, and those getters rebuild the summary bindings on every read. All three are
 * discarded whenever the filter type text changes. Next, Back or focusing an expander swaps the
 * single control in contentGrid; entering step 3 through Next asks the DesignPresenter to build
 * the filter list, which is then read from _filterList. Validation errors bubbling to the window
 * and input in StepsStackPanel drive the IsStep2Valid and IsStep2Dirty flags that gate those
 * moves, and Finish hands the design to the presenter and the settings, then hides the window so
 * it can be shown again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using FilterProDT.Converters;
using FilterPro.Common;
using FilterPro.Common.Enumerations;
using FilterPro.Presenter.Design;
using Filter = FilterPro.Common.Filter;
using FilterPro.Common.Properties;
using FilterProDT.Properties;
using Settings = FilterPro.Presenter.Properties.Settings;

namespace FilterProDT.NewDesignWizard
{
    /// <summary>
    /// Interaction logic for NewDesign.xaml
    /// </summary>
    public partial class NewDesign : Window, IDesignView
    {
        /// <summary>
        /// Built in the constructor with this window as its view, once step 1 exists.
        /// </summary>
        private readonly DesignPresenter _designPresenter;

        /// <summary>
        /// The control now shown in contentGrid; navigation decides the next step by comparing this
        /// reference with the step fields.
        /// </summary>
        private UserControl _currentControl;
        /// <summary>
        /// Step 1 lives as long as the window; steps 2 to 4 are set to null by
        /// filterTypeChangedEventHandler and rebuilt by their getters.
        /// </summary>
        private readonly Step1FilterType _ftStep1;
        private Step2FilterSpec _ftStep2;
        private Step3FilterResponse _ftStep3;
        private Step4FilterTopology _ftStep4;
        /// <summary>
        /// Watches changes to TextBlock.Text; attached to lblFilterType so a new filter type in
        /// step 1 resets the later steps.
        /// </summary>
        private readonly DependencyPropertyDescriptor _filtetTypeDependencyPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(TextBlock.TextProperty, typeof(TextBlock));
        /// <summary>
        /// Assigned only through the filterList setter; btnNext_Click checks it after
        /// BuildFilterList and hands it to step 3.
        /// </summary>
        private IList<Filter> _filterList;
        /// <summary>
        /// Starts true so Next is not blocked before any validation error has been raised.
        /// </summary>
        private bool _isStep2Valid = true;
        /// <summary>
        /// Each read rebinds the summary labels to the current step 2 instance and resets which
        /// spec inputs are visible for the step 1 type. The null check must come first because both
        /// helpers dereference _ftStep2.
        /// </summary>
        public Step2FilterSpec FtStep2
        {
            get
            {
                if(_ftStep2 == null)
                {
                    _ftStep2 = new Step2FilterSpec();                    
                }
                createSpecBindings();
                setupFilterSpecsFields();
                // Copies the type only when it differs, so an unchanged type does not reassign the
                // step 2 property.
                if (_ftStep2.filterType != _ftStep1.filterType) _ftStep2.filterType = _ftStep1.filterType;
                return _ftStep2;
            }
            set { _ftStep2 = value; }
        }

        /// <summary>
        /// Passes the current filter list to the constructor when one exists, and on every read
        /// rebinds the response and order labels and reassigns FilterList so step 3 shows the
        /// latest list.
        /// </summary>
        public Step3FilterResponse FtStep3
        {
            get
            {
                if (_ftStep3 == null)
                {
                    if (_filterList != null) 
                        _ftStep3 = new Step3FilterResponse(_filterList);
                    else 
                        _ftStep3 = new Step3FilterResponse();
                }
                createResponseAndOrderBindings();
                _ftStep3.FilterList = _filterList;
                return _ftStep3;
            }
            set { _ftStep3 = value; }
        }

        /// <summary>
        /// Both the constructor call and the order sync read _ftStep3.filterOrder, so step 3 must
        /// exist before this getter runs. Type and order are reassigned on every read so an
        /// existing step 4 follows changes made in steps 1 and 3.
        /// </summary>
        public Step4FilterTopology FtStep4
        {
            get
            {
                if (_ftStep4 == null)
                    _ftStep4 = new Step4FilterTopology(_ftStep1.filterType, _ftStep3.filterOrder);

                createTopologyBindings();
                _ftStep4.filterType = _ftStep1.filterType;
                _ftStep4.filterOrder = _ftStep3.filterOrder;
                return _ftStep4;
            }
            set { _ftStep4 = value; }
        }

        /// <summary>
        /// Cleared by OnErrorEvent and reset to true on a filter type change; btnNext_Click reads
        /// it when entering step 2 to keep Next disabled.
        /// </summary>
        public bool IsStep2Valid
        {
            get { return _isStep2Valid; }
            set { _isStep2Valid = value; }
        }
        
        /// <summary>
        /// Raised by any key-up or button click inside StepsStackPanel; btnNext_Click clears it
        /// after rebuilding the filter list, so unchanged specs are not rebuilt.
        /// </summary>
        public bool IsStep2Dirty { get; set; }

        public NewDesign()
        {
            InitializeComponent();
            // WPF bindings format with en-US unless Language is set, so this makes the F2 and E2
            // summary formats use the user's culture, e.g. a decimal comma.
            Language = System.Windows.Markup.XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag);
            _ftStep1 = new Step1FilterType();            

            // contentGrid holds exactly one child from here on; SetCurrentControl relies on this
            // when it removes index 0.
            contentGrid.Children.Add(_ftStep1);
            var sBinding = new System.Windows.Data.Binding("filterType") { Source = _ftStep1 };
            lblFilterType.SetBinding(TextBlock.TextProperty, sBinding);
            _currentControl = _ftStep1;
            _designPresenter = new DesignPresenter(this);
            // lblFilterType.Text is bound to step 1's filterType just above, so this fires
            // whenever the user picks a new type.
            _filtetTypeDependencyPropertyDescriptor.AddValueChanged(lblFilterType, filterTypeChangedEventHandler);
            // Validation.ErrorEvent bubbles from any binding in the window that reports validation
            // errors, so one handler covers the fields of every step.
            AddHandler(Validation.ErrorEvent, new RoutedEventHandler(OnErrorEvent));
            // Click is handled here too, so a button press inside StepsStackPanel marks the specs
            // dirty even when no value was typed.
            StepsStackPanel.AddHandler(UIElement.KeyUpEvent, new RoutedEventHandler(OnStep2ValuesChanged));
            StepsStackPanel.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OnStep2ValuesChanged));
            // Starts dirty so the first move into step 3 always builds the filter list.
            IsStep2Dirty = true;
        }

        /// <summary>
        /// The response label combines filterResponse and PassbandRipple through
        /// FilterResponseMultiValueConverter, so it refreshes when either value changes.
        /// </summary>
        private void createResponseAndOrderBindings()
        {
            var responseMultivalueBinding = new System.Windows.Data.MultiBinding();
            responseMultivalueBinding.Converter = new FilterResponseMultiValueConverter();
            responseMultivalueBinding.Bindings.Add(new System.Windows.Data.Binding { Source = _ftStep3, Path = new PropertyPath("filterResponse") });
            responseMultivalueBinding.Bindings.Add(new System.Windows.Data.Binding { Source = _ftStep3, Path = new PropertyPath("PassbandRipple") });
            lblFilterResponse.SetBinding(TextBlock.TextProperty, responseMultivalueBinding);

            var orderBinding = new System.Windows.Data.Binding("filterOrder");
            orderBinding.Source = _ftStep3;
            lblFilterOrder.SetBinding(TextBlock.TextProperty, orderBinding);
        }

        /// <summary>
        /// Shows step 4's topology through FilterTopologyConverter; called on each FtStep4 read so
        /// the label follows the current step 4 instance.
        /// </summary>
        private void createTopologyBindings()
        {
            var sBinding = new System.Windows.Data.Binding("filterTopology");
            sBinding.Source = _ftStep4;
            sBinding.Converter = new FilterTopologyConverter();
            lblFilterTopology.SetBinding(TextBlock.TextProperty, sBinding);
        }

        /// <summary>
        /// Binds each summary value label to step 2's filterSpec or to step 2 itself, and binds
        /// each summary row's Visibility to the matching step 2 input, so the summary shows only
        /// the fields the current filter type uses. F2 gives two decimals, e.g. 1000 becomes
        /// 1000.00.
        /// </summary>
        private void createSpecBindings()
        {
            var sBinding = new System.Windows.Data.Binding("Gain");
            sBinding.Source = _ftStep2.filterSpec;
            sBinding.StringFormat = "F2";
            lblGainVV.SetBinding(TextBlock.TextProperty, sBinding);
            sBinding = new System.Windows.Data.Binding("Visibility");
            sBinding.Source = _ftStep2.txtGainVV;
            rtxtGain.SetBinding(VisibilityProperty, sBinding);

            sBinding = new System.Windows.Data.Binding("filterGainDB");
            sBinding.Source = _ftStep2;
            sBinding.StringFormat = "F2";
            lblGainDB.SetBinding(TextBlock.TextProperty, sBinding);
            sBinding = new System.Windows.Data.Binding("Visibility");
            sBinding.Source = _ftStep2.txtGainDB;
            // SetBinding replaces any earlier binding on the same property, so after this line
            // rtxtGain follows txtGainDB and no longer follows txtGainVV.
            rtxtGain.SetBinding(VisibilityProperty, sBinding);

            sBinding = new System.Windows.Data.Binding("PassbandRipple");
            sBinding.Source = _ftStep2.filterSpec;
            lblPassbandRipple.SetBinding(TextBlock.TextProperty, sBinding);
            sBinding = new System.Windows.Data.Binding("Visibility");
            sBinding.Source = _ftStep2.txtPassbandRipple;
            rtxtPassbandRipple.SetBinding(VisibilityProperty, sBinding);

            sBinding = new System.Windows.Data.Binding("CornerFrequencyAttenuation");
            sBinding.StringFormat = "F2";
            sBinding.Source = _ftStep2.filterSpec;
            lblCornerFrequencyAttenuation.SetBinding(TextBlock.TextProperty, sBinding);
            sBinding = new System.Windows.Data.Binding("Visibility");
            sBinding.Source = _ftStep2.txtCornerFrequencyAttenuation;
            rtxtCornerFrequencyAttenuation.SetBinding(VisibilityProperty, sBinding);

            sBinding = new System.Windows.Data.Binding("StopbandAttenuation");
            sBinding.StringFormat = "F2";
            sBinding.Source = _ftStep2.filterSpec;
            lblStopbandAttenuation.SetBinding(TextBlock.TextProperty, sBinding);
            sBinding = new System.Windows.Data.Binding("Visibility");
            sBinding.Source = _ftStep2.txtStopbandAttenuation;
            rtxtStopbandAttenuation.SetBinding(VisibilityProperty, sBinding);

            sBinding = new System.Windows.Data.Binding("PassbandFrequency");
            sBinding.Source = _ftStep2.filterSpec;
            sBinding.StringFormat = "F2";
            lblPassbandFrequency.SetBinding(TextBlock.TextProperty, sBinding);
            sBinding = new System.Windows.Data.Binding("Visibility");
            sBinding.Source = _ftStep2.txtPassbandFrequency;
            rtxtPassbandFrequency.SetBinding(VisibilityProperty, sBinding);

            sBinding = new System.Windows.Data.Binding("CenterFrequency");
            sBinding.Source = _ftStep2.filterSpec;
            sBinding.StringFormat = "F2";
            lblCenterFrequency.SetBinding(TextBlock.TextProperty, sBinding);
            sBinding = new System.Windows.Data.Binding("Visibility");
            sBinding.Source = _ftStep2.txtCenterFrequency;
            rtxtCenterFrequency.SetBinding(VisibilityProperty, sBinding);

            sBinding = new System.Windows.Data.Binding("StopbandFrequency");
            sBinding.StringFormat = "F2";
            sBinding.Source = _ftStep2.filterSpec;
            lblStopbandFrequency.SetBinding(TextBlock.TextProperty, sBinding);
            sBinding = new System.Windows.Data.Binding("Visibility");
            sBinding.Source = _ftStep2.txtStopbandFrequency;
            rtxtStopbandFrequency.SetBinding(VisibilityProperty, sBinding);

            sBinding = new System.Windows.Data.Binding("PassbandBandwidth");
            sBinding.StringFormat = "F2";
            sBinding.Source = _ftStep2.filterSpec;
            lblPassbandBandwidth.SetBinding(TextBlock.TextProperty, sBinding);
            sBinding = new System.Windows.Data.Binding("Visibility");
            sBinding.Source = _ftStep2.txtPassbandBandwidth;
            rtxtPassbandBandwidth.SetBinding(VisibilityProperty, sBinding);

            sBinding = new System.Windows.Data.Binding("StopbandBandwidth");
            sBinding.Source = _ftStep2.filterSpec;
            sBinding.StringFormat = "F2";
            lblStopbandBandwidth.SetBinding(TextBlock.TextProperty, sBinding);
            sBinding = new System.Windows.Data.Binding("Visibility");
            sBinding.Source = _ftStep2.txtStopbandBandwidth;
            rtxtStopbandBandwidth.SetBinding(VisibilityProperty, sBinding);

            sBinding = new System.Windows.Data.Binding("PhaseDelay");
            sBinding.Source = _ftStep2.filterSpec;
            // E2 gives scientific notation with two decimals, e.g. 0.000123 shows as 1.23E-004.
            sBinding.StringFormat = "E2";
            lblPhaseDelay.SetBinding(TextBlock.TextProperty, sBinding);
            sBinding = new System.Windows.Data.Binding("Visibility");
            sBinding.Source = _ftStep2.txtPhaseDelay;
            rtxtPhaseDelay.SetBinding(VisibilityProperty, sBinding);

            sBinding = new System.Windows.Data.Binding("filterPhaseShift");
            sBinding.Source = _ftStep2;
            sBinding.StringFormat = "F2";
            lblPhaseShift.SetBinding(TextBlock.TextProperty, sBinding);
            sBinding = new System.Windows.Data.Binding("Visibility");
            sBinding.Source = _ftStep2.txtPhaseShift;
            rtxtPhaseShift.SetBinding(VisibilityProperty, sBinding);

            sBinding = new System.Windows.Data.Binding("NumberOfPoles");
            sBinding.Source = _ftStep2.filterSpec;
            lblNumberOfPoles.SetBinding(TextBlock.TextProperty, sBinding);
            // This row follows the force-poles check box through BooleanToHiddenVisibility rather
            // than an input's visibility.
            sBinding = new System.Windows.Data.Binding("IsChecked");
            sBinding.Source = _ftStep2.chkBoxForcePoles;
            sBinding.Converter = new BooleanToHiddenVisibility();
            rtxtNumberOfPoles.SetBinding(VisibilityProperty, sBinding);
        }

        /// <summary>
        /// Chooses the step 2 inputs by the step 1 type string, which is compared case-sensitively.
        /// Any type other than the four names listed falls through to the last branch. Hidden keeps
        /// the layout space; gain and corner frequency attenuation are not touched here.
        /// </summary>
        private void setupFilterSpecsFields()
        {
            if(_ftStep1.filterType == "Lowpass" || _ftStep1.filterType == "Highpass")
            {
                _ftStep2.txtPassbandFrequency.Visibility = Visibility.Visible;
                _ftStep2.txtPassbandRipple.Visibility = Visibility.Visible;
                _ftStep2.txtStopbandFrequency.Visibility = Visibility.Visible;
                _ftStep2.txtStopbandAttenuation.Visibility = Visibility.Visible;
                _ftStep2.txtCenterFrequency.Visibility = Visibility.Hidden;
                _ftStep2.txtPassbandBandwidth.Visibility = Visibility.Hidden;
                _ftStep2.txtStopbandBandwidth.Visibility = Visibility.Hidden;
                _ftStep2.txtPhaseDelay.Visibility = Visibility.Hidden;
                _ftStep2.txtPhaseShift.Visibility = Visibility.Hidden;
            }
            else if((_ftStep1.filterType == "Bandpass" || _ftStep1.filterType == "Bandstop"))
            {
                _ftStep2.txtCenterFrequency.Visibility = Visibility.Visible;
                _ftStep2.txtPassbandRipple.Visibility = Visibility.Visible;
                _ftStep2.txtPassbandBandwidth.Visibility = Visibility.Visible;
                _ftStep2.txtStopbandBandwidth.Visibility = Visibility.Visible;
                _ftStep2.txtStopbandAttenuation.Visibility = Visibility.Visible;
                _ftStep2.txtPassbandFrequency.Visibility = Visibility.Hidden;
                _ftStep2.txtStopbandFrequency.Visibility = Visibility.Hidden;
                _ftStep2.txtPhaseDelay.Visibility = Visibility.Hidden;
                _ftStep2.txtPhaseShift.Visibility = Visibility.Hidden;
            }
            else
            {
                _ftStep2.txtPassbandFrequency.Visibility = Visibility.Visible;
                _ftStep2.txtPhaseDelay.Visibility = Visibility.Visible;
                _ftStep2.txtPhaseShift.Visibility = Visibility.Visible;
                _ftStep2.txtPassbandRipple.Visibility = Visibility.Hidden;
                _ftStep2.txtStopbandFrequency.Visibility = Visibility.Hidden;
                _ftStep2.txtStopbandAttenuation.Visibility = Visibility.Hidden;
                _ftStep2.txtCenterFrequency.Visibility = Visibility.Hidden;
                _ftStep2.txtPassbandBandwidth.Visibility = Visibility.Hidden;
                _ftStep2.txtStopbandBandwidth.Visibility = Visibility.Hidden;
            }
        }
    
        /// <summary>
        /// The middle branch leaves btnNext.IsEnabled alone so a validation block set elsewhere
        /// stays in force. The Finish caption set for step 4 is what btnNext_Click tests before
        /// calling FinishWizard.
        /// </summary>
        private void UpdateButtons()
        {
            if(_currentControl == _ftStep1)
            {
                btnBack.IsEnabled = false;
                btnNext.Content = "Next";
                btnNext.IsEnabled = true;
            }
            else if(_currentControl == _ftStep2 || _currentControl == _ftStep3)
            {
                btnBack.IsEnabled = true;
                btnNext.Content = "Next";                    
            }
            else if(_currentControl == _ftStep4)
            {
                btnBack.IsEnabled = true;
                btnNext.Content = "Finish";
            }
        }

        /// <summary>
        /// Ignores its parameter and uses _currentControl. It returns through the getters, so
        /// bindings are rebuilt; from step 4 the last branch returns step 4 again.
        /// </summary>
        private UserControl GetNext(UserControl current)
        {
            if (_currentControl == _ftStep1)
                return FtStep2;
            else if (_currentControl == _ftStep2)
                return FtStep3;
            else
                return FtStep4;
        }

        /// <summary>
        /// Uses the fields directly instead of the getters, so going back does not rebuild bindings
        /// or create steps. Steps 1 and 2 both lead to step 1, step 3 leads to step 2, and step 4
        /// leads to step 3.
        /// </summary>
        private UserControl GetBack(UserControl current)
        {
            if(current == _ftStep1 || _currentControl == _ftStep2)
                return _ftStep1;
            if (current == _ftStep3)
                return _ftStep2;
            return _ftStep3;
        }
        /// <summary>
        /// Runs in order: reset settings, let the presenter build parameters, mark an unsaved
        /// design open, and return the wizard to step 1. Then it hides the window, registers it as
        /// the saved wizard and stores the chosen response and a clone of the filter. Because
        /// SetCurrentControl changes _currentControl, the redisplay at the end of btnNext_Click
        /// shows step 1. If any step throws, the steps before it stay applied and the error is
        /// shown.
        /// </summary>
        private void FinishWizard()
        {
            FilterPro.Common.Properties.Settings.Default.SeedCap = 0;
            
            try
            {
                FilterProDT.Properties.Settings.Default.ShowReferenceCurves = false;
                _designPresenter.BuildFilterParameters();
                Settings.Default.IsDesignOpen = true;
                Settings.Default.DesignFileName = String.Empty;
                SetCurrentControl(_ftStep1);
                _ftStep3.FilterList = null;
                // The window is hidden rather than closed so this instance can be stored and shown
                // again.
                Visibility = Visibility.Hidden;   
                // Closes an earlier saved wizard only when it is a different instance, so a single
                // wizard stays registered.
                if (FilterProDT.Properties.Settings.Default.SavedWizard != null && FilterProDT.Properties.Settings.Default.SavedWizard != this)
                    FilterProDT.Properties.Settings.Default.SavedWizard.Close();                
                FilterProDT.Properties.Settings.Default.SavedWizard = this;
                if (_ftStep3 != null && _ftStep3.Step3FilterResponse1 != null && !string.IsNullOrEmpty(_ftStep3.Step3FilterResponse1.filterResponse.ToString()))
                    FilterProDT.Properties.Settings.Default.SelectedFilterResponse = _ftStep3.Step3FilterResponse1.filterResponse;
                FilterProDT.Properties.Settings.Default.SessionFilter = filter.Clone() as Filter;
            }
            catch(Exception ex)
            {
                ShowErrorMessage(ex.Message, "ERROR!");
            }
            
        }
        
        /// <summary>
        /// Passes the work to the presenter; btnNext_Click then reads _filterList to see whether
        /// any candidates came back.
        /// </summary>
        private void BuildFilterListforResponses()
        {
            _designPresenter.BuildFilterList();
        }
        /// <summary>
        /// Removes only index 0, so it depends on contentGrid holding exactly one child.
        /// </summary>
        private void SetCurrentControl(UserControl control)
        {
            _currentControl = control;
            contentGrid.Children.RemoveAt(0);
            contentGrid.Children.Add(_currentControl);
            UpdateButtons();
        }

        /// <summary>
        /// Added disables Next at once. Removed re-enables it only if no ContentPresenter in step
        /// 2's errorMessages still has content and is visible, e.g. with two errors showing,
        /// removing one leaves Next disabled. Cast throws if any child of errorMessages is not a
        /// ContentPresenter.
        /// </summary>
        private void OnErrorEvent(object sender, RoutedEventArgs e)
        {
            var errorArgs = e as ValidationErrorEventArgs;
            if (errorArgs != null)
            {
                switch (errorArgs.Action)
                {
                    case ValidationErrorEventAction.Added:
                        IsStep2Valid = false;
                        btnNext.IsEnabled = false;
                        break;
                    case ValidationErrorEventAction.Removed:
                        bool res = true;
                        // The error's source is the step 2 box itself, so the step is taken from
                        // the wizard.
                        var step2 = _ftStep2;
                        if (step2 != null)
                        {
                            var visibleErrors =
                                (from child in step2.errorMessages.Children.Cast<ContentPresenter>()
                                 where
                                     child.Content != null &&
                                     Equals(child.Visibility, Visibility.Visible)
                                 select child);
                            if (visibleErrors.Count() > 0)
                                res = false;
                        }
                        IsStep2Valid = res;
                        btnNext.IsEnabled = res;
                        break;
                    default:
                        IsStep2Valid = true;
                        btnNext.IsEnabled = true;
                        break;
                }                                
            }
        }

        /// <summary>
        /// Attached to StepsStackPanel, so any routed key-up or click in it counts, whichever step
        /// raised it. Marking it handled stops the event from bubbling further.
        /// </summary>
        private void OnStep2ValuesChanged(object sender, RoutedEventArgs routedEventArgs)
        {
            IsStep2Dirty = true;
            routedEventArgs.Handled = true;
        }

        /// <summary>
        /// Expander focus switches steps directly, so unlike Next it does not enable later
        /// expanders, apply the step 2 validity gate or rebuild the filter list.
        /// </summary>
        private void FilterTypeExpander_GotFocus(object sender, RoutedEventArgs e)
        {
            if(_currentControl == _ftStep1) return;
            SetCurrentControl(_ftStep1);
        }

        private void FilterSpecificationsExpander_GotFocus(object sender, RoutedEventArgs e)
        {
            if(_currentControl == _ftStep2) return;
            SetCurrentControl(FtStep2);
        }

        private void FilterResponseExpander_GotFocus(object sender, RoutedEventArgs e)
        {
            if(_currentControl == _ftStep3) return;
            // Step 3 reached this way gets the existing _filterList even when IsStep2Dirty is set.
            SetCurrentControl(FtStep3);
        }

        private void FilterTopologiesExpander_GotFocus(object sender, RoutedEventArgs e)
        {
            if(_currentControl == _ftStep4) return;
            SetCurrentControl(FtStep4);
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // Next is re-enabled on every Back, even if step 2 still has errors.
            SetCurrentControl(GetBack(_currentControl));
            btnNext.IsEnabled = true;
        }
        
        /// <summary>
        /// Enables and expands the next expander first, then moves on. Entering step 2 applies the
        /// validity flag. Entering step 3 rebuilds the filter list if the specs are dirty and
        /// refuses to move if it is empty. Clicking on step 4 once the caption reads Finish
        /// completes the wizard.
        /// </summary>
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            if (_currentControl == _ftStep1)
            {
                FilterSpecificationsExpander.IsEnabled = true;
                FilterSpecificationsExpander.IsExpanded = true;
            }
            else if (_currentControl == _ftStep2)
            {
                FilterResponseExpander.IsEnabled = true;
                FilterResponseExpander.IsExpanded = true;
            }
            else if (_currentControl == _ftStep3)
            {
                FilterTopologiesExpander.IsEnabled = true;
                FilterTopologiesExpander.IsExpanded = true;                
            }
            var tmp = _currentControl;
            _currentControl = GetNext(_currentControl);
            if (_currentControl == _ftStep2)
            {
                if(!IsStep2Valid)
                    btnNext.IsEnabled = false;
            }
            else if (_currentControl == _ftStep3)
            {
                // The flag is cleared even if the rebuilt list turns out empty, so retrying Next
                // without editing does not rebuild again.
                if(IsStep2Dirty)
                {
                    BuildFilterListforResponses();
                    IsStep2Dirty = false;
                }
                // On an empty list the current control is restored and the grid is left untouched.
                // FilterResponseExpander has already been enabled above and stays enabled.
                if (_filterList == null || _filterList.Count == 0)
                {
                    _currentControl = tmp;
                    ShowErrorMessage(FilterPro.Presenter.Properties.Resources.ORDER_GREATERTHAN_TEN, FilterPro.Presenter.Properties.Resources.ERROR_OCCURRED);
                    return;
                }
                _ftStep3.FilterList = _filterList;
            }
            else if (_currentControl == _ftStep4)
            {
                // Coming from step 3 the caption still says Next because UpdateButtons has not run
                // yet, so this only fires on the click made while step 4 is shown.
                if (btnNext.Content.ToString() == "Finish")
                FinishWizard();
            }
            // Removes every child rather than index 0 so the grid ends with exactly the chosen
            // control.
            contentGrid.Children.RemoveRange(0, contentGrid.Children.Count);
            contentGrid.Children.Add(_currentControl);
            UpdateButtons();
        }


        /// <summary>
        /// Disables the later expanders and drops steps 2 to 4 so their getters rebuild them and
        /// their bindings for the new type. _filterList and IsStep2Dirty are left as they are.
        /// </summary>
        private void filterTypeChangedEventHandler(object sender, EventArgs e)
        {
            FilterSpecificationsExpander.IsEnabled = false;
            FilterResponseExpander.IsEnabled = false;
            FilterTopologiesExpander.IsEnabled = false;
            IsStep2Valid = true;
            _ftStep2 = null;
            _ftStep3 = null;
            _ftStep4 = null;
        }

        private void chkBoxShowDesignWizardOnStartup_Click(object sender, RoutedEventArgs e)
        {
            // Writes the FilterProDT settings to storage on each click.
            FilterProDT.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Every close request, including btnCancel's Close, is cancelled and turned into a hide,
        /// so the window instance stays alive.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            Visibility = Visibility.Hidden;
            e.Cancel = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public void ShowErrorMessage(string message, string title)
        {
            MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Parses step 1's string into the enum ignoring case, e.g. lowpass and Lowpass match the
        /// same member. A string that names no member throws ArgumentException.
        /// </summary>
        public FilterType filterType
        {
            get {
                return (FilterType)Enum.Parse(typeof(FilterType), _ftStep1.filterType,true);
            }
        }

        /// <summary>
        /// Step 2 must have been created, otherwise this dereferences null.
        /// </summary>
        public FilterSpec filterSpec
        {
            get { return _ftStep2.filterSpec; }
        }

        /// <summary>
        /// Parses step 3's selected response ignoring case, so step 3 must exist and hold a member
        /// name of FilterResponse.
        /// </summary>
        public FilterResponse filterResponse
        {
            get {
                return (FilterResponse)Enum.Parse(typeof(FilterResponse), _ftStep3.filterResponse, true);
            }
        }
        
        public FilterTopology filterTopology
        {
            get { return (FilterTopology)Enum.Parse(typeof(FilterTopology),_ftStep4.filterTopology, true); }
        }

        /// <summary>
        /// The getter casts Owner to MainWindow and returns its active filter, or a new unstored
        /// Filter when there is none. The setter stores a filter only when it has at least one
        /// stage, so an empty one leaves the active filter unchanged. Any exception, such as from a
        /// null value, is shown with its source and stack trace.
        /// </summary>
        public Filter filter
        {
            get
            {
                var mainWindow = (MainWindow)Owner;
                if (mainWindow.ActiveFilter != null)
                    return mainWindow.ActiveFilter;
                return new Filter();
            }
            set
            {
                try
                {
                    if (value.filterStageList.Count > 0)
                    {
                        var mainWindow = (MainWindow)Owner;
                        mainWindow.ActiveFilter = value;
                    }
                }
                catch (Exception ex)
                {
                    ShowErrorMessage("Error message: " + ex.Message + "\nSource: " + ex.Source + "\nStack trace: " + ex.StackTrace, "ERROR!");
                }
            }
        }
        
        /// <summary>
        /// Plain access to _filterList, which step 3 receives and btnNext_Click checks for
        /// emptiness.
        /// </summary>
        public IList<Filter> filterList
        {
            get { return _filterList; }
            set { _filterList = value; }
        }
    }
}
