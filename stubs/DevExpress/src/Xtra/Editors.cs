// Stand-in for DevExpress.XtraEditors: thin WinForms message box, form, button, criteria filter box and a print preview window.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace DevExpress.XtraEditors {
    public static class XtraMessageBox {
        /// <summary>
        /// Shows the plain WinForms MessageBox, without the skinned look that DevExpress gives its
        /// own message box.
        /// </summary>
        public static DialogResult Show(string text, string caption) {
            return MessageBox.Show(text, caption);
        }
    }

    /// <summary>
    /// Only sets the start position in this stub, whereas DevExpress forms also apply their skins.
    /// </summary>
    public class XtraForm : Form {
        public XtraForm() {
            StartPosition = FormStartPosition.CenterParent;
        }
    }

    public class SimpleButton : Button {
    }

    // A criteria text box: shows the source collection's filter and applies the edited text as its new Filter.
    public class FilterControl : Control {
        /// <summary>
        /// DevExpress edits criteria as a tree of clickable conditions, but this stub takes them as
        /// typed text in one box.
        /// </summary>
        readonly TextBox box = new TextBox { Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical };
        CriteriaOperator criteria;

        public FilterControl() {
            Size = new Size(320, 120);
            Controls.Add(box);
            Controls.Add(new Label { Text = "Criteria (for example: Rating > 6):", Dock = DockStyle.Top, Height = 20 });
        }
        public object SourceControl { get; set; }
        public CriteriaOperator FilterCriteria {
            get { return criteria; }
            set {
                criteria = value;
                box.Text = ReferenceEquals(value, null) ? "" : value.ToString();
            }
        }
        // The text of the filter ApplyFilter will leave in place: the typed criteria when it parses and applies, else the current one.
        public string FilterString {
            get {
                CriteriaOperator parsed;
                return TryParse(out parsed) ? CriteriaText(parsed) : CriteriaText(criteria);
            }
        }
        internal TextBox Editor { get { return box; } }

        public void ApplyFilter() {
            CriteriaOperator parsed;
            string error = TryParse(out parsed) ? null : parseError;
            if (error != null) {
                XtraMessageBox.Show("The filter is not valid: " + error, "Filter");
                return;
            }
            criteria = parsed;
            XPBaseCollection collection = SourceControl as XPBaseCollection;
            if (collection != null) collection.Filter = parsed;
        }

        string parseError;
        bool TryParse(out CriteriaOperator parsed) {
            parsed = null;
            parseError = null;
            if (box.Text.Trim().Length == 0) return true;
            try {
                parsed = CriteriaOperator.Parse(box.Text.Trim());
                // A member the class lacks would only fail when evaluated, so the members named are checked first.
                XPBaseCollection collection = SourceControl as XPBaseCollection;
                if (collection != null) parsed.CheckMembers(collection.ObjectType);
                return true;
            } catch (Exception e) {
                parseError = e.Message;
                return false;
            }
        }

        static string CriteriaText(CriteriaOperator op) {
            return ReferenceEquals(op, null) ? "" : op.ToString();
        }
    }

    // Renders pages through a page callback (graphics, margin bounds, page index -> more pages) for preview and printing.
    internal class PrintPreviewForm : Form {
        internal const int MaxPages = 500;
        readonly Func<Graphics, Rectangle, int, bool> printPage;
        readonly bool landscape;
        readonly FlowLayoutPanel pagesPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.Gray, FlowDirection = FlowDirection.TopDown, WrapContents = false };

        internal PrintPreviewForm(string title, bool landscape, Func<Graphics, Rectangle, int, bool> printPage) {
            this.printPage = printPage;
            this.landscape = landscape;
            Text = "Print Preview - " + title;
            StartPosition = FormStartPosition.CenterScreen;
            Rectangle screen = Screen.PrimaryScreen.WorkingArea;
            Size = new Size(Math.Min(screen.Width, 900), Math.Min(screen.Height, 860));
            Pages = Render(landscape, printPage);
            float zoom = Math.Min(1f, 800f / Pages[0].Width);
            foreach (Bitmap page in Pages) {
                pagesPanel.Controls.Add(new PictureBox { Image = page, SizeMode = PictureBoxSizeMode.Zoom, Size = new Size((int)(page.Width * zoom), (int)(page.Height * zoom)), Margin = new Padding(12), BorderStyle = BorderStyle.FixedSingle });
            }
            ToolStrip tools = new ToolStrip();
            tools.Items.Add("Print...", null, delegate { Print(); });
            tools.Items.Add(new ToolStripLabel(Pages.Count + (Pages.Count == 1 ? " page" : " pages")));
            tools.Items.Add("Close", null, delegate { Close(); });
            Controls.Add(pagesPanel);
            Controls.Add(tools);
        }

        internal List<Bitmap> Pages { get; private set; }

        // Pages at 100 dpi, so page units match the printer's hundredths of an inch (Letter, one-inch margins).
        internal static List<Bitmap> Render(bool landscape, Func<Graphics, Rectangle, int, bool> printPage) {
            Size size = landscape ? new Size(1100, 850) : new Size(850, 1100);
            List<Bitmap> pages = new List<Bitmap>();
            bool more = true;
            for (int i = 0; more && i < MaxPages; i++) {
                Bitmap page = new Bitmap(size.Width, size.Height);
                using (Graphics g = Graphics.FromImage(page)) {
                    g.Clear(Color.White);
                    more = printPage(g, new Rectangle(100, 100, size.Width - 200, size.Height - 200), i);
                }
                pages.Add(page);
            }
            return pages;
        }

        void Print() {
            PrintDocument document = new PrintDocument { DocumentName = Text };
            document.DefaultPageSettings.Landscape = landscape;
            int index = 0;
            document.BeginPrint += delegate { index = 0; };
            document.PrintPage += delegate(object sender, PrintPageEventArgs e) { e.HasMorePages = printPage(e.Graphics, e.MarginBounds, index++) && index < MaxPages; };
            try {
                if (PrinterSettings.InstalledPrinters.Count == 0) throw new InvalidPrinterException(document.PrinterSettings);
                using (PrintDialog dialog = new PrintDialog { Document = document, UseEXDialog = true }) {
                    if (dialog.ShowDialog(this) == DialogResult.OK) document.Print();
                }
            } catch (Exception e) {
                XtraMessageBox.Show("Printing failed: " + e.Message, "Print");
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing) foreach (Bitmap page in Pages) page.Dispose();
            base.Dispose(disposing);
        }
    }
}
