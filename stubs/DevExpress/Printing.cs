// Stand-in for the suite's printing system, document viewer and report (DevExpress.XtraPrinting,
// DevExpress.XtraPrinting.Preview, DevExpress.XtraReports.UI), written from PublicLib's callers.
// A document is a header (left, centre, right text) over a table of text rows, cut into pages by
// paper and orientation. .prnx is this stand-in's own XML; PDF goes through PDFsharp; no printer
// exists here, so Print() writes the pages as a PDF into PUBLICLIB_PRINT_DIR or <temp>/PublicLib-print.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace DevExpress.XtraPrinting
{
    public enum BrickAlignment { None, Near, Center, Far }

    public class PageHeaderArea
    {
        public List<string> Content { get; } = new List<string>();
        public BrickAlignment LineAlignment { get; set; }
    }

    public class PageHeaderFooter
    {
        public PageHeaderArea Header { get; } = new PageHeaderArea();
        public PageHeaderArea Footer { get; } = new PageHeaderArea();
    }

    /// <summary>The document: header texts (left, centre, right), column captions and widths, rows of cell texts.</summary>
    internal class StandInDocument
    {
        public string[] Header = { "", "", "" };
        public List<string> Columns = new List<string>();
        public List<float> Widths = new List<float>();
        public List<string[]> Rows = new List<string[]>();
        public bool Landscape;
        public PaperKind Paper = PaperKind.A4;

        public SizeF PageSize   // in points
        {
            get
            {
                SizeF s = Paper == PaperKind.Letter ? new SizeF(612f, 792f) : Paper == PaperKind.Legal ? new SizeF(612f, 1008f)
                        : Paper == PaperKind.A3 ? new SizeF(841.9f, 1190.6f) : new SizeF(595.3f, 841.9f);
                return Landscape ? new SizeF(s.Height, s.Width) : s;
            }
        }

        public void SetHeader(IList<string> content)
        {
            Header = new string[3];
            for (int i = 0; i < 3; i++) Header[i] = content != null && i < content.Count ? content[i] ?? "" : "";
        }

        public XElement ToXml()
        {
            return new XElement("prnx", new XAttribute("landscape", Landscape), new XAttribute("paper", Paper),
                new XElement("header", Header.Select(h => new XElement("text", h))),
                new XElement("columns", Columns.Select((c, i) => new XElement("column", new XAttribute("width", Widths[i].ToString(CultureInfo.InvariantCulture)), c))),
                new XElement("rows", Rows.Select(r => new XElement("row", r.Select(c => new XElement("cell", c))))));
        }

        public static StandInDocument FromXml(XElement x)
        {
            var d = new StandInDocument { Landscape = (bool)x.Attribute("landscape"), Paper = (PaperKind)Enum.Parse(typeof(PaperKind), (string)x.Attribute("paper")) };
            d.SetHeader(x.Element("header").Elements("text").Select(e => e.Value).ToList());
            foreach (XElement c in x.Element("columns").Elements("column"))
            {
                d.Columns.Add(c.Value);
                d.Widths.Add(float.Parse((string)c.Attribute("width"), CultureInfo.InvariantCulture));
            }
            foreach (XElement r in x.Element("rows").Elements("row")) d.Rows.Add(r.Elements("cell").Select(e => e.Value).ToArray());
            return d;
        }

        public static StandInDocument FromTable(DataTable table, string title)
        {
            var d = new StandInDocument();
            d.SetHeader(new[] { "", title ?? "", "" });
            if (table == null) return d;
            foreach (DataColumn c in table.Columns) { d.Columns.Add(c.Caption); d.Widths.Add(80); }
            foreach (DataRow r in RowsOf(table)) d.Rows.Add(r.ItemArray.Select(CellText).ToArray());
            return d;
        }

        internal static DataTable TableOf(object source)
        {
            return source is DataView dv ? dv.Table : source is DataSet ds && ds.Tables.Count > 0 ? ds.Tables[0] : source as DataTable;
        }

        internal static IEnumerable<DataRow> RowsOf(object source)
        {
            if (source is DataView dv) return dv.Cast<DataRowView>().Select(v => v.Row);
            DataTable t = TableOf(source);
            return t == null ? Enumerable.Empty<DataRow>() : t.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted);
        }

        internal static string CellText(object v)
        {
            if (v == null || v is DBNull) return "";
            if (v is DateTime dt) return dt.TimeOfDay == TimeSpan.Zero ? dt.ToString("yyyy-MM-dd") : dt.ToString("yyyy-MM-dd HH:mm:ss");
            return Convert.ToString(v, CultureInfo.CurrentCulture);
        }
    }

    /// <summary>Lays out and draws the pages of a document on a canvas whose unit is the point.</summary>
    internal static class PageRenderer
    {
        internal interface ICanvas
        {
            double Measure(string s, double size, bool bold);
            void Text(string s, double x, double y, double w, double h, double size, bool bold, int align);
            void Box(double x, double y, double w, double h, bool fill);
        }

        const double Margin = 40, HeaderH = 30, CaptionH = 18, RowH = 16, FooterH = 20, FontSize = 9;

        public static int RowsPerPage(StandInDocument d)
        {
            return Math.Max(1, (int)((d.PageSize.Height - 2 * Margin - HeaderH - CaptionH - FooterH) / RowH));
        }

        public static int PageCount(StandInDocument d)
        {
            return Math.Max(1, (d.Rows.Count + RowsPerPage(d) - 1) / RowsPerPage(d));
        }

        public static void Draw(StandInDocument d, int page, ICanvas c)
        {
            SizeF size = d.PageSize;
            double width = size.Width - 2 * Margin, y = Margin;
            for (int i = 0; i < 3; i++)
                if (d.Header[i].Length > 0) c.Text(Fit(c, d.Header[i], width, 13, true), Margin, y, width, HeaderH - 8, 13, true, i);
            y += HeaderH;
            if (d.Columns.Count > 0)
            {
                double total = d.Widths.Sum(w => (double)Math.Max(w, 1f)), x = Margin;
                double[] widths = d.Widths.Select(w => Math.Max(w, 1f) * width / total).ToArray();
                for (int i = 0; i < widths.Length; i++)
                {
                    c.Box(x, y, widths[i], CaptionH, true);
                    c.Text(Fit(c, d.Columns[i], widths[i] - 4, FontSize, true), x + 2, y, widths[i] - 4, CaptionH, FontSize, true, 1);
                    x += widths[i];
                }
                y += CaptionH;
                int per = RowsPerPage(d);
                for (int r = page * per; r < Math.Min(d.Rows.Count, (page + 1) * per); r++, y += RowH)
                {
                    x = Margin;
                    for (int i = 0; i < widths.Length; i++)
                    {
                        string s = i < d.Rows[r].Length ? d.Rows[r][i] : "";
                        bool number = double.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out _);
                        c.Box(x, y, widths[i], RowH, false);
                        c.Text(Fit(c, s, widths[i] - 6, FontSize, false), x + 3, y, widths[i] - 6, RowH, FontSize, false, number ? 2 : 0);
                        x += widths[i];
                    }
                }
            }
            c.Text((page + 1) + " / " + PageCount(d), Margin, size.Height - Margin - 12, width, 12, 8, false, 1);
        }

        static string Fit(ICanvas c, string s, double width, double size, bool bold)
        {
            if (c.Measure(s, size, bold) <= width) return s;
            while (s.Length > 0 && c.Measure(s + "…", size, bold) > width) s = s.Substring(0, s.Length - 1);
            return s + "…";
        }
    }

    /// <summary>Draws on a GDI+ Graphics whose transform maps points to pixels.</summary>
    internal class GdiCanvas : PageRenderer.ICanvas
    {
        readonly Graphics g;
        readonly Dictionary<(double, bool), Font> fonts = new Dictionary<(double, bool), Font>();
        public GdiCanvas(Graphics graphics) { g = graphics; }

        Font F(double size, bool bold)
        {
            if (!fonts.TryGetValue((size, bold), out Font f))
                fonts[(size, bold)] = f = new Font("NanumGothic", (float)size, bold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel);
            return f;
        }

        public double Measure(string s, double size, bool bold) { return g.MeasureString(s, F(size, bold), PointF.Empty, StringFormat.GenericTypographic).Width; }

        public void Text(string s, double x, double y, double w, double h, double size, bool bold, int align)
        {
            using (var sf = new StringFormat(StringFormatFlags.NoWrap) { LineAlignment = StringAlignment.Center, Alignment = (StringAlignment)align })
                g.DrawString(s, F(size, bold), Brushes.Black, new RectangleF((float)x, (float)y, (float)w, (float)h), sf);
        }

        public void Box(double x, double y, double w, double h, bool fill)
        {
            if (fill) g.FillRectangle(Brushes.Gainsboro, (float)x, (float)y, (float)w, (float)h);
            g.DrawRectangle(Pens.Gray, (float)x, (float)y, (float)w, (float)h);
        }
    }

    /// <summary>Writes documents as PDF through PDFsharp, with a Korean-capable TrueType font.</summary>
    internal class PdfCanvas : PageRenderer.ICanvas, IFontResolver
    {
        const string Family = "PublicLibStandIn";
        static readonly object s_Lock = new object();
        XGraphics g;

        static string FontFile(bool bold)
        {
            string win = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Fonts");
            string[] files = bold
                ? new[] { "/usr/share/fonts/truetype/nanum/NanumGothicBold.ttf", Path.Combine(win, "malgunbd.ttf"), "/usr/share/fonts/truetype/nanum/NanumGothic.ttf", Path.Combine(win, "malgun.ttf") }
                : new[] { "/usr/share/fonts/truetype/nanum/NanumGothic.ttf", Path.Combine(win, "malgun.ttf"), Path.Combine(win, "arial.ttf") };
            return files.FirstOrDefault(File.Exists) ?? throw new FileNotFoundException("No TrueType font for PDF output (NanumGothic or Malgun Gothic).");
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic) { return new FontResolverInfo(bold ? "b" : "r"); }
        public byte[] GetFont(string faceName) { return File.ReadAllBytes(FontFile(faceName == "b")); }

        public static void Write(StandInDocument d, string path)
        {
            lock (s_Lock)
            {
                if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new PdfCanvas();
                string dir = Path.GetDirectoryName(Path.GetFullPath(path));
                if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
                using (var pdf = new PdfDocument())
                {
                    pdf.Info.Title = d.Header[1];
                    var canvas = new PdfCanvas();
                    for (int i = 0; i < PageRenderer.PageCount(d); i++)
                    {
                        PdfPage page = pdf.AddPage();
                        page.Width = XUnit.FromPoint(d.PageSize.Width);
                        page.Height = XUnit.FromPoint(d.PageSize.Height);
                        using (canvas.g = XGraphics.FromPdfPage(page)) PageRenderer.Draw(d, i, canvas);
                    }
                    pdf.Save(path);
                }
            }
        }

        static readonly Dictionary<(double, bool), XFont> fonts = new Dictionary<(double, bool), XFont>();
        static XFont F(double size, bool bold)
        {
            if (!fonts.TryGetValue((size, bold), out XFont f)) fonts[(size, bold)] = f = new XFont(Family, size, bold ? XFontStyleEx.Bold : XFontStyleEx.Regular);
            return f;
        }

        public double Measure(string s, double size, bool bold) { return g.MeasureString(s, F(size, bold)).Width; }

        public void Text(string s, double x, double y, double w, double h, double size, bool bold, int align)
        {
            XStringFormat f = align == 1 ? XStringFormats.Center : align == 2 ? XStringFormats.CenterRight : XStringFormats.CenterLeft;
            g.DrawString(s, F(size, bold), XBrushes.Black, new XRect(x, y, w, h), f);
        }

        public void Box(double x, double y, double w, double h, bool fill)
        {
            if (fill) g.DrawRectangle(XPens.Gray, XBrushes.Gainsboro, x, y, w, h);
            else g.DrawRectangle(XPens.Gray, x, y, w, h);
        }
    }

    /// <summary>A minimal SpreadsheetML (.xlsx) writer: one sheet, numbers as numbers, other values as inline strings.</summary>
    internal static class XlsxWriter
    {
        public static void Write(string path, IEnumerable<object[]> rows)
        {
            var sheet = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?><worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
            int r = 0;
            foreach (object[] row in rows)
            {
                sheet.Append("<row r=\"").Append(++r).Append("\">");
                for (int i = 0; i < row.Length; i++)
                {
                    object v = row[i];
                    string cell = ColumnName(i) + r;
                    if (v is sbyte || v is byte || v is short || v is ushort || v is int || v is uint || v is long || v is ulong || v is float || v is double || v is decimal)
                        sheet.Append("<c r=\"").Append(cell).Append("\"><v>").Append(Convert.ToString(v, CultureInfo.InvariantCulture)).Append("</v></c>");
                    else if (v != null && !(v is DBNull))
                        sheet.Append("<c r=\"").Append(cell).Append("\" t=\"inlineStr\"><is><t xml:space=\"preserve\">")
                             .Append(System.Security.SecurityElement.Escape(StandInDocument.CellText(v))).Append("</t></is></c>");
                }
                sheet.Append("</row>");
            }
            sheet.Append("</sheetData></worksheet>");
            if (File.Exists(path)) File.Delete(path);
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                void Add(string name, string text) { using (var w = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false))) w.Write(text); }
                const string rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
                Add("[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
                Add("_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + rel + "/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                Add("xl/workbook.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"" + rel + "\"><sheets><sheet name=\"Sheet1\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                Add("xl/_rels/workbook.xml.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + rel + "/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
                Add("xl/worksheets/sheet1.xml", sheet.ToString());
            }
        }

        static string ColumnName(int i) { return i < 26 ? ((char)('A' + i)).ToString() : ColumnName(i / 26 - 1) + (char)('A' + i % 26); }
    }

    public class PrintingSystem : Component
    {
        StandInDocument m_Document = new StandInDocument();
        internal event EventHandler DocumentChanged;

        internal StandInDocument Document
        {
            get { return m_Document; }
            set { m_Document = value ?? new StandInDocument(); DocumentChanged?.Invoke(this, EventArgs.Empty); }
        }

        public void SaveDocument(string path) { m_Document.ToXml().Save(path); }
        public void LoadDocument(string path) { Document = StandInDocument.FromXml(XElement.Load(path)); }

        /// <summary>No printer here: writes the pages as a PDF, as XtraReport.Print does.</summary>
        public void Print() { PdfCanvas.Write(m_Document, DevExpress.XtraReports.UI.XtraReport.PrintPath(m_Document.Header[1])); }

        /// <summary>The page setup dialog; the document takes the paper and orientation chosen.</summary>
        public bool PageSetup()
        {
            PaperKind paper = m_Document.Paper;
            bool landscape = m_Document.Landscape;
            if (!DevExpress.XtraReports.UI.XtraReport.PageSetupDialog(ref paper, ref landscape)) return false;
            m_Document.Paper = paper;
            m_Document.Landscape = landscape;
            Document = m_Document;
            return true;
        }

        /// <summary>The header title, the column captions and the rows as shown, in a real .xlsx.</summary>
        public void ExportToXlsx(string path)
        {
            var rows = new List<object[]>();
            if (!string.IsNullOrEmpty(m_Document.Header[1])) rows.Add(new object[] { m_Document.Header[1] });
            rows.Add(m_Document.Columns.ToArray<object>());
            rows.AddRange(m_Document.Rows.Select(r => r.ToArray<object>()));
            XlsxWriter.Write(path, rows);
        }
    }

    public class PrintableComponentLink
    {
        public PrintableComponentLink(PrintingSystem ps) { PrintingSystem = ps; }
        public PrintingSystem PrintingSystem { get; private set; }
        public object Component { get; set; }
        public bool Landscape { get; set; }
        public PaperKind PaperKind { get; set; } = PaperKind.A4;
        public object PageHeaderFooter { get; set; } = new PageHeaderFooter();

        /// <summary>Builds the document from the grid's visible columns and rows as shown.</summary>
        public void CreateDocument()
        {
            var d = new StandInDocument { Landscape = Landscape, Paper = PaperKind };
            // Only the header's Content is used here, its first three strings taken as left,
            // centre and right. The Footer and LineAlignment are ignored, and each page gets a
            // centred "page / count" line instead. The library prints the footer texts as well.
            d.SetHeader((PageHeaderFooter as PageHeaderFooter)?.Header.Content);
            // Only a GridControl whose MainView is a GridView adds columns and rows here, so any
            // other component gives a document with just the header. The library's link prints any
            // component that implements IPrintable.
            if (Component is DevExpress.XtraGrid.GridControl grid) GridToDocument(grid, d);
            PrintingSystem.Document = d;
        }

        static void GridToDocument(DevExpress.XtraGrid.GridControl grid, StandInDocument d)
        {
            if (!(grid.MainView is DevExpress.XtraGrid.Views.Grid.GridView view)) return;
            var columns = view.VisibleColumns.ToList();
            foreach (var c in columns) { d.Columns.Add(c.GetCaption()); d.Widths.Add(c.Width); }
            for (int r = 0; r < view.RowCount; r++) d.Rows.Add(columns.Select(c => view.GetRowCellDisplayText(r, c)).ToArray());
        }
    }
}

