namespace McScanner.Tools.GraphicTools {
    using System.Drawing;

    /// <summary>
    /// Static class which make operations with graphics.
    /// </summary>
    public class GraphicsUtils {
        /// <summary>
        /// Prevents a default instance of the <see cref="GraphicsUtils"/> class from being created.
        /// </summary>
        private GraphicsUtils() {
        }
        /// <summary>
        /// Middles the color.
        /// </summary>
        /// <param name="color1">The color1.</param>
        /// <param name="color2">The color2.</param>
        /// <returns>Color.</returns>
        public static Color MiddleColor(Color color1, Color color2) {
            // An average of two bytes never goes above 255, so the clamps after it never take
            // effect here.
            int red = (color1.R + color2.R) / 2;
            int green = (color1.G + color2.G) / 2;
            int blue = (color1.B + color2.B) / 2;

            if (red > 255) red = 255;
            if (green > 255) green = 255;
            if (blue > 255) blue = 255;

            return Color.FromArgb(red, green, blue);
        }

        /// <summary>
        /// Scales the color.
        /// </summary>
        /// <param name="sourceColor">Color of the source.</param>
        /// <param name="scale">The scale.</param>
        /// <returns>Scaled color.</returns>
        public static Color ScaleColor(Color sourceColor, float scale) {
            // Scale 1.5 on R = 200 gives 300, clamped to 255. Negative scales are not clamped and
            // give values that FromArgb rejects.
            int red = (int)(sourceColor.R * scale);
            int green = (int)(sourceColor.G * scale);
            int blue = (int)(sourceColor.B * scale);

            if (red > 255) red = 255;
            if (green > 255) green = 255;
            if (blue > 255) blue = 255;

            return Color.FromArgb(red, green, blue);
        }
    }
}
