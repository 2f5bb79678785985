// Stand-in for the Microsoft.Research.DynamicDataDisplay chart library: the base of the viewport constraints
// (the program derives HWZoomInRestriction from it).
using System;

namespace Microsoft.Research.DynamicDataDisplay.ViewportConstraints
{
    public abstract class ViewportConstraint
    {
        /// <summary>
        /// Raised when the constraint's settings change; the viewport then applies it again.
        /// </summary>
        public event EventHandler Changed;

        protected void RaiseChanged()
        {
            EventHandler handler = Changed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Turns the proposed visible rectangle into the one allowed, knowing the one shown before.
        /// </summary>
        public abstract DataRect Apply(DataRect previousDataRect, DataRect proposedDataRect, Viewport2D viewport);
    }
}