namespace DevExpress.XtraPrinting.Preview
{
    using DevExpress.XtraPrinting;

    /// <summary>Shows the pages of its document one under another in a scrollable panel.</summary>
    public class DocumentViewer : UserControl
    {
        PrintingSystem m_PrintingSystem;
        object m_Source;
        float m_Zoom = 1f;
        const int Gap = 16;

        public DocumentViewer()
        {
            AutoScroll = true;
            DoubleBuffered = true;
            ResizeRedraw = true;
            BackColor = Color.DimGray;
        }

        public PrintingSystem PrintingSystem
        {
            get { return m_PrintingSystem; }
            set
            {
                if (m_PrintingSystem != null) m_PrintingSystem.DocumentChanged -= OnDocumentChanged;
                m_PrintingSystem = value;
                if (m_PrintingSystem != null) m_PrintingSystem.DocumentChanged += OnDocumentChanged;
                OnDocumentChanged(this, EventArgs.Empty);
                m_Source = value;           // a printing system set here is the document source
            }
        }

        /// <summary>An XtraReport: the viewer shows (and saves, through PrintingSystem) the report's document.</summary>
        public object DocumentSource
        {
            get { return m_Source; }
            set
            {
                if (value is DevExpress.XtraReports.UI.XtraReport report)
                {
                    report.BuildDocument();
                    PrintingSystem = report.PrintingSystem;
                }
                m_Source = value;
            }
        }

