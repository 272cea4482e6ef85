using System.Windows;

namespace RadPdfViewerHyperlink
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
