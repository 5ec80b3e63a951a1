// Stand-in for the report engine: it does not read the report file; ExportToDisk writes a one-page
// PDF (A4, portrait) that lists the report file, the logon's server and database, and each
// parameter with its value.
using System.Collections.Generic;
using System.IO;
using System.Text;
using CrystalDecisions.Shared;

namespace CrystalDecisions.Shared
{
    public enum PaperOrientation
    {
        Portrait
    }

    public enum ExportFormatType
    {
        PortableDocFormat
    }
} //namespace

namespace CrystalDecisions.CrystalReports.Engine
{
    public class PrintOptions
    {
        public PaperOrientation PaperOrientation { get; set; }
    } //class

    /// <summary>
    /// A report, its database logon and its parameters.
    /// </summary>
    public class ReportDocument
    {
        private readonly List<string> m_lines = new List<string>();

        public PrintOptions PrintOptions { get; } = new PrintOptions();

        /// <summary>
        /// Unlike Crystal Reports, which loads the report file, this stub only records its name as
        /// a line of output.
        /// </summary>
        public void Load(string fileName)
        {
            m_lines.Add("Report: " + fileName);
        }

        /// <summary>
        /// The user and password are ignored here; only the server and database are recorded.
        /// </summary>
        public void SetDatabaseLogon(string user, string password, string server, string database)
        {
            m_lines.Add("Server: " + server);
            m_lines.Add("Database: " + database);
        }

        public void SetParameterValue(string name, object value)
        {
            m_lines.Add(name + " = " + value);
        }

        /// <summary>
        /// formatType is ignored, and the PDF lists only the recorded lines, unlike Crystal
        /// Reports, which exports the rendered report in the requested format.
        /// </summary>
        public void ExportToDisk(ExportFormatType formatType, string fileName)
        {
            StringBuilder content = new StringBuilder("BT /F1 12 Tf 16 TL 56 800 Td");
            foreach (string line in m_lines)
            {
                content.Append(" (").Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") '");
            }
            content.Append(" ET");

            string[] objects =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
                "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream"
            };
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            StringBuilder xref = new StringBuilder("xref\n0 6\n0000000000 65535 f \n");
            for (int i = 0; i < objects.Length; i++)
            {
                xref.Append(pdf.Length.ToString("D10")).Append(" 00000 n \n");
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xrefOffset = pdf.Length;
            pdf.Append(xref).Append("trailer\n<< /Size 6 /Root 1 0 R >>\nstartxref\n").Append(xrefOffset).Append("\n%%EOF\n");
            File.WriteAllText(fileName, pdf.ToString(), Encoding.Latin1);
        }
    } //class
} //namespace
