// Stand-in for the suite's bar manager and popup menu (DevExpress.XtraBars), written from
// PublicLib's callers: ShowPopup raises BeforePopup, then shows a real context menu of the
// visible links whose entries raise each item's ItemClick.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
    public enum BarButtonStyle { Default, Check, DropDown, CheckDropDown }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
        public BarItem Item { get; private set; }
        public BarItemLink Link { get; private set; }
    }

    public class BarItem : Component
    {
        public event ItemClickEventHandler ItemClick;
        public string Caption { get; set; }
        public object Tag { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Enabled { get; set; } = true;
        public BarItemVisibility Visibility { get; set; } = BarItemVisibility.Always;

        /// <summary>Runs the item as a click on its menu entry does.</summary>
        public virtual void PerformClick()
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, null));
        }
    }

    public class BarButtonItem : BarItem
    {
        public BarButtonStyle ButtonStyle { get; set; }
        public bool Down { get; set; }

        public override void PerformClick()
        {
            // A check button flips its state before the click is handled.
            if (ButtonStyle == BarButtonStyle.Check) Down = !Down;
            base.PerformClick();
        }
    }

    public class BarItemLink
    {
        public BarItemLink(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        public BarItem Item { get; private set; }
        public bool BeginGroup { get; set; }
    }

    public class BarItemLinkCollection : List<BarItemLink>
    {
        public BarItemLink Add(BarItem item) { return Add(item, false); }
        public BarItemLink Add(BarItem item, bool beginGroup)
        {
            BarItemLink link = new BarItemLink(item, beginGroup);
            base.Add(link);
            return link;
        }
    }

    public class BarSubItem : BarItem
    {
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
    }

    public class BarItems : List<BarItem> { }

    public class BarManager : Component
    {
        public BarManager() { }
        public BarManager(IContainer container) { container?.Add(this); }
        public Control Form { get; set; }
        public BarItems Items { get; } = new BarItems();
    }

    public class PopupMenu : Component, ISupportInitialize
    {
        ContextMenuStrip m_Menu;

        public PopupMenu() { }
        public PopupMenu(IContainer container) { container?.Add(this); }

        public event CancelEventHandler BeforePopup;
        public BarManager Manager { get; set; }
        public string Name { get; set; }
        public object Activator { get; set; }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();

        /// <summary>The menu last shown, for reading what a user sees.</summary>
        public ContextMenuStrip Menu { get { return m_Menu; } }

        public void ShowPopup(Point screenPoint)
        {
            CancelEventArgs e = new CancelEventArgs();
            BeforePopup?.Invoke(this, e);
            if (e.Cancel) return;

            m_Menu?.Dispose();
            m_Menu = new ContextMenuStrip();
            Fill(m_Menu.Items, ItemLinks);
            if (m_Menu.Items.Count > 0) m_Menu.Show(screenPoint);
        }

        static void Fill(ToolStripItemCollection items, BarItemLinkCollection links)
        {
            foreach (BarItemLink link in links)
            {
                BarItem item = link.Item;
                // Only items whose Visibility is Always get an entry here, so OnlyInRuntime items
                // are left out. DevExpress shows those items at run time.
                if (item.Visibility != BarItemVisibility.Always) continue;
                if (link.BeginGroup && items.Count > 0 && !(items[items.Count - 1] is ToolStripSeparator))
                {
                    items.Add(new ToolStripSeparator());
                }
                ToolStripMenuItem entry = new ToolStripMenuItem(item.Caption) { Enabled = item.Enabled, Tag = item };
                if (item is BarButtonItem) entry.Checked = (item as BarButtonItem).Down;
                if (item is BarSubItem)
                {
                    Fill(entry.DropDownItems, (item as BarSubItem).ItemLinks);
                }
                else
                {
                    entry.Click += (s, a) => item.PerformClick();
                }
                items.Add(entry);
            }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
