// Stand-in for DevExpress.XtraNavBar: an owner-drawn navigation bar (explorer-bar or navigation-pane style).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.ExpressApp.Utils;

namespace DevExpress.XtraNavBar {
    /// <summary>
    /// This enum has only two members, so a new control starts as ExplorerBar; DevExpress's
    /// NavBarViewKind also has Default and SideBar.
    /// </summary>
    public enum NavBarViewKind { ExplorerBar, NavigationPane }

    /// <summary>
    /// DevExpress's NavBarGroupStyle has further members, such as SmallIconsList, LargeIconsList
    /// and ControlContainer, which this stub lacks.
    /// </summary>
    public enum NavBarGroupStyle { Default, SmallIconsText, LargeIconsText }

    /// <summary>
    /// Here an item holds its caption and tag itself and sits in its group's Items list; in
    /// DevExpress items belong to the control and groups hold item links.
    /// </summary>
    internal class NavBarItem {
        public string Caption;
        public object Tag;
        public NavBarItem(string caption, object tag) { Caption = caption; Tag = tag; }
    }

    public class NavBarGroup {
        private NavBarGroupStyle groupStyle;
        internal NavBarControl Owner;
        /// <summary>
        /// Caption is an internal field here; DevExpress's NavBarGroup exposes it as a public
        /// property.
        /// </summary>
        internal string Caption;
        internal readonly List<NavBarItem> Items = new List<NavBarItem>();
        internal NavBarGroup(string caption) { Caption = caption; }
        public NavBarGroupStyle GroupStyle {
            get { return groupStyle; }
            set { groupStyle = value; if (Owner != null) Owner.Invalidate(); }
        }
    }

    public class NavBarControl : Control {
        private const int HeaderHeight = 28, SmallRow = 24, LargeRow = 60, LargeIcon = 32, SmallIcon = 16;
        private NavBarViewKind paintStyleKind;
        private readonly List<NavBarGroup> groups = new List<NavBarGroup>();
        private readonly List<KeyValuePair<Rectangle, object>> hits = new List<KeyValuePair<Rectangle, object>>();
        private readonly Font boldFont, titleFont;
        private int scrollOffset, maxScroll;
        internal NavBarGroup ActiveGroup;
        internal NavBarItem SelectedItem;
        internal event EventHandler<NavBarLinkEventArgs> LinkClicked;

        public NavBarControl() {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
            Font = new Font(FontFamily.GenericSansSerif, 8.25f);
            boldFont = new Font(Font, FontStyle.Bold);
            titleFont = new Font(Font.FontFamily, 11f, FontStyle.Bold);
        }

        public NavBarViewKind PaintStyleKind {
            get { return paintStyleKind; }
            set { paintStyleKind = value; Invalidate(); }
        }

        /// <summary>
        /// Groups is a plain List here, so a group added to it directly gets no Owner and never
        /// becomes ActiveGroup; only AddGroup sets those. DevExpress returns a
        /// NavBarGroupCollection.
        /// </summary>
        public List<NavBarGroup> Groups { get { return groups; } }

        internal NavBarGroup AddGroup(string caption) {
            NavBarGroup group = new NavBarGroup(caption);
            group.Owner = this;
            groups.Add(group);
            if (ActiveGroup == null) ActiveGroup = group;
            Invalidate();
            return group;
        }

        internal void ClickItem(NavBarItem item) {
            SelectedItem = item;
            Invalidate();
            if (LinkClicked != null) LinkClicked(this, new NavBarLinkEventArgs(item));
        }

        // Lays out the groups and items; each visible element gets a hit rectangle. Items scroll (mouse wheel)
        // inside their area; in the navigation pane the group buttons stay at the bottom.
        private void Arrange(Graphics g) {
            hits.Clear();
            int width = ClientSize.Width, top = 0, bottom = ClientSize.Height;
            if (paintStyleKind == NavBarViewKind.NavigationPane) {
                int buttonsTop = Math.Max(HeaderHeight + 6, ClientSize.Height - groups.Count * (HeaderHeight + 2));
                int gy = buttonsTop;
                foreach (NavBarGroup group in groups) {
                    Rectangle r = new Rectangle(0, gy, width, HeaderHeight);
                    Band(g, r, group.Caption, group == ActiveGroup, false);
                    hits.Add(new KeyValuePair<Rectangle, object>(r, group));
                    gy += HeaderHeight + 2;
                }
                if (ActiveGroup == null) return;
                Band(g, new Rectangle(0, 0, width, HeaderHeight + 4), ActiveGroup.Caption, true, true);
                top = HeaderHeight + 6;
                bottom = buttonsTop - 2;
            }
            if (g != null) g.SetClip(new Rectangle(0, top, width, Math.Max(0, bottom - top)));
            int y = top - scrollOffset;
            foreach (NavBarGroup group in groups) {
                if (paintStyleKind == NavBarViewKind.NavigationPane && group != ActiveGroup) continue;
                if (paintStyleKind == NavBarViewKind.ExplorerBar) {
                    Band(g, new Rectangle(2, y + 2, width - 4, HeaderHeight - 4), group.Caption, false, false);
                    y += HeaderHeight;
                }
                foreach (NavBarItem item in group.Items) {
                    y = DrawItem(g, item, group.GroupStyle, y, width, top, bottom);
                }
                y += 4;
            }
            maxScroll = Math.Max(0, y + scrollOffset - bottom);
            if (g != null) g.ResetClip();
            if (scrollOffset > 0) ScrollButton(g, new Rectangle(width - 22, top + 2, 18, 18), -1);
            if (scrollOffset < maxScroll) ScrollButton(g, new Rectangle(width - 22, bottom - 20, 18, 18), 1);
        }

