// Stand-in for Telerik UI for WPF's PDF viewer, which the NuGet registry here does not serve. It
// holds only what MainWindow.xaml uses, so that the program builds; it draws nothing of its own.
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]

namespace Telerik.Windows.Controls
{
    public class RadPdfViewer : Control
    {
        public static readonly DependencyProperty DocumentSourceProperty =
            DependencyProperty.Register("DocumentSource", typeof(Stream), typeof(RadPdfViewer));

        public Stream DocumentSource
        {
            get { return (Stream)GetValue(DocumentSourceProperty); }
            set { SetValue(DocumentSourceProperty, value); }
        }
    }
}

namespace Telerik.Windows.Documents.Converters
{
    public class PdfDocumentSourceValueConverter : IValueConverter
    {
        // The bound stream is handed on as the viewer's document source.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
