// Stand-in for the Microsoft.Research.DynamicDataDisplay chart library: the point markers namespace, which the
// program imports (it draws no markers).
namespace Microsoft.Research.DynamicDataDisplay.PointMarkers
{
    public abstract class PointMarker
    {
    }
}
