/*
 * Builds three icons once, when the class is first used, from SVG-style path data (moves, lines,
 * arcs and closes) drawn in a 24 by 24 box. MAUI's PathGeometryConverter parses the data, and each
 * property hands out the same Geometry instance every time.
 */
using Microsoft.Maui.Controls.Shapes;

namespace bLockShared.Resources.Images
{
    /// <summary>
    /// Icons drawn as geometry.
    /// </summary>
    public static class PredefinedIcons
    {
        public static Geometry Cancel { get; } = Parse("M2,0 L12,10 L22,0 L24,2 L14,12 L24,22 L22,24 L12,14 L2,24 L0,22 L10,12 L0,2 Z");

        public static Geometry Cog { get; } = Parse("M10,0 H14 L15,4 L19,2 L22,5 L20,9 L24,10 V14 L20,15 L22,19 L19,22 L15,20 L14,24 H10 L9,20 L5,22 L2,19 L4,15 L0,14 V10 L4,9 L2,5 L5,2 L9,4 Z M12,8 A4,4 0 1 0 12,16 A4,4 0 1 0 12,8 Z");

        public static Geometry Fingerprint { get; } = Parse("M12,2 A10,10 0 0 1 22,12 V16 H20 V12 A8,8 0 0 0 4,12 V16 H2 V12 A10,10 0 0 1 12,2 Z M12,6 A6,6 0 0 1 18,12 V20 H16 V12 A4,4 0 0 0 8,12 V20 H6 V12 A6,6 0 0 1 12,6 Z M11,10 H13 V22 H11 Z");

        private static Geometry Parse(string data) => (Geometry)new PathGeometryConverter().ConvertFromInvariantString(data)!;
    }
}
