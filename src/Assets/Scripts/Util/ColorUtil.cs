/*
 * Returns a copy of a color with the same RGB and alpha zero.
 */
using UnityEngine;
namespace WelneVan {
    public static class ColorUtil {
        public static Color SetColorTransparent(Color color) {
            return new Color(color.r, color.g, color.b, 0);
        }
    }
}
