/*
 * Declares the view contracts for the filter-stage controls: a shared base of stage-level text
 * fields plus an ElementChanged event, and derived interfaces that add the part values of each
 * stage kind. All values travel as strings. The Vin and Vout visibility flags are write-only, so a
 * caller can show or hide the terminals but cannot read that state back. IResistorAdder does not
 * derive from the base and has only write-only members.
 */
using System;

namespace FilterPro.Common
{
    /// <summary>
    /// Members SchematicViewer sets on every stage control.
    /// </summary>
    public interface IFilterStageView
    {
        event EventHandler<DataEventArgs<UIFilterDataChanged>> ElementChanged;

        string FilterStage { get; set; }

        string PassbandGain { get; set; }

        string NaturalFrequency { get; set; }

        string Q { get; set; }

        string GainBandwidthProduct { get; set; }

        string FilterResponse { get; set; }

        string FilterTopology { get; set; }

        /// <summary>
        /// Setter only: no getter is declared, so the visibility cannot be read back through this
        /// interface.
        /// </summary>
        bool isVinVisible { set; }

        bool isVoutVisible { set; }
    }

    public interface IOnePoleUnityGain : IFilterStageView
    {
        string C1 { get; set; }

        string R1 { get; set; }
    }

    public interface IOnePoleNonUnityGain : IFilterStageView
    {
        string C1 { get; set; }

        string R1 { get; set; }

        string R2 { get; set; }

        string R3 { get; set; }
    }

    /// <summary>
    /// Members SchematicViewer sets on every two-pole stage control.
    /// </summary>
    public interface ITwoPole : IFilterStageView
    {
        string C1 { get; set; }

        string C2 { get; set; }

        string C3 { get; set; }

        string R1 { get; set; }

        string R2 { get; set; }

        string R3 { get; set; }

        string R4 { get; set; }

        string R5 { get; set; }

        string PassbandBandwidth { get; set; }
    }

    /// <summary>
    /// It adds no members to ITwoPole; the two-pole control kinds are told apart by type alone.
    /// </summary>
    public interface ITwoPoleSK : ITwoPole
    {
    }

    public interface ITwoPoleMFB : ITwoPole
    {
    }

    /// <summary>
    /// The summing stage of a band-stop MFB design.
    /// </summary>
    public interface IResistorAdder
    {
        /// <summary>
        /// All four resistor values here are write-only, unlike the get/set part values of the
        /// stage interfaces.
        /// </summary>
        string R4 { set; }

        string R5 { set; }

        string R6 { set; }

        string R7 { set; }

        bool isVinVisible { set; }

        bool isVoutVisible { set; }
    }
}
