/*
 * Builds four path segments shaped from a ContentPresenter's rendered size, for a binding that
 * passes the presenter itself as the value. The segments run down the left edge, curve into the
 * bottom, run along the bottom to W, then curve up to the top edge beyond W.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace ProfileManager.GUI.Helper.Converter
{
    public class ContentToPathConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            PathSegmentCollection pathSegmentsCollection = new PathSegmentCollection(4);

            // A value that is not a ContentPresenter makes this cast throw. A null value passes
            // the cast and then fails when ActualHeight is read below.
            ContentPresenter contentPresenter = (ContentPresenter)value;

            // A side of 10 or less, such as before layout, falls back to 10. Example: ActualHeight
            // 20 gives H = 28, and ActualHeight 0 gives H = 10.
            double H = contentPresenter.ActualHeight > 10 ? 1.4 * contentPresenter.ActualHeight : 10;
            double W = contentPresenter.ActualWidth > 10 ? 1.25 * contentPresenter.ActualWidth : 10;

            pathSegmentsCollection.Add(new LineSegment(new Point(1, 0.7 * H), true));
            pathSegmentsCollection.Add(new BezierSegment(new Point(1, 0.9 * H), new Point(0.1 * H, H), new Point(0.3 * H, H), true));
            pathSegmentsCollection.Add(new LineSegment(new Point(W, H), true));
            // The curve ends on the top edge at x = W + 1.3·H. With H = 28 and W = 100, that is x
            // = 136.4.
            pathSegmentsCollection.Add(new BezierSegment(new Point(W + 0.6 * H, H), new Point(W + H, 0), new Point(W + H * 1.3, 0), true));

            return pathSegmentsCollection;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
