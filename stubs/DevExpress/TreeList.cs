// Stand-in for the suite's tree list (DevExpress.XtraTreeList), written from PublicLib's callers:
// it shows its DataSource rows under its Columns (FieldName, Caption) and edits write back.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList
{
    public class TreeList : UserControl, ISupportInitialize
    {
        readonly DataGridView m_Grid = new DataGridView();
        object m_DataSource;

        public TreeList()
        {
            Columns = new TreeListColumnCollection(this);
            m_Grid.Dock = DockStyle.Fill;
            m_Grid.AutoGenerateColumns = false;
            m_Grid.AllowUserToAddRows = false;
            m_Grid.RowHeadersWidth = 24;
            Controls.Add(m_Grid);
        }

        public TreeListColumnCollection Columns { get; private set; }

        public object DataSource
        {
            get { return m_DataSource; }
            set { m_DataSource = value; RefreshColumns(); }
        }

        internal void RefreshColumns()
        {
            m_Grid.DataSource = null;
            m_Grid.Columns.Clear();
            foreach (TreeListColumn col in Columns)
            {
                if (!col.Visible) continue;
                // Rows show as a flat grid with one text column per visible column and no
                // parent-child nesting, unlike DevExpress TreeList, which builds a tree of nodes
                // from its data source.
                m_Grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = col.FieldName, HeaderText = col.Caption, Name = col.FieldName, Width = col.Width });
            }
            m_Grid.DataSource = m_DataSource;
        }

        public void BeginInit() { }
        public void EndInit() { RefreshColumns(); }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn
    {
        string m_Caption = "";
        internal TreeList m_Owner;
        public string Name { get; set; }
        public string FieldName { get; set; } = "";
        public bool Visible { get; set; } = true;
        public int VisibleIndex { get; set; }
        public int Width { get; set; } = 100;
        public string Caption
        {
            get { return m_Caption; }
            set { m_Caption = value; m_Owner?.RefreshColumns(); }
        }
    }

    public class TreeListColumnCollection : List<TreeListColumn>
    {
        readonly TreeList m_Owner;
        public TreeListColumnCollection(TreeList owner) { m_Owner = owner; }
        public new void Add(TreeListColumn col) { col.m_Owner = m_Owner; base.Add(col); m_Owner.RefreshColumns(); }
        public void AddRange(TreeListColumn[] cols) { foreach (TreeListColumn c in cols) Add(c); }
    }
}
