/*
 * Base form for MDI child screens. setMDIInfo stores the menu identity, the localized titles and
 * the per-button permission flags. ChangeTitle picks a title for the current locale, and isEqual
 * matches a screen by its menu file and class. Function keys are routed to virtual action methods
 * that derived screens override. Activation and deactivation switch the main form's toolbar
 * buttons through ConstClass._MAIN. On closing, the control tree is searched for grid or tree data
 * with pending DataTable changes, and the user is asked before the form goes away.
 */
using System;
using System.Text;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid;
using System.ComponentModel;
using System.Data;

namespace PublicLib
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CommonMDI : CommonForm
    {
        public bool m_Searching; // Searching flag
        public bool m_Binding; // DataBinding flag

        /// <summary>
        /// Together with m_MenuClass this identifies the screen; isEqual compares both values.
        /// </summary>
        public string m_MenuFile;
        public string m_MenuClass;

        public string m_MenuID;

        /// <summary>
        /// One title per language; ChangeTitle copies the one matching ConstClass._LOCALE into
        /// Text.
        /// </summary>
        public string m_MENU_KOR;
        public string m_MENU_VN;
        public string m_MENU_IND;
        public string m_MENU_CN;
        public string m_MENU_ENG;
        
        public string m_DUAL_YN;
        /// <summary>
        /// Permission flags use 1 for enabled. Of these, only m_SAVE_YN is read in this class, by
        /// the DataSaved setter.
        /// </summary>
        public int m_SEARCH_YN;
        public int m_NEW_YN;
        public int m_REFRESH_YN;
        public int m_UPDATE_YN;
        public int m_DELETE_YN;
        public int m_SAVE_YN;
        public int m_PRINT_YN;
        public int m_EXCEL_YN;
        
        private bool m_DataSaved = true; // Data Saved
        public Object[] m_Args;

        public CommonMDI()
        {
            // Form Designer application
            InitializeComponent();

            m_Args = null;

            // Property initialization
            m_Searching = false;
            m_Binding = false;

            m_DataSaved = true;
            // All flags start at 0, so the DataSaved setter does nothing until setMDIInfo supplies
            // a save flag of 1.
            m_SEARCH_YN = m_NEW_YN = m_REFRESH_YN = m_UPDATE_YN = m_DELETE_YN = 0;
            m_SAVE_YN = m_PRINT_YN = m_EXCEL_YN = 0;

            // Form appearance initialization
            this.WindowState = FormWindowState.Maximized;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;

            // Form Event
            this.Activated += new System.EventHandler(delegate(object sender, System.EventArgs e) { ConstClass._MAIN.EnableToolButton(); });
            this.Deactivate += new System.EventHandler(delegate(object sender, System.EventArgs e) { ConstClass._MAIN.DisableToolButton(); });
            // The check is "at most one child" rather than zero, so the buttons are also disabled
            // when the closing form itself is still counted among MdiChildren.
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(delegate(object sender, System.Windows.Forms.FormClosedEventArgs e) { if (ConstClass._MAIN.MdiChildren.Length <= 1) ConstClass._MAIN.DisableToolButton(); });
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(delegate(object sender, System.Windows.Forms.FormClosingEventArgs e)
            {
                if (isChanged())
                {
                    // Answering Yes cancels the close and reactivates the form so the user can
                    // save. Answering No lets the close go ahead and disposes the form, discarding
                    // the pending changes.
                    DialogResult result = MessageBox.Show(this.Text + " ==> " + LangClass.GetString("COMMON", "COMMON", "Q_CHANGE_SAVE", "변경된 내용이 있습니다. 저장하시겠습니까?"), LangClass.GetString("COMMON", "COMMON", "MESSAGE", "닫기"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation); e.Cancel = result == DialogResult.Yes;
                    if (e.Cancel) { this.Activate(); }
                    else { Dispose(); }
                }
                else
                {
                    // Without pending changes the close always proceeds.
                    e.Cancel = false;
                }
            });
        }

        /// <summary>
        /// Forms hosted inside another control rather than as real MDI children skip the shortcuts
        /// and use default key handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // if Custom MDI Child form (embedded in a panel, not a real MDI child)
            if (this.Parent != null && !this.IsMdiChild) return base.ProcessCmdKey(ref msg, keyData);

            // Each shortcut returns true so the key is treated as handled. For example, Ctrl+S
            // calls saveProc and stops there. None of the m_*_YN flags is checked here, and
            // updateProc has no key.
            if (keyData == Keys.F3) { searchProc(); return true; }
            else if (keyData == (Keys.Control | Keys.N)) { newProc(); return true; }
            else if (keyData == Keys.F5) { refreshProc(); return true; }
            else if (keyData == (Keys.Control | Keys.Delete)) { deleteProc(); return true; }
            else if (keyData == (Keys.Control | Keys.S)) { saveProc(); return true; }
            else if (keyData == (Keys.Control | Keys.P)) { printProc(); return true; }
            else if (keyData == (Keys.Control | Keys.E)) { excelProc(); return true; }
            else if (keyData == (Keys.Control | Keys.F4)) { this.Close(); return true; }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        public override void ChangeTitle()
        {
            // The chain falls through to the Korean title for any locale not listed. For example,
            // "ko-KR" or "ja-JP" both show m_MENU_KOR.
            this.Text = ConstClass._LOCALE.Equals("vi-VN") ? m_MENU_VN : ConstClass._LOCALE.Equals("id-ID") ? m_MENU_IND : ConstClass._LOCALE.Equals("zh-CN") ? m_MENU_CN : ConstClass._LOCALE.Equals("en-US") ? m_MENU_ENG : m_MENU_KOR;
        }

        /// <summary>
        /// The setter takes effect only when m_SAVE_YN is 1. Setting true disables the main save
        /// button. Setting false only records the state and leaves the button as it is.
        /// </summary>
        public bool DataSaved
        {
            set
            {
                // if not Save, Do not Save
                if (m_SAVE_YN != 1) return;

                m_DataSaved = value;

                // if data saved, set Save Button disabled
                if (value) ConstClass._MAIN.SetEnableSaveButton(!value);
            }
            get { return m_DataSaved; }
        }

        /// <summary>
        /// Only GridControl and TreeList count. Their DataSource must be a DataTable or a DataView;
        /// any other source, or none, reports no change.
        /// </summary>
        private bool checkChanged(Control control)
        {
            object _source = null;

            if (control is GridControl)
            {
                GridControl _control = control as GridControl;
                if (_control.DataSource != null) _source = _control.DataSource;
            }
            else if (control is TreeList)
            {
                TreeList _control = control as TreeList;
                if (_control.DataSource != null) _source = _control.DataSource;
            }

            if (_source == null) return false;

            DataTable _tempTable;
            if (_source is DataTable)
            {
                DataTable _table = _source as DataTable;
                // GetChanges returns null when nothing is added, modified or deleted. A table with
                // one edited row yields a one-row table, so the result is true.
                _tempTable = _table.GetChanges();
            }
            else if (_source is DataView)
            {
                DataView _view = _source as DataView;
                // For a DataView the whole underlying table is checked, so changes in rows hidden
                // by a filter still count.
                _tempTable = _view.Table.GetChanges();
            }
            else
            {
                return false;
            }
            return (_tempTable != null && _tempTable.Rows.Count > 0);
        }

        /// <summary>
        /// Walks the form's controls depth-first, checking each control and then its descendants,
        /// and stops at the first control with changes.
        /// </summary>
        public bool isChanged()
        {
            bool _changed = false;
            for (int i = 0; i < Controls.Count; i++)
            {
                _changed = checkChanged(Controls[i]);
                if (_changed) break;

                _changed = isChanged(Controls[i]);
                if (_changed) break;
            }
            return _changed;
        }

        /// <summary>
        /// Recursive step for one container. A control with no children returns false.
        /// </summary>
        private bool isChanged(Control control)
        {
            bool _changed = false;
            for (int i = 0; i < control.Controls.Count; i++)
            {
                _changed = checkChanged(control.Controls[i]);
                if (_changed) return true;

                _changed = isChanged(control.Controls[i]);
                if (_changed) return true;
            }
            return _changed;
        }

        /// <summary>
        /// Menu 정보 설정
        /// </summary>
        /// <param name="menuFile"></param>
        /// <param name="menuClass"></param>
        public void setMDIInfo(string menuFile, string menuClass, string menuID, string kor, string vn, string ind, string cn, string eng, string dual_yn, int searchYN, int newYN, int refreshYN, int updateYN, int deleteYN, int saveYN, int printYN, int excelYN)
        {
            // Menu Path
            m_MenuFile = menuFile;
            m_MenuClass = menuClass;

            // Menu Name
            m_MenuID = menuID;

            m_MENU_KOR = kor;
            m_MENU_VN = vn;
            m_MENU_IND = ind;
            m_MENU_CN = cn;
            m_MENU_ENG = eng;

            // Dual sheet
            m_DUAL_YN = dual_yn;

            // Button enable
            m_SEARCH_YN = searchYN;
            m_NEW_YN = newYN;
            m_REFRESH_YN = refreshYN;
            m_UPDATE_YN = updateYN;
            m_DELETE_YN = deleteYN;
            m_SAVE_YN = saveYN;
            m_PRINT_YN = printYN;
            m_EXCEL_YN = excelYN;
        }

        /// <summary>
        /// Both the menu file and the menu class must match for the form to count as the same
        /// screen.
        /// </summary>
        public bool isEqual(string menuFile, string menuClass)
        {
            if (!UtilClass.isEqual(m_MenuFile, menuFile)) return false;
            if (!UtilClass.isEqual(m_MenuClass, menuClass)) return false;

            return true;
        }

        #region Component Designer generated code
        /// <summary>
        /// Form Designer
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CommonMDI
            // 
            this.ClientSize = new System.Drawing.Size(540, 444);
            this.Name = "CommonMDI";
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code

        #region Action method

        /// <summary>
        /// 검색(F3)
        /// </summary>
        public virtual void searchProc()
        {
            // Search Button Event
        }

        /// <summary>
        /// 추가(Ctrl + N)
        /// </summary>
        public virtual void newProc()
        {
            // New Button Event
        }        

        /// <summary>
        /// 새로고침(F5)
        /// </summary>
        public virtual void refreshProc()
        {
            // Refresh Button Event
        }     

        /// <summary>
        /// 수정
        /// </summary>
        public virtual void updateProc()
        {
        }
        
        /// <summary>
        /// 삭제
        /// </summary>
        public virtual void deleteProc()
        {
            // Delete Button Event
        }        

        /// <summary>
        /// 저장(Ctrl + S)
        /// </summary>
        public virtual void saveProc()
        {
            // Save Button Event
        }        

        /// <summary>
        /// 인쇄(Ctrl + P)
        /// </summary>
        public virtual void printProc()
        {
            // Print Button Event
        }

        /// <summary>
        /// Excel전환(Ctrl + E)
        /// </summary>
        public virtual void excelProc()
        {
            // Excel Button Event
        }

        #endregion Action method
    }
}
