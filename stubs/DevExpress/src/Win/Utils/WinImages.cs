// Stand-in for DevExpress.ExpressApp.Win.Utils: blank placeholder images for the missing icon art.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.ExpressApp.Win.Utils {
    internal static class WinImages {
        private static readonly Dictionary<int, Image> cache = new Dictionary<int, Image>();

        // A blank tinted square, so the icon's place shows.
        public static Image Placeholder(int size) {
            Image image;
            if (!cache.TryGetValue(size, out image)) {
                Bitmap bitmap = new Bitmap(size, size);
                using (Graphics g = Graphics.FromImage(bitmap)) {
                    g.Clear(Color.FromArgb(198, 214, 236));
                }
                cache[size] = image = bitmap;
            }
            return image;
        }
    }
}
