// Stand-in for SharpVectors' SvgViewbox (SharpVectors.Converters.Wpf), which 024_ProfileManagerGUI
// uses to show SVG files; the package is not served here. It keeps the source it is given and draws nothing.
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://sharpvectors.codeplex.com/svgc/", "SharpVectors.Converters")]

namespace SharpVectors.Converters
{
    public class SvgViewbox : Viewbox
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(nameof(Source), typeof(Uri), typeof(SvgViewbox));
        public Uri Source { get => (Uri)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }

        public static readonly DependencyProperty StreamSourceProperty = DependencyProperty.Register(nameof(StreamSource), typeof(Stream), typeof(SvgViewbox));
        public Stream StreamSource { get => (Stream)GetValue(StreamSourceProperty); set => SetValue(StreamSourceProperty, value); }
    }
}
