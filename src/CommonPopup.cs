using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid;

namespace PublicLib
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CommonPopup : CommonForm
    {
        public CommonPopup()
        {
            // Form Designer application
            InitializeComponent();
        }        

        #region Component Designer generated code
        /// <summary>
        /// Form Designer
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CommonPopup
            // 
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Name = "CommonPopup";
            this.ResumeLayout(false);
            
        }
        #endregion Component Designer generated code

        /// <summary>
        /// Layouts are looked up under the popup's namespace and form Name, the keys the grid menu's
        /// save writes them under, so each derived popup keeps its own saved layouts.
        /// </summary>
        public void setPopupInitial()
        {
            // Layout 조회
            DataTable _dataTable = ConstClass._MAIN.loadLayout(GetType().Namespace, Name);
            if (_dataTable != null)
            {
                // Grid명, Layout의 Object            
                for (int i = 0; i < _dataTable.Rows.Count; i++)
                {
                    string _gridName = _dataTable.Rows[i]["GRID_VIEW"].ToString();
                    string _layoutObj = _dataTable.Rows[i]["LAYOUT_DATA"].ToString();

                    // Every saved row is offered to each top-level control, and setGridLayout
                    // works out which grid matches the name.
                    for (int _index = 0; _index < Controls.Count; _index++)
                    {
                        ConstClass._MAIN.setGridLayout(Controls[_index], _gridName, _layoutObj);
                    }
                }
            }

            // Captions are localized after the layouts are restored, before the grids are
            // initialized.
            LangClass.SetH1Locale(this);
            GridControlInitial(GetType().Name, GetType().Name);
        }

    }
}
