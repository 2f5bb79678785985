namespace FilterPro.Common.Enumerations
{
    /// <summary>
    /// Kind of filter. The Step 1 tags ("Lowpass", "Allpass", ...) parse to these names ignoring case.
    /// </summary>
    public enum FilterType
    {
        LowPass,
        HighPass,
        BandPass,
        BandStop,
        AllPass
    }

    /// <summary>
    /// Circuit used for the stages.
    /// </summary>
    public enum FilterTopology
    {
        SinglePole,
        SallenKey,
        MFB,
        DifferentialMFB,
        Differential
    }

    /// <summary>
    /// Approximation of the filter; the names equal the program's colour settings.
    /// </summary>
    public enum FilterResponse
    {
        Butterworth,
        Bessel,
        Chebyshev_05dB,
        Chebyshev_1dB,
        Chebyshev_2dB,
        Chebyshev_3dB,
        Gaussian_6dB,
        Gaussian_12dB,
        Linear_Phase_05,
        Linear_Phase_005
    }

    /// <summary>
    /// Unit appended by Formatter.ConvertToUserFriendlyValue: Hz or s.
    /// </summary>
    public enum ElectricalUnitTypes
    {
        Frequency,
        Time
    }

    /// <summary>
    /// IEC 60063 preferred number series to which component values are rounded.
    /// </summary>
    public enum StandardValuePrefferedValueSeries
    {
        E6,
        E12,
        E24,
        E48,
        E96,
        E192
    }

    /// <summary>
    /// Passband ripple of the Chebyshev responses.
    /// </summary>
    public enum Ripple
    {
        Ripple_05dB,
        Ripple_1dB,
        Ripple_2dB,
        Ripple_3dB
    }
}
