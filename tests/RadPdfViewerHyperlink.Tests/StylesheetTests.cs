/*
 * Runs the program's XSLT stylesheet over a fixed, serialized documents list and checks the XSL-FO
 * it produces. Each DocumentDetail must become an fo:basic-link whose external-destination is its
 * FileName and whose text is its Name, in document order, under a single simple-page-master. A
 * second test checks that the linked files sit in the Document folder beside the test assembly,
 * since both tests resolve paths from AppContext.BaseDirectory.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using Xunit;

namespace RadPdfViewerHyperlink.Tests
{
    public class StylesheetTests
    {
        // What MainWindow.Transform hands the stylesheet for the window's two documents: the root
        // element's markup as XmlSerializer writes it.
        const string Documents =
            "<Documents xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><Document>" +
            "<DocumentDetail Name=\"Click Here - PdfFile Not open\" FileName=\"C:\\App\\Document\\TestPdf.pdf\" />" +
            "<DocumentDetail Name=\" Click Here -  Textfile open\" FileName=\"C:\\App\\Document\\Test.txt\" />" +
            "</Document></Documents>";

        [Fact]
        public void EachDocumentBecomesALinkToItsFileInOrder()
        {
            var transform = new XslCompiledTransform();
            // XsltSettings.Default leaves document() and embedded script off, and the null
            // resolver keeps the stylesheet from loading imports or other outside resources.
            transform.Load(new XPathDocument(Path.Combine(AppContext.BaseDirectory, "DocumentsXslt.xslt")), XsltSettings.Default, null);
            var output = new StringWriter();
            transform.Transform(XmlReader.Create(new StringReader(Documents)), null, output);
            var fo = new XmlDocument();
            fo.LoadXml(output.ToString());
            var namespaces = new XmlNamespaceManager(fo.NameTable);
            namespaces.AddNamespace("fo", "http://www.w3.org/1999/XSL/Format");

            // The path is absolute from fo:root, so a link that is not a direct child of a flow
            // block is not counted.
            XmlNodeList links = fo.SelectNodes("/fo:root/fo:page-sequence/fo:flow/fo:block/fo:basic-link", namespaces);

            Assert.Equal(2, links.Count);
            Assert.Equal("C:\\App\\Document\\TestPdf.pdf", ((XmlElement)links[0]).GetAttribute("external-destination"));
            Assert.Equal("Click Here - PdfFile Not open", links[0].InnerText);
            Assert.Equal("C:\\App\\Document\\Test.txt", ((XmlElement)links[1]).GetAttribute("external-destination"));
            // The leading space and doubled space in Name must come through unchanged, so the
            // stylesheet may not normalize the attribute text.
            Assert.Equal(" Click Here -  Textfile open", links[1].InnerText);
            Assert.Equal(1, fo.SelectNodes("/fo:root/fo:layout-master-set/fo:simple-page-master", namespaces).Count);
        }

        [Fact]
        public void LinkedFilesShipInTheDocumentFolder()
        {
            // The program's Document folder reaches this output through its project reference.
            Assert.True(File.Exists(Path.Combine(AppContext.BaseDirectory, "Document", "TestPdf.pdf")));
            Assert.True(File.Exists(Path.Combine(AppContext.BaseDirectory, "Document", "Test.txt")));
        }
    }
}
