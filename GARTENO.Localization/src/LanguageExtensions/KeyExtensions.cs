/*
 * Gives XAML access to localized text and to images named after keys. LocExtension binds to the
 * indexer of the shared Culture instance. KeyExtensions turns a key's FullKey into image URIs at
 * fixed sizes. The markup extensions take a key string and resolve it to an image. The bitmap
 * extensions go through ImageCache.ToImage, while SvgExtension builds an ".svg" URI and hands it
 * to Svg2Xaml.
 */
using System;
using System.Windows;
using System.Windows.Markup;

using GARTENO.Localization.Keys;
using GARTENO.Localization.Images;

namespace GARTENO.Localization.LanguageExtensions
{
    public class LocExtension : System.Windows.Data.Binding
    {
        /// <summary>
        /// The "[name]" path makes the binding read the indexer of Culture.Instance with name as
        /// its argument. OneWay never writes a value back to the source.
        /// </summary>
        public LocExtension(string name)
            : base("[" + name + "]")
        {
            this.Mode = System.Windows.Data.BindingMode.OneWay;
            this.Source = Culture.Instance;
        }
    }
}

namespace GARTENO.Localization.ImageExtensions
{
    public static class KeyExtensions
    {
        public static string ToImg16x16(this BaseKey key)
        {
            return ImageCache.ToImageUri(key.FullKey, 16);
        }

        public static string ToImg32x32(this BaseKey key)
        {
            return ImageCache.ToImageUri(key.FullKey, 32);
        }

        public static string ToImg80x80(this BaseKey key)
        {
            return ImageCache.ToImageUri(key.FullKey, 80);
        }

        public static string ToImg(this BaseKey key)
        {
            // -1 selects the URI form with no size suffix.
            return ImageCache.ToImageUri(key.FullKey, -1);
        }
    }

    [ContentProperty("Source")]
    public class Img16x16Extension : MarkupExtension
    {
        public string Source { get; set; }

        public Img16x16Extension(string src)
        {
            Source = src;
        }

        /// <summary>
        /// Returns null when Source is empty or the image cannot be loaded, because ToImage does
        /// so.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return ImageCache.ToImage(Source, 16);
        }
    }

    [ContentProperty("Source")]
    public class Img32x32Extension : MarkupExtension
    {
        public string Source { get; set; }

        public Img32x32Extension(string src)
        {
            Source = src;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return ImageCache.ToImage(Source, 32);
        }
    }

    [ContentProperty("Source")]
    public class Img80x80Extension : MarkupExtension
    {
        public string Source { get; set; }

        public Img80x80Extension(string src)
        {
            Source = src;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return ImageCache.ToImage(Source, 80);
        }
    }

    [ContentProperty("Source")]
    public class ImgExtension : MarkupExtension
    {
        public string Source { get; set; }

        public ImgExtension(string src)
        {
            Source = src;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return ImageCache.ToImage(Source, -1);
        }
    }

    [ContentProperty("Source")]
    public class SvgExtension : MarkupExtension
    {
        public string Source { get; set; }

        public SvgExtension(string src)
        {
            Source = src;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // No size suffix and an ".svg" extension are used, and the result of Svg2Xaml's own
            // ProvideValue is returned as is.
            var uri = new Uri(ImageCache.ToImageUri(Source, -1, ".svg"));
            var img = new Svg2Xaml.SvgImageExtension(uri);
            return img.ProvideValue(serviceProvider);
        }
    }
}
