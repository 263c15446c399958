// Stand-in for Crystal Reports: writes lines of text as a plain PDF 1.4 (A4 pages, Helvetica 9 pt,
// WinAnsi text, long lines wrapped, as many pages as the lines need). This is the stand-in's only
// "renderer"; it lays nothing out beyond one line under another.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace CrystalDecisions.CrystalReports.Engine
{
    internal static class PdfTexto
    {
        private const int CaracteresLinea = 95;
        private const int LineasPagina = 68;

        /// <summary>
        /// Characters 0x80 to 0x9F of WinAnsiEncoding; 0xA0 to 0xFF are the same as Latin-1.
        /// </summary>
        private const string WinAnsi80 = "\u20AC\u0081\u201A\u0192\u201E\u2026\u2020\u2021\u02C6\u2030\u0160\u2039\u0152\u008D\u017D\u008F"
                                       + "\u0090\u2018\u2019\u201C\u201D\u2022\u2013\u2014\u02DC\u2122\u0161\u203A\u0153\u009D\u017E\u0178";

        public static byte[] Escribir(IEnumerable<string> lineas)
        {
            List<string> cortadas = new List<string>();
            foreach (string linea in lineas)
            {
                foreach (string parte in linea.Replace("\r\n", "\n").Split('\n', '\r'))
                {
                    string resto = parte.Replace('\t', ' ');
                    while (resto.Length > CaracteresLinea)
                    {
                        // Break after the last space that leaves a fair share of the line, or else
                        // at the full width.
                        int corte = resto.LastIndexOf(' ', CaracteresLinea - 1) + 1;
                        if (corte < CaracteresLinea / 2)
                            corte = CaracteresLinea;
                        cortadas.Add(resto.Substring(0, corte).TrimEnd());
                        resto = "    " + resto.Substring(corte);
                    }
                    cortadas.Add(resto);
                }
            }
            List<List<string>> paginas = new List<List<string>>();
            for (int i = 0; i < cortadas.Count || paginas.Count == 0; i += LineasPagina)
                paginas.Add(cortadas.Skip(i).Take(LineasPagina).ToList());

            // Objects: 1 catalog, 2 page tree, 3 font, then a page and its content per page.
            List<string> objetos = new List<string>();
            objetos.Add("<< /Type /Catalog /Pages 2 0 R >>");
            objetos.Add("<< /Type /Pages /Kids [" + string.Join(" ", paginas.Select((p, i) => (4 + 2 * i) + " 0 R"))
                        + "] /Count " + paginas.Count + " >>");
            objetos.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            for (int i = 0; i < paginas.Count; i++)
            {
                StringBuilder contenido = new StringBuilder("BT /F1 9 Tf 11 TL 40 800 Td\n");
                foreach (string linea in paginas[i])
                    contenido.Append('(').Append(Escapar(linea)).Append(") Tj T*\n");
                contenido.Append("ET");
                objetos.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents "
                            + (5 + 2 * i) + " 0 R >>");
                objetos.Add("<< /Length " + contenido.Length + " >>\nstream\n" + contenido + "\nendstream");
            }

            // Everything written below is ASCII, so characters and bytes count the same.
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> posiciones = new List<int>();
            for (int i = 0; i < objetos.Count; i++)
            {
                posiciones.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objetos[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objetos.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int posicion in posiciones)
                pdf.Append(posicion.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objetos.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n")
               .Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }

        /// <summary>
        /// Escapes ( ) \ and writes every character outside printable ASCII as an octal WinAnsi
        /// code; a control character becomes a space and a character WinAnsi lacks becomes '?'.
        /// </summary>
        private static string Escapar(string texto)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in texto)
            {
                if (c == '(' || c == ')' || c == '\\')
                    sb.Append('\\').Append(c);
                else if (c >= ' ' && c <= '~')
                    sb.Append(c);
                else if (c < ' ')
                    sb.Append(' ');
                else
                {
                    // A character WinAnsi lacks gives IndexOf -1, so a code below 0x80.
                    int codigo = c >= '\u00A0' && c <= '\u00FF' ? c : 0x80 + WinAnsi80.IndexOf(c);
                    if (codigo < 0x80)
                        sb.Append('?');
                    else
                        sb.Append('\\').Append(System.Convert.ToString(codigo, 8));
                }
            }
            return sb.ToString();
        }
    }
}
