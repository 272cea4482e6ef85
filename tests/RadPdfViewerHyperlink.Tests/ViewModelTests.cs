using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using Xunit;

namespace RadPdfViewerHyperlink.Tests
{
    public class ViewModelTests
    {
        [Fact]
        public void SettingTheSourceTellsTheBoundViewer()
        {
            // MainWindow sets DataContext before the PDF is made, so the viewer's binding only
            // sees the stream when the view model says Source has changed.
            Assembly program = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "RadPdfViewerHyperlink.exe"));
            object model = Activator.CreateInstance(program.GetType("RadPdfViewerHyperlink.ViewModel", true));
            string changed = null;
            ((INotifyPropertyChanged)model).PropertyChanged += (sender, e) => changed = e.PropertyName;

            model.GetType().GetProperty("Source").SetValue(model, new MemoryStream(new byte[] { 1 }));

            Assert.Equal("Source", changed);
        }
    }
}
