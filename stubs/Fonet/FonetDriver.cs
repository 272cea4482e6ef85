// Stand-in for the Fonet XSL-FO to PDF renderer, which the NuGet registry here does not serve. It
// holds only what MainWindow.MakePdf calls, and renders one page: each fo:block as one line of
// standard Helvetica text, and each fo:basic-link with an external-destination as a /Link
// annotation over its text whose action is a /URI to that destination.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Fonet.Render.Pdf;

namespace Fonet
{
    public class FonetDriver
    {
        const string FoNamespace = "http://www.w3.org/1999/XSL/Format";
        const float FontSize = 12, LineHeight = 14, Left = 72, Top = 756;

        // Helvetica's widths, in thousandths of the font size, of the characters from ' ' to '~'.
        static readonly int[] Widths =
        {
            278, 278, 355, 556, 556, 889, 667, 191, 333, 333, 389, 584, 278, 333, 278, 278,
            556, 556, 556, 556, 556, 556, 556, 556, 556, 556, 278, 278, 584, 584, 584, 556,
            1015, 667, 667, 722, 722, 667, 611, 778, 722, 278, 500, 667, 556, 833, 722, 778,
            667, 778, 722, 667, 611, 722, 667, 944, 667, 667, 611, 278, 278, 278, 469, 556,
            333, 556, 556, 500, 556, 556, 278, 556, 556, 222, 222, 500, 222, 833, 556, 556,
            556, 556, 333, 500, 278, 556, 500, 722, 500, 500, 500, 334, 260, 334, 584
        };

        public bool CloseOnExit { get; set; }

        // The font is never embedded, so the FontType changes nothing.
        public PdfRendererOptions Options { get; set; }

        public static FonetDriver Make()
        {
            return new FonetDriver();
        }

        public void Render(XmlDocument foDocument, Stream outputStream)
        {
            var content = new StringBuilder("BT /F1 " + FontSize + " Tf " + Left + " " + Top + " Td\n");
            var annotations = new List<string>();
            float y = Top;
            foreach (XmlElement block in foDocument.GetElementsByTagName("block", FoNamespace))
            {
                // White space collapses to single spaces, as XSL-FO does by default.
                var line = new StringBuilder();
                float x = Left;
                foreach (XmlNode text in block.SelectNodes(".//text()"))
                {
                    float start = x;
                    foreach (char c in text.Value)
                    {
                        char ch = char.IsWhiteSpace(c) ? ' ' : c;
                        if (ch == ' ' && (line.Length == 0 || line[line.Length - 1] == ' '))
                        {
                            continue;
                        }
                        line.Append(ch);
                        x += FontSize * (ch >= ' ' && ch <= '~' ? Widths[ch - ' '] : 556) / 1000;
                    }
                    XmlElement link = Link(text, block);
                    if (link != null && x > start)
                    {
                        annotations.Add(string.Format(CultureInfo.InvariantCulture,
                            "<< /Type /Annot /Subtype /Link /Rect [{0:0.##} {1:0.##} {2:0.##} {3:0.##}] /Border [0 0 0] /A << /S /URI /URI ({4}) >> >>",
                            start, y - 3, x, y + FontSize, Escape(link.GetAttribute("external-destination"))));
                    }
                }
                content.Append('(').Append(Escape(line.ToString())).Append(") Tj 0 -" + LineHeight + " Td\n");
                y -= LineHeight;
            }
            content.Append("ET");

            var references = new StringBuilder();
            for (int i = 0; i < annotations.Count; i++)
            {
                references.Append(' ').Append(6 + i).Append(" 0 R");
            }
            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R /Annots [" + references + " ] >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream"
            };
            objects.AddRange(annotations);

            // Each character is written as one byte, so the builder's length is the byte offset.
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets)
            {
                pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            }
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");

            byte[] bytes = Encoding.GetEncoding(28591).GetBytes(pdf.ToString());
            outputStream.Write(bytes, 0, bytes.Length);
            if (CloseOnExit)
            {
                outputStream.Close();
            }
        }

        // The fo:basic-link with an external-destination that holds the text, or null.
        static XmlElement Link(XmlNode text, XmlElement block)
        {
            for (XmlNode node = text.ParentNode; node != block; node = node.ParentNode)
            {
                var element = (XmlElement)node;
                if (element.LocalName == "basic-link" && element.NamespaceURI == FoNamespace && element.HasAttribute("external-destination"))
                {
                    return element;
                }
            }
            return null;
        }

        static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        }
    }
}

namespace Fonet.Render.Pdf
{
    public enum FontType
    {
        Embed
    }

    public class PdfRendererOptions
    {
        public FontType FontType { get; set; }
    }
}
