// Stand-in for the Extended WPF Toolkit: maps its XAML namespace to the stand-in's controls.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