        // A small arrow that scrolls the items up (-1) or down (1); hit before the items under it.
        private void ScrollButton(Graphics g, Rectangle r, int direction) {
            hits.Insert(0, new KeyValuePair<Rectangle, object>(r, direction));
            if (g == null) return;
            g.FillRectangle(Brushes.SteelBlue, r);
            int mid = r.X + r.Width / 2, y0 = direction < 0 ? r.Bottom - 5 : r.Top + 5, y1 = direction < 0 ? r.Top + 5 : r.Bottom - 5;
            g.FillPolygon(Brushes.White, new[] { new Point(mid - 5, y0), new Point(mid + 5, y0), new Point(mid, y1) });
        }

        protected override void OnMouseWheel(MouseEventArgs e) {
            base.OnMouseWheel(e);
            ScrollBy(-e.Delta / 2);
        }

        private void ScrollBy(int delta) {
            scrollOffset = Math.Max(0, Math.Min(maxScroll, scrollOffset + delta));
            Invalidate();
        }

        private void Band(Graphics g, Rectangle r, string caption, bool active, bool title) {
            if (g == null) return;
            Color back = title ? Color.FromArgb(64, 96, 160) : active ? Color.FromArgb(255, 214, 140) : Color.FromArgb(214, 226, 244);
            using (Brush b = new SolidBrush(back)) g.FillRectangle(b, r);
            g.DrawRectangle(Pens.SteelBlue, r.X, r.Y, r.Width - 1, r.Height - 1);
            if (!title) g.DrawImage(ImageLoader.Placeholder(SmallIcon), r.X + 6, r.Y + (r.Height - SmallIcon) / 2);
            Rectangle tr = new Rectangle(r.X + (title ? 8 : 28), r.Y, r.Width - 30, r.Height);
            TextRenderer.DrawText(g, caption, title ? titleFont : boldFont, tr,
                title ? Color.White : Color.Black, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        private int DrawItem(Graphics g, NavBarItem item, NavBarGroupStyle style, int y, int width, int top, int bottom) {
            bool large = style == NavBarGroupStyle.LargeIconsText;
            Rectangle r = new Rectangle(4, y, width - 8, large ? LargeRow : SmallRow);
            Rectangle visible = Rectangle.Intersect(r, new Rectangle(0, top, width, bottom - top));
            if (!visible.IsEmpty) hits.Add(new KeyValuePair<Rectangle, object>(visible, item));
            if (g != null) {
                if (item == SelectedItem) {
                    using (Brush b = new SolidBrush(Color.FromArgb(255, 236, 190))) g.FillRectangle(b, r);
                    g.DrawRectangle(Pens.Orange, r.X, r.Y, r.Width - 1, r.Height - 1);
                }
                if (large) {
                    g.DrawImage(ImageLoader.Placeholder(LargeIcon), r.X + (r.Width - LargeIcon) / 2, r.Y + 4);
                    TextRenderer.DrawText(g, item.Caption, Font, new Rectangle(r.X, r.Y + LargeIcon + 6, r.Width, 18),
                        Color.Navy, TextFormatFlags.HorizontalCenter | TextFormatFlags.EndEllipsis);
                } else {
                    g.DrawImage(ImageLoader.Placeholder(SmallIcon), r.X + 8, r.Y + (r.Height - SmallIcon) / 2);
                    TextRenderer.DrawText(g, item.Caption, Font, new Rectangle(r.X + 30, r.Y, r.Width - 30, r.Height),
                        Color.Navy, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                }
            }
            return r.Bottom + 2;
        }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            Arrange(e.Graphics);
        }

        protected override void OnMouseClick(MouseEventArgs e) {
            base.OnMouseClick(e);
            Arrange(null);
            foreach (KeyValuePair<Rectangle, object> hit in hits) {
                if (!hit.Key.Contains(e.Location)) continue;
                if (hit.Value is int) {
                    ScrollBy((int)hit.Value * LargeRow * 3);
                } else if (hit.Value is NavBarGroup) {
                    ActiveGroup = (NavBarGroup)hit.Value;
                    scrollOffset = 0;
                    Invalidate();
                } else {
                    ClickItem((NavBarItem)hit.Value);
                }
                return;
            }
        }
    }

    /// <summary>
    /// These arguments carry the clicked item, whereas DevExpress's NavBarLinkEventArgs carries the
    /// clicked link.
    /// </summary>
    internal class NavBarLinkEventArgs : EventArgs {
        public readonly NavBarItem Item;
        public NavBarLinkEventArgs(NavBarItem item) { Item = item; }
    }
}
