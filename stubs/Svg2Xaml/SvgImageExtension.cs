// Stand-in for the Svg2Xaml library's SvgImageExtension (an SVG-to-WPF renderer that no
// package registry serves). Only the members GARTENO.Localization's SvgExtension calls are here:
// it reads the SVG file at the URI and draws its path, rect, circle, ellipse, polygon and
// polyline elements with their fill and stroke colours into a DrawingImage. Gradients, text,
// transforms and CSS styles are not drawn.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml.Linq;

namespace Svg2Xaml
{
    public class SvgImageExtension : MarkupExtension
    {
        private readonly Uri _uri;

        public SvgImageExtension(Uri uri)
        {
            _uri = uri;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            using (var stream = OpenStream(_uri))
            {
                var document = XDocument.Load(stream);
                var group = new DrawingGroup();
                foreach (var element in document.Descendants())
                {
                    var geometry = ToGeometry(element);
                    if (geometry == null)
                        continue;

                    var fill = ToBrush((string)element.Attribute("fill") ?? (element.Name.LocalName == "polyline" ? "none" : "black"));
                    var stroke = ToBrush((string)element.Attribute("stroke") ?? "none");
                    var pen = stroke == null ? null : new Pen(stroke, ToDouble(element, "stroke-width", 1));
                    group.Children.Add(new GeometryDrawing(fill, pen, geometry));
                }
                var image = new DrawingImage(group);
                image.Freeze();
                return image;
            }
        }

        private static Stream OpenStream(Uri uri)
        {
            if (uri.IsFile)
                return File.OpenRead(uri.LocalPath);
            return Application.GetResourceStream(uri).Stream;
        }

        private static Geometry ToGeometry(XElement element)
        {
            switch (element.Name.LocalName)
            {
                case "path":
                    return Geometry.Parse((string)element.Attribute("d"));
                case "rect":
                    return new RectangleGeometry(new Rect(ToDouble(element, "x", 0), ToDouble(element, "y", 0), ToDouble(element, "width", 0), ToDouble(element, "height", 0)),
                                                 ToDouble(element, "rx", 0), ToDouble(element, "ry", ToDouble(element, "rx", 0)));
                case "circle":
                    return new EllipseGeometry(new Point(ToDouble(element, "cx", 0), ToDouble(element, "cy", 0)), ToDouble(element, "r", 0), ToDouble(element, "r", 0));
                case "ellipse":
                    return new EllipseGeometry(new Point(ToDouble(element, "cx", 0), ToDouble(element, "cy", 0)), ToDouble(element, "rx", 0), ToDouble(element, "ry", 0));
                case "polygon":
                case "polyline":
                    var points = (string)element.Attribute("points");
                    return points == null ? null : Geometry.Parse("M" + points + (element.Name.LocalName == "polygon" ? "Z" : string.Empty));
            }
            return null;
        }

        private static Brush ToBrush(string color)
        {
            if (string.IsNullOrEmpty(color) || color == "none")
                return null;
            return (Brush)new BrushConverter().ConvertFromInvariantString(color);
        }

        private static double ToDouble(XElement element, string name, double defaultValue)
        {
            var value = (string)element.Attribute(name);
            if (value == null)
                return defaultValue;
            return double.Parse(new string(value.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-' || c == 'e' || c == 'E').ToArray()), CultureInfo.InvariantCulture);
        }
    }
}
