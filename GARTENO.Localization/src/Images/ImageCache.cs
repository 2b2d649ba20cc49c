/*
 * Turns a key string into a pack URI for an image embedded in the GARTENO.Localization assembly
 * and loads it as a BitmapImage. ToImage builds its URI through ToImageUri, so both share the same
 * key trimming and file naming.
 */
using System;
using System.Windows.Media.Imaging;

namespace GARTENO.Localization.Images
{
    public class ImageCache
    {
        public ImageCache() { }

        public static string ToImageUri(string fullkey, int imgSize, string extension = null)
        {
            if (String.IsNullOrEmpty(fullkey))
                return String.Empty;

            // Drops everything up to and including the first colon; with no colon IndexOf gives
            // -1, so the whole string is kept.
            fullkey = fullkey.Substring(fullkey.IndexOf(':') + 1);

            var key = fullkey;

            // Each suffix is checked once, in this order, so "Ops.Start.Title" becomes
            // "Ops.Start".
            foreach (var end in new string[] { ".FromButton", ".FromContextMenu", ".Title" })
            {
                if (key.EndsWith(end))
                {
                    key = key.Substring(0, key.LastIndexOf(end));
                }
            }

            var pack = "pack://application:,,,";
            var component = "GARTENO.Localization;component";
            var images = @"Images";
            var ext = extension ?? ".png";
            string imagepath;

            // A size of zero or less leaves out the size part of the file name.
            if (imgSize > 0)
            {
                // Key "Ops.Start" with size 16 gives "Ops.Start.16x16.png".
                imagepath = string.Format("{0}.{1}x{1}{2}", key, imgSize, ext);
            }
            else
            {
                imagepath = string.Format("{0}{1}", key, ext);
            }

            return string.Format("{0}/{1}/{2}/{3}", pack, component, images, imagepath);
        }

        public static BitmapImage ToImage(string fullkey, int imgSize)
        {
            if (String.IsNullOrEmpty(fullkey))
                return null;

            try
            {
                var src = new BitmapImage();
                src.BeginInit();

                var fullimagepath = ToImageUri(fullkey, imgSize);

                src.UriSource = new Uri(fullimagepath);

                if (imgSize > 0)
                {
                    src.DecodePixelWidth = imgSize;
                }
                src.EndInit();

                return src;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