        public bool IsMetric { get; set; }
        public string Status { get; set; }

        /// <summary>The scale: 1 shows a page at its printed size.</summary>
        public float Zoom
        {
            get { return m_Zoom; }
            set { m_Zoom = Math.Max(0.1f, Math.Min(5f, value)); OnDocumentChanged(this, EventArgs.Empty); }
        }

        public void ZoomIn() { Zoom = m_Zoom * 1.25f; }
        public void ZoomOut() { Zoom = m_Zoom / 1.25f; }

        StandInDocument Doc { get { return m_PrintingSystem?.Document; } }

        float PixelsPerPoint { get { return m_Zoom * 96f / 72f; } }

        void OnDocumentChanged(object sender, EventArgs e)
        {
            if (Doc == null) { AutoScrollMinSize = Size.Empty; Invalidate(); return; }
            SizeF page = Doc.PageSize;
            int n = PageRenderer.PageCount(Doc);
            AutoScrollMinSize = new Size((int)(page.Width * PixelsPerPoint) + 2 * Gap, (int)((page.Height * PixelsPerPoint + Gap) * n) + Gap);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Doc == null) return;
            Graphics g = e.Graphics;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            float s = PixelsPerPoint;
            SizeF page = Doc.PageSize;
            float w = page.Width * s, h = page.Height * s;
            float x = Math.Max(Gap, (ClientSize.Width - w) / 2) + AutoScrollPosition.X;
            var canvas = new GdiCanvas(g);
            for (int i = 0; i < PageRenderer.PageCount(Doc); i++)
            {
                float y = Gap + i * (h + Gap) + AutoScrollPosition.Y;
                if (y > ClientSize.Height || y + h < 0) continue;
                g.FillRectangle(Brushes.Black, x + 4, y + 4, w, h);
                g.FillRectangle(Brushes.White, x, y, w, h);
                var state = g.Save();
                g.TranslateTransform(x, y);
                g.ScaleTransform(s, s);
                PageRenderer.Draw(Doc, i, canvas);
                g.Restore(state);
            }
        }
    }
}

