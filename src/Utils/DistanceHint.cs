/*
 * Planes onto which a distance can be projected, or XYZ for full space.
 */
namespace Cynora.Utils
{
    /// <summary>
    /// Hints that can be used to find shortest distance projected 
    /// onto specific planes
    /// </summary>
    public enum DistanceHint
    {
        XY,
        YZ,
        XZ,
        XYZ
    }
}
