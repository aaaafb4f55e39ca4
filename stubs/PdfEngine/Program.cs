// Stand-in for the external PdfEngine.exe that renders ZALDETIX's long report. It reads the
// report's JSON (the file named by the first argument) and writes a one-page PDF of its lines,
// each label with its value, in the PDF standard font Helvetica.
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json.Linq;

namespace PdfEngine
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            JObject report = JObject.Parse(File.ReadAllText(args[0]));
            List<string> lines = new List<string>();
            foreach (JProperty label in report["translations"])
            {
                lines.Add(label.Value + ": " + report.SelectToken(label.Name));
            }
            File.WriteAllBytes((string)report["pdfInfo"]["resourcesPath"] + (string)report["pdfInfo"]["fileName"], WritePdf(lines));
            return 0;
        }

        /// <summary>
        /// A one-page A4 PDF with one text line for each entry, 16 points apart.
        /// </summary>
        public static byte[] WritePdf(List<string> lines)
        {
            StringBuilder text = new StringBuilder("BT /F1 11 Tf 50 790 Td 16 TL\n");
            foreach (string line in lines)
            {
                text.Append("(" + line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") '\n");
            }
            text.Append("ET");
            Encoding latin1 = Encoding.GetEncoding("ISO-8859-1");
            string[] objects =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                "<< /Length " + latin1.GetByteCount(text.ToString()) + " >>\nstream\n" + text + "\nendstream",
            };
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(latin1.GetByteCount(pdf.ToString()));
                pdf.Append((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            int xref = latin1.GetByteCount(pdf.ToString());
            pdf.Append("xref\n0 " + (objects.Length + 1) + "\n0000000000 65535 f \n");
            foreach (int offset in offsets)
            {
                pdf.Append(offset.ToString("D10") + " 00000 n \n");
            }
            pdf.Append("trailer\n<< /Size " + (objects.Length + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            return latin1.GetBytes(pdf.ToString());
        }
    }
}