namespace DevExpress.XtraReports.UI
{
    using DevExpress.XtraPrinting;

    /// <summary>A report over a DataSource: its document is the title (DisplayName) over the rows.</summary>
    public class XtraReport : Component
    {
        public object DataSource { get; set; }
        public string DisplayName { get; set; } = "";
        public bool Landscape { get; set; }
        public PaperKind PaperKind { get; set; } = PaperKind.A4;
        internal PrintingSystem PrintingSystem { get; } = new PrintingSystem();

        internal void BuildDocument()
        {
            // The stub builds the document straight from the data source's table (for a DataSet,
            // Tables[0]), putting every column under its caption at width 80 and every undeleted
            // row as CurrentCulture text. The library instead lays out the report's bands and
            // controls, so it prints only the fields those controls bind.
            StandInDocument d = StandInDocument.FromTable(StandInDocument.TableOf(DataSource), DisplayName);
            d.Landscape = Landscape;
            d.Paper = PaperKind;
            PrintingSystem.Document = d;
        }

        public void ExportToPdf(string path)
        {
            BuildDocument();
            PdfCanvas.Write(PrintingSystem.Document, path);
        }

        public void ExportToXlsx(string path)
        {
            // The stub writes the DataSource table directly: a title row from DisplayName, a
            // caption row, then raw ItemArray values, so numbers stay numeric cells. The library
            // exports the built report document with its layout.
            DataTable table = StandInDocument.TableOf(DataSource);
            var rows = new List<object[]>();
            if (!string.IsNullOrEmpty(DisplayName)) rows.Add(new object[] { DisplayName });
            if (table != null)
            {
                rows.Add(table.Columns.Cast<DataColumn>().Select(c => (object)c.Caption).ToArray());
                rows.AddRange(StandInDocument.RowsOf(DataSource).Select(r => r.ItemArray));
            }
            XlsxWriter.Write(path, rows);
        }

