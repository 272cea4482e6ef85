/*
 * Builds a PDF when the window opens and hands it to a view model that is set as the window's
 * DataContext. The constructor fills a serializable list of name and file-path entries, which
 * GetXmlDocument turns into an XmlDocument. An XSLT stylesheet read from the Document folder turns
 * that XML into XSL-FO, and FO.NET renders the FO as PDF bytes. TransformPdf runs
 * TransformToXmlDocument (getxslt, then Transform) and then MakePdf. The bytes are wrapped in a
 * MemoryStream and assigned to model.Source, which raises PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Xml.XPath;
using Fonet;
using Fonet.Render.Pdf;
using System.Windows.Controls;
using System.Linq;

namespace RadPdfViewerHyperlink
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// One instance is shared: the constructor binds it as the DataContext and later gives it
        /// the PDF stream.
        /// </summary>
        ViewModel model = new ViewModel();

        public MainWindow()
        {
            //in this demo, we display the PDF in a RadPdfViewer control

            InitializeComponent();

            this.DataContext = model;


            //initialize xml documents
            Documents DocCol = new Documents();
            DocCol.Document = new List<DocumentAttribute>();
            // The stylesheet path is built from the application base directory, and a missing file
            // throws here before any PDF is made.
            string docxsl = System.IO.File.ReadAllText(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Document", "DocumentsXslt.xslt"));
            DocumentAttribute doc1 = new DocumentAttribute();
            doc1.Name = "Click Here - PdfFile Not open";
            // Paths are absolute, so the serialized XML gives the stylesheet full file paths.
            doc1.FileName = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Document", "TestPdf.pdf");

            DocCol.Document.Add(doc1);

            DocumentAttribute doc2 = new DocumentAttribute();
            doc2.Name = " Click Here -  Textfile open";
            doc2.FileName = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Document", "Test.txt");


            DocCol.Document.Add(doc2);

            //Define xslt arguments
            XsltArgumentList xslArg = new XsltArgumentList();

            // Convert Members into an XmlDocument
            XmlDocument xmlDocument = GetXmlDocument<Documents>(DocCol);

            byte[] TransformedPDF = TransformPdf(docxsl, xmlDocument, xslArg);

            model.Source = new MemoryStream(TransformedPDF);
        }


        /// <summary>
        /// Serializes the value as text through a StringWriter backed by a StringBuilder, then
        /// parses that text into a new XmlDocument. For Documents, the result is a Documents root
        /// holding a Document element with one DocumentDetail per entry, each carrying Name and
        /// FileName attributes.
        /// </summary>
        public static XmlDocument GetXmlDocument<T>(T value) where T : class
        {
            var xmlDocument = default(XmlDocument);
            var stringBuilder = new StringBuilder();

            using (var stringWriter = new StringWriter(stringBuilder))
            {
                var serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(stringWriter, value);

                var xml = stringBuilder.ToString();

                xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(xml);
            }

            return xmlDocument;
        }

        public byte[] MakePdf(XmlDocument xslFoDocument)
        {
            //Requires:  [ Fonet ]
            //  NuGet Version 1.0.3 (as of  10/26/2013) {C# library}
            //  http://fonet.codeplex.com/ and http://nuget.org/packages/fonet/


            FonetDriver driver = FonetDriver.Make();

            driver.CloseOnExit = true;

            // PDF Renderer Options
            driver.Options = new PdfRendererOptions
            {
                // FontType: Embed or Linked 
                FontType = Fonet.Render.Pdf.FontType.Embed,
            };

            // Starts as an empty array, so a null FO document gives zero bytes instead of a render
            // call.
            byte[] pdf = new byte[0];
            if (xslFoDocument != null)
            {
                using (MemoryStream m = new MemoryStream())
                {
                    driver.Render(xslFoDocument, m);
                    // Copies the rendered bytes out before the stream is disposed.
                    pdf = m.ToArray();
                }
            }
            return pdf;
        }

        private byte[] TransformPdf(string xsltContent, XmlDocument xmlDoc, XsltArgumentList args)
        {
            XmlDocument xmlDocument = TransformToXmlDocument(xsltContent, xmlDoc, args);
            
            return MakePdf(xmlDocument);

        }

        private XmlDocument TransformToXmlDocument(string xsltContent, XmlDocument xmlDoc, XsltArgumentList args = null)
        {
            IXPathNavigable xsltTemplate = getxslt(xsltContent);

            return Transform(xsltTemplate, xmlDoc, args);
        }
        /// <summary>
        /// Only the root element's OuterXml is fed to the transform, so the XML declaration and any
        /// nodes outside the root are dropped. The output is decoded as UTF-8 and parsed. Empty
        /// output gives an XmlDocument with no root, and MakePdf still passes that on to the
        /// renderer.
        /// </summary>
        private XmlDocument Transform(IXPathNavigable xsltTemplate, XmlDocument xmlContent, XsltArgumentList xsltExtensions)
        {
            using (var _outputStream = new MemoryStream())
            {
                XmlWriterSettings _xmlWriterSettings = new XmlWriterSettings();


                // Leaving out the byte-order mark keeps UTF8.GetString from decoding it as the
                // first character of the result string.
                _xmlWriterSettings.Encoding = new UTF8Encoding(false);
                // Auto lets the writer accept whatever the stylesheet produces, a whole document
                // or a fragment.
                _xmlWriterSettings.ConformanceLevel = ConformanceLevel.Auto;
                _xmlWriterSettings.Indent = true;


                using (var _xmlWriter = XmlWriter.Create(_outputStream, _xmlWriterSettings))
                {
                    XslCompiledTransform xsCompiledTransform = new XslCompiledTransform(false);
                    XmlReader xmlReader = new XmlTextReader(new StringReader(xmlContent.DocumentElement.OuterXml));

                    XsltSettings xsltSettings = new XsltSettings();
                    xsltSettings.EnableScript = true;


                    xsCompiledTransform.Load(xsltTemplate,xsltSettings,null);
                    xsCompiledTransform.Transform(xmlReader, xsltExtensions, _xmlWriter);
                    _xmlWriter.Flush();
                }

                // The stream is read only after the writer's using block has ended, so all output
                // has been written to it.
                string transientResult = Encoding.UTF8.GetString(_outputStream.ToArray());

                XmlDocument xmlDocument = new XmlDocument();

                if (!string.IsNullOrEmpty(transientResult)) xmlDocument.LoadXml(transientResult);

                return xmlDocument;
            }
        }
        /// <summary>
        /// The XPathDocument holds the parsed stylesheet itself, so the StringReader can be
        /// disposed as the method returns.
        /// </summary>
        private IXPathNavigable getxslt(string xsltContent)
        {
            using (StringReader stringReader = new StringReader(xsltContent))
            {
                return new XPathDocument(stringReader);
            }
        }
        
        /// <summary>
        /// Together with DocumentAttribute, these attributes set the element and attribute names
        /// that the stylesheet matches on.
        /// </summary>
        [XmlRoot("Documents")]
        public class Documents
        {
            [XmlArray("Document")]
            [XmlArrayItem(ElementName = "DocumentDetail", Type = typeof(DocumentAttribute))]
            public List<DocumentAttribute> Document { get; set; }
        }
        

        public class DocumentAttribute
        {
            [XmlAttribute("Name")]
            public string Name { get; set; }


            [XmlAttribute("FileName")]
            public string FileName { get; set; }

           
        }
        
    }
    /// <summary>
    /// The setter raises PropertyChanged on every assignment, even when the same stream is assigned
    /// again.
    /// </summary>
    public class ViewModel : INotifyPropertyChanged
    {
        Stream source;

        public event PropertyChangedEventHandler PropertyChanged;

        // DataContext is set before the PDF is made, so the binding learns of the stream here.
        public Stream Source
        {
            get { return source; }
            set
            {
                source = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Source)));
            }
        }
    }
}
