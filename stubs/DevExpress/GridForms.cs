// Stand-in for the suite's grid (the edit form and the column chooser), written from PublicLib's
// callers: a small dialog that edits the focused row, and a tool window that lists hidden columns.
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    internal static class GridForms
    {
        /// <summary>A modeless dialog with one box per visible column of the focused row; the editable ones are written back on Yes.</summary>
        internal static void ShowEditForm(GridView v)
        {
            if (v.IsEditFormVisible) { v.m_EditForm.Activate(); return; }
            v.CloseEditor();
            DataRow row = v.GetFocusedDataRow();
            Form f = new Form { Text = string.IsNullOrEmpty(v.ViewCaption) ? "Edit" : v.ViewCaption, FormBorderStyle = FormBorderStyle.FixedToolWindow, StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Padding = new Padding(8) };
            TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill };
            f.Controls.Add(table);
            var editors = v.VisibleColumnList().Select(c =>
            {
                bool check = GridView.IsCheckColumn(c, v.Table), editable = v.IsEditableColumn(c);
                object value = GridView.CellValue(row, c);
                // Each box is a CheckBox for a check column and a TextBox otherwise, so the
                // column's ColumnEdit plays no part in this stub, while the suite's edit form
                // builds each editor from the column's in-place editor.
                Control box = check ? (Control)new CheckBox { Checked = GridView.IsChecked(c, value) } : new TextBox { Width = 220, Text = v.FormatValue(c, value), ReadOnly = !editable };
                box.Enabled = editable || !check;
                table.Controls.Add(new Label { Text = c.GetCaption(), AutoSize = true, Anchor = AnchorStyles.Left });
                table.Controls.Add(box);
                return new { Column = c, Box = box, Editable = editable };
            }).ToList();
            Button yes = new Button { Text = GridLocalizer.Get(GridStringId.Yes), AutoSize = true }, cancel = new Button { Text = GridLocalizer.Get(GridStringId.Cancel), AutoSize = true };
            FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
            buttons.Controls.Add(cancel); buttons.Controls.Add(yes);
            table.Controls.Add(new Label()); table.Controls.Add(buttons);
            f.AcceptButton = yes; f.CancelButton = cancel;
            cancel.Click += (s, e) => f.Close();
            yes.Click += (s, e) =>
            {
                int handle = v.m_Rows.IndexOf(row);
                foreach (var x in editors.Where(x => x.Editable))
                {
                    object value;
                    if (x.Box is CheckBox) value = v.CheckValue(x.Column, ((CheckBox)x.Box).Checked);
                    else if (x.Box.Text == v.FormatValue(x.Column, GridView.CellValue(row, x.Column))) continue;
                    else if (!v.TryParse(x.Column, x.Box.Text, out value)) { x.Box.Focus(); return; }
                    if (handle < 0) handle = v.m_Rows.IndexOf(row);
                    if (handle >= 0) v.SetCellValue(handle, x.Column, value); else row[x.Column.FieldName] = value;
                }
                f.Close();
            };
            v.m_EditForm = f;
            f.FormClosed += (s, e) => { if (v.m_EditForm == f) v.m_EditForm = null; };
            Form owner = v.GridControl?.FindForm();
            if (owner != null) { f.Show(owner); f.Location = new Point(owner.Left + (owner.Width - f.Width) / 2, owner.Top + (owner.Height - f.Height) / 2); }
            else f.Show();
        }

        /// <summary>The column chooser: hidden columns (and bands) to show again by double-click; a header dropped on it hides that column.</summary>
        internal static void ShowCustomization(GridView v)
        {
            if (v.CustomizationForm != null) { v.m_Customization.Activate(); return; }
            Form f = new Form { Text = GridLocalizer.Get(GridStringId.CustomizationCaption), FormBorderStyle = FormBorderStyle.SizableToolWindow, StartPosition = FormStartPosition.Manual, ShowInTaskbar = false, Size = new Size(220, 300), TopMost = true };
            ListBox columns = new ListBox { Dock = DockStyle.Fill, AllowDrop = true, IntegralHeight = false };
            ListBox bands = new ListBox { Dock = DockStyle.Bottom, Height = 90, IntegralHeight = false };
            Label colHint = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 34, Text = GridLocalizer.Get(GridStringId.CustomizationColumns) + ": " + GridLocalizer.Get(GridStringId.CustomizationFormColumnHint) };
            Label bandHint = new Label { Dock = DockStyle.Bottom, AutoSize = false, Height = 34, Text = GridLocalizer.Get(GridStringId.CustomizationBands) + ": " + GridLocalizer.Get(GridStringId.CustomizationFormBandHint) };
            BandedGridView bv = v as BandedGridView;
            f.Controls.Add(columns); f.Controls.Add(colHint);
            if (bv != null) { f.Controls.Add(bandHint); f.Controls.Add(bands); }
            Action fill = () =>
            {
                columns.Items.Clear();
                foreach (GridColumn c in v.Columns) if (!c.Visible && c.OptionsColumn.ShowInCustomizationForm) columns.Items.Add(c);
                bands.Items.Clear();
                if (bv != null) foreach (GridBand b in bv.Bands) if (!b.Visible && b.OptionsBand.ShowInCustomizationForm) bands.Items.Add(b);
            };
            fill();
            f.Tag = fill;
            f.Activated += (s, e) => fill();
            columns.DoubleClick += (s, e) => { GridColumn c = columns.SelectedItem as GridColumn; if (c != null) { c.Visible = true; fill(); } };
            bands.DoubleClick += (s, e) => { GridBand b = bands.SelectedItem as GridBand; if (b != null) { b.Visible = true; fill(); } };
            columns.DragEnter += (s, e) => e.Effect = e.Data.GetDataPresent(typeof(GridColumn)) ? DragDropEffects.Move : DragDropEffects.None;
            columns.DragDrop += (s, e) => { GridColumn c = e.Data.GetData(typeof(GridColumn)) as GridColumn; if (c != null && c.View == v) { c.Visible = false; fill(); } };
            v.m_Customization = f;
            f.FormClosed += (s, e) => { if (v.m_Customization == f) v.m_Customization = null; };
            Form owner = v.GridControl?.FindForm();
            if (owner != null) f.Show(owner); else f.Show();
        }
    }
}