        /// <summary>No printer here: writes the pages as a PDF into PUBLICLIB_PRINT_DIR, else &lt;temp&gt;/PublicLib-print.</summary>
        public void Print() { ExportToPdf(PrintPath(DisplayName)); }

        internal static string PrintPath(string title)
        {
            string dir = Environment.GetEnvironmentVariable("PUBLICLIB_PRINT_DIR");
            if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "PublicLib-print");
            string name = string.Concat((string.IsNullOrEmpty(title) ? "report" : title).Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c));
            string path = Path.Combine(dir, name + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmssfff") + ".pdf");
            Console.WriteLine("Printed to " + path);
            return path;
        }

        /// <summary>A small page setup dialog (paper, orientation); the document and later output follow it.</summary>
        public void ShowPageSetupDialog()
        {
            PaperKind paper = PaperKind;
            bool landscape = Landscape;
            if (!PageSetupDialog(ref paper, ref landscape)) return;
            PaperKind = paper;
            Landscape = landscape;
            BuildDocument();
        }

        /// <summary>
        /// The stub offers only A4 and Letter. On OK, a Legal or A3 document comes back as A4, and
        /// portrait or landscape is taken from the radio button. The library's page setup dialog
        /// lists the available paper sizes and also edits margins.
        /// </summary>
        internal static bool PageSetupDialog(ref PaperKind paperKind, ref bool isLandscape)
        {
            using (var form = new Form { Text = "Page Setup", FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false,
                                         StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(300, 150), ShowInTaskbar = false })
            {
                RadioButton Radio(Control parent, string text, int y, bool on) { var r = new RadioButton { Text = text, Location = new Point(10, y), AutoSize = true, Checked = on }; parent.Controls.Add(r); return r; }
                var paper = new GroupBox { Text = "Paper", Location = new Point(10, 8), Size = new Size(135, 80) };
                var orient = new GroupBox { Text = "Orientation", Location = new Point(155, 8), Size = new Size(135, 80) };
                Radio(paper, "A4", 22, paperKind != PaperKind.Letter);
                RadioButton letter = Radio(paper, "Letter", 48, paperKind == PaperKind.Letter);
                Radio(orient, "Portrait", 22, !isLandscape);
                RadioButton landscape = Radio(orient, "Landscape", 48, isLandscape);
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(130, 110), Size = new Size(75, 28) };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(215, 110), Size = new Size(75, 28) };
                form.Controls.AddRange(new Control[] { paper, orient, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() != DialogResult.OK) return false;
                paperKind = letter.Checked ? PaperKind.Letter : PaperKind.A4;
                isLandscape = landscape.Checked;
                return true;
            }
        }
    }
}
