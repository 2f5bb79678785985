namespace FilterProDT.CustomControls
{
    /// <summary>
    /// The annotated filter pictures of the wizard's specification step. Each flag marks the
    /// parameter whose box has focus.
    /// </summary>
    public interface IAnnotate
    {
        bool isGainSelected { get; set; }
        bool isStopbandAttenuationSelected { get; set; }
        bool isCenterFrequencySelected { get; set; }
        bool isPassbandFrequencySelected { get; set; }
        bool isPassbandRippleSelected { get; set; }
        bool isStopbandFrequencySelected { get; set; }
        bool isPassbandBandwidthSelected { get; set; }
        bool isStopbandBandwidthSelected { get; set; }
        bool isPhaseShiftSelected { get; set; }
    }
}
