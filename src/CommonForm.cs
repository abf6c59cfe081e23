/*
 * Builds a base DevExpress form that gives every grid placed on it a shared right-click menu and
 * common editing behaviour. The constructor creates the reusable cell editors, one BarManager and
 * one PopupMenu, and wires a click handler to each menu item. GridControlInitial then walks the
 * control tree and hooks every GridView for wheel scrolling, editor closing, selection colouring,
 * Enter-key movement and the custom popup. When the popup opens, the view that raised it is stored
 * in m_PopupObject, and every item handler acts on that stored view. Row numbering, binding
 * clearing, the localized title and Excel export are helpers that derived forms call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.Data;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraBars;
using System.IO;

namespace PublicLib
{
    /// <summary>
    /// Base form for screens that host XtraGrid controls. A derived form builds its controls first
    /// and then calls GridControlInitial, and setPrnno if it wants row numbers, so that the menu
    /// and the view hooks reach every grid. All grids on one form share the single popup menu
    /// below.
    /// </summary>
    public class CommonForm : XtraForm
    {
        /// <summary>
        /// Backs H1GridMenuEnabled. It is read only while GridControlInitial runs, so changing it
        /// afterwards does not affect grids that are already set up.
        /// </summary>
        private bool m_GridMenuEnabled;
        /// <summary>
        /// Backs H1LocaleEnabled. The constructor sets it to true, which matches the property's
        /// DefaultValue.
        /// </summary>
        private bool m_LocaleEnabled;
        /// <summary>
        /// Holds the seven shared cell editors created in the constructor, so grid columns can
        /// reuse one configured editor instead of each building its own.
        /// </summary>
        public PersistentRepository m_Repository;

        #region menu bar item 
        /// <summary>
        /// Right-aligned numeric text editors. The digit in each name matches the decimal places of
        /// its "n" mask, from n0 to n4.
        /// </summary>
        protected RepositoryItemTextEdit m_Repository_N0;
        protected RepositoryItemTextEdit m_Repository_N1;
        protected RepositoryItemTextEdit m_Repository_N2;
        protected RepositoryItemTextEdit m_Repository_N3;
        protected RepositoryItemTextEdit m_Repository_N4;
        /// <summary>
        /// Date editor with a short-date mask. It refuses null input, and the mouse wheel does not
        /// change its value.
        /// </summary>
        public RepositoryItemDateEdit m_Repository_DT;
        /// <summary>
        /// Check editor that stores the strings "Y" and "N" instead of booleans. This fits columns
        /// that the Select All and Select None items fill with "Y" or "N".
        /// </summary>
        protected RepositoryItemCheckEdit m_Repository_CheckYN;
        
        /// <summary>
        /// Owns every bar item below. GridControlSetupDetail assigns it to each grid as MenuManager
        /// when the grid menu is enabled.
        /// </summary>
        public BarManager m_BarManager;
        /// <summary>
        /// The one context menu shared by all grids on the form. Its contents are shown or hidden
        /// per right-click by the PopupMenuShowing handler, which then opens it over the grid that
        /// was clicked.
        /// </summary>
        public PopupMenu m_GridPopupMenu;
        public BarButtonItem m_Prnno;
        public BarButtonItem m_SortAsc;
        public BarButtonItem m_SortDesc;
        public BarButtonItem m_SplitHorz;
        public BarButtonItem m_SplitVert;
        public BarButtonItem m_GroupColumn;
        public BarButtonItem m_UnGroupColumn;
        public BarButtonItem m_ShowGroupPanel;
        public BarButtonItem m_ColumnBestFit;
        public BarButtonItem m_ShowFindPanel;
        public BarButtonItem m_GridSetting;
        public BarButtonItem m_GridSettingSave;
        public BarButtonItem m_GridSettingInit;
        public BarButtonItem m_ShowEditForm;
        public BarButtonItem m_ShowFilterRow;
        public BarButtonItem m_DoubleClickEdit;
        public BarButtonItem m_MultiSelectRow;
        public BarButtonItem m_MultiSelectCell;
        public BarButtonItem m_MultiSelectNone;
        public BarButtonItem m_EnterMoveRightColumn;         // 지정한 열 이동
        public BarButtonItem m_EnterMoveDownColumn; 
        public BarButtonItem m_ColumnCopy;
        public BarButtonItem m_ColumnCut;
        public BarButtonItem m_DataPaste;
        public BarButtonItem m_SelectAllCheck;
        public BarButtonItem m_SelectNoneCheck;
        public BarButtonItem m_ExcelSave;

        /// <summary>
        /// Submenu items that only group their child buttons: split direction, multi-select mode
        /// and Enter-key direction.
        /// </summary>
        public BarSubItem m_Split;
        public BarSubItem m_MultiSelect;
        public BarSubItem m_EnterMove;

        /// <summary>
        /// Footer summary choices. They are shown only when the fixed footer is right-clicked, and
        /// they act on the view's focused column.
        /// </summary>
        public BarButtonItem m_FooterSum;
        public BarButtonItem m_FooterMax;
        public BarButtonItem m_FooterMin;
        public BarButtonItem m_FooterAvg;
        public BarButtonItem m_FooterCount;
        public BarButtonItem m_FooterNone;
        /// <summary>
        /// The view that opened the popup. BeforePopup copies it from the menu's Activator, and
        /// every ItemClick handler reads it. If it is not a GridView, each handler does nothing.
        /// </summary>
        object m_PopupObject;
        /// <summary>
        /// Component container that owns the BarManager and the PopupMenu, so their lifetime is
        /// tied to one holder.
        /// </summary>
        private System.ComponentModel.Container m_Container;
     
        #endregion

        #region 공통 폼 컴포넌트 초기화
        /// <summary>
        /// Designer-style setup that only sizes the form and sets its Name. That Name is later part
        /// of the key used to save and reset grid layouts, unless a derived form changes it.
        /// </summary>
        private void InitializeComponent()
        {

            this.SuspendLayout();
            // 
            // CommonForm
            // 
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Name = "CommonForm";
            this.ResumeLayout(false);

        }
        #endregion

        #region 공통 폼 초기화
        /// <summary>
        /// Builds every shared object in a fixed order: the editors, then the container, then the
        /// bar manager, the bar items, the popup, and finally the click handlers. The handlers
        /// capture fields, so all of those fields must already exist when the handlers are
        /// attached. No grid is touched here; grids are hooked later by GridControlInitial.
        /// </summary>
        public CommonForm()
        {
            // Runs first so that the Name and size are set before the menu objects are built.
            InitializeComponent();

            // Both switches start as true. The designer attributes on their properties declare the
            // same default, so a derived form's designer only writes them when they are set to
            // false.
            m_GridMenuEnabled = true;
            m_LocaleEnabled = true;
            m_Repository = new PersistentRepository();

            // Each editor is created before it is configured and then added to m_Repository at the
            // end of the editor block.
            m_Repository_N0 = new RepositoryItemTextEdit();
            m_Repository_N1 = new RepositoryItemTextEdit();
            m_Repository_N2 = new RepositoryItemTextEdit();
            m_Repository_N3 = new RepositoryItemTextEdit();
            m_Repository_N4 = new RepositoryItemTextEdit();
            m_Repository_DT = new RepositoryItemDateEdit();
            m_Repository_CheckYN = new RepositoryItemCheckEdit();

            // Right alignment is set for both the normal and the focused appearance, so a number
            // keeps the same alignment while it is being edited. UseTextOptions must be true or
            // the HAlignment value is ignored.
            m_Repository_N0.Appearance.Options.UseTextOptions = true;
            m_Repository_N0.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            m_Repository_N0.AppearanceFocused.Options.UseTextOptions = true;
            m_Repository_N0.AppearanceFocused.TextOptions.HAlignment = HorzAlignment.Far;
            // Numeric mask with the standard .NET "n" format and zero decimals. In a culture that
            // groups digits with commas, 1234.56 is shown as "1,235". The N1 to N4 editors below
            // differ only in the decimal count, so with n2 the same value reads "1,234.56".
            m_Repository_N0.Mask.EditMask = "n0";
            m_Repository_N0.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            m_Repository_N0.Name = "m_Repository_N0";

            m_Repository_N1.Appearance.Options.UseTextOptions = true;
            m_Repository_N1.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            m_Repository_N1.AppearanceFocused.Options.UseTextOptions = true;
            m_Repository_N1.AppearanceFocused.TextOptions.HAlignment = HorzAlignment.Far;
            m_Repository_N1.Mask.EditMask = "n1";
            m_Repository_N1.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            m_Repository_N1.Name = "m_Repository_N1";

            m_Repository_N2.Appearance.Options.UseTextOptions = true;
            m_Repository_N2.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            m_Repository_N2.AppearanceFocused.Options.UseTextOptions = true;
            m_Repository_N2.AppearanceFocused.TextOptions.HAlignment = HorzAlignment.Far;
            m_Repository_N2.Mask.EditMask = "n2";
            m_Repository_N2.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            m_Repository_N2.Name = "m_Repository_N2";

            m_Repository_N3.Appearance.Options.UseTextOptions = true;
            m_Repository_N3.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            m_Repository_N3.AppearanceFocused.Options.UseTextOptions = true;
            m_Repository_N3.AppearanceFocused.TextOptions.HAlignment = HorzAlignment.Far;
            m_Repository_N3.Mask.EditMask = "n3";
            m_Repository_N3.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            m_Repository_N3.Name = "m_Repository_N3";

            m_Repository_N4.Appearance.Options.UseTextOptions = true;
            m_Repository_N4.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            m_Repository_N4.AppearanceFocused.Options.UseTextOptions = true;
            m_Repository_N4.AppearanceFocused.TextOptions.HAlignment = HorzAlignment.Far;
            m_Repository_N4.Mask.EditMask = "n4";
            m_Repository_N4.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            m_Repository_N4.Name = "m_Repository_N4";

            // The wheel is turned off so that scrolling over a date cell does not change the date,
            // and null input is refused so the cell cannot be cleared to empty.
            m_Repository_DT.AllowMouseWheel = false;
            m_Repository_DT.AllowNullInput = DefaultBoolean.False;
            m_Repository_DT.AppearanceDropDown.Options.UseTextOptions = true;
            m_Repository_DT.AppearanceDropDown.TextOptions.HAlignment = HorzAlignment.Center;
            m_Repository_DT.AppearanceFocused.Options.UseTextOptions = true;
            m_Repository_DT.AppearanceFocused.TextOptions.HAlignment = HorzAlignment.Center;
            // The advancing-caret date mask moves the caret to the next part of the date as each
            // part is filled in. The format "d" is the culture's short date pattern.
            m_Repository_DT.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTimeAdvancingCaret;
            m_Repository_DT.Mask.EditMask = "d";
            m_Repository_DT.Name = "m_Repository_DT";

            // Centres the check box in both the normal and the focused state, matching the date
            // editor's centred focus appearance.
            m_Repository_CheckYN.Appearance.Options.UseTextOptions = true;
            m_Repository_CheckYN.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
            m_Repository_CheckYN.AppearanceFocused.Options.UseTextOptions = true;
            m_Repository_CheckYN.AppearanceFocused.TextOptions.HAlignment = HorzAlignment.Center;
            // The displayed and the stored values are both "Y" and "N", so a bound string column
            // holds the same text the user sees. A null value is drawn as a greyed, indeterminate
            // box.
            m_Repository_CheckYN.DisplayValueChecked = "Y";
            m_Repository_CheckYN.DisplayValueUnchecked = "N";
            m_Repository_CheckYN.Name = "m_Repository_CheckYN";
            m_Repository_CheckYN.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Grayed;
            m_Repository_CheckYN.ValueChecked = "Y";
            m_Repository_CheckYN.ValueUnchecked = "N";

            // All seven editors are registered in one persistent repository, which lets designers
            // and code share them by reference.
            m_Repository.Items.Add(this.m_Repository_N0);
            m_Repository.Items.Add(this.m_Repository_N1);
            m_Repository.Items.Add(this.m_Repository_N2);
            m_Repository.Items.Add(this.m_Repository_N3);
            m_Repository.Items.Add(this.m_Repository_N4);
            m_Repository.Items.Add(this.m_Repository_DT);
            m_Repository.Items.Add(this.m_Repository_CheckYN);

            // The container is created here, after the editors, because the BarManager and
            // PopupMenu constructors take it as their owner.
            m_Container = new System.ComponentModel.Container();

            // Attaching the manager to this form lets its items work as menu items for the popup.
            m_BarManager = new BarManager(this.m_Container);
            this.m_BarManager.Form = this;
            this.m_Prnno = new DevExpress.XtraBars.BarButtonItem();
            
            this.m_SortAsc = new DevExpress.XtraBars.BarButtonItem();
            this.m_SortDesc = new DevExpress.XtraBars.BarButtonItem();
            this.m_SelectAllCheck = new DevExpress.XtraBars.BarButtonItem();
            this.m_SelectNoneCheck = new DevExpress.XtraBars.BarButtonItem();
            this.m_ColumnCopy = new DevExpress.XtraBars.BarButtonItem();
            this.m_ColumnCut = new DevExpress.XtraBars.BarButtonItem();
            this.m_DataPaste = new DevExpress.XtraBars.BarButtonItem();
            this.m_SplitHorz = new DevExpress.XtraBars.BarButtonItem();
            this.m_SplitVert = new DevExpress.XtraBars.BarButtonItem();
            this.m_Split = new DevExpress.XtraBars.BarSubItem();
            this.m_GroupColumn = new DevExpress.XtraBars.BarButtonItem();
            this.m_UnGroupColumn = new DevExpress.XtraBars.BarButtonItem();
            this.m_ShowGroupPanel = new DevExpress.XtraBars.BarButtonItem();
            this.m_ShowEditForm = new DevExpress.XtraBars.BarButtonItem();
            this.m_ShowFilterRow = new DevExpress.XtraBars.BarButtonItem();
            this.m_DoubleClickEdit = new DevExpress.XtraBars.BarButtonItem();
            this.m_MultiSelect = new DevExpress.XtraBars.BarSubItem();
            this.m_MultiSelectRow = new DevExpress.XtraBars.BarButtonItem();
            this.m_MultiSelectCell = new DevExpress.XtraBars.BarButtonItem();
            this.m_MultiSelectNone = new DevExpress.XtraBars.BarButtonItem();
            this.m_EnterMove = new DevExpress.XtraBars.BarSubItem();
            this.m_EnterMoveRightColumn = new DevExpress.XtraBars.BarButtonItem();
            this.m_EnterMoveDownColumn = new DevExpress.XtraBars.BarButtonItem();
            this.m_ColumnBestFit = new DevExpress.XtraBars.BarButtonItem();
            this.m_ShowFindPanel = new DevExpress.XtraBars.BarButtonItem();
            this.m_GridSetting = new DevExpress.XtraBars.BarButtonItem();
            this.m_GridSettingSave = new DevExpress.XtraBars.BarButtonItem();
            this.m_GridSettingInit = new DevExpress.XtraBars.BarButtonItem();
            this.m_ExcelSave = new DevExpress.XtraBars.BarButtonItem();
            this.m_FooterSum = new DevExpress.XtraBars.BarButtonItem();
            this.m_FooterMax = new DevExpress.XtraBars.BarButtonItem();
            this.m_FooterMin = new DevExpress.XtraBars.BarButtonItem();
            this.m_FooterCount = new DevExpress.XtraBars.BarButtonItem();
            this.m_FooterAvg = new DevExpress.XtraBars.BarButtonItem();
            this.m_FooterNone = new DevExpress.XtraBars.BarButtonItem();
            // Every bar item must be registered with the manager before it can be linked into the
            // popup or into a submenu. The submenu parents are added alongside their children.
            this.m_BarManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
   this.m_Prnno,
   this.m_SortAsc,
   this.m_SortDesc,
   this.m_SelectAllCheck,
   this.m_SelectNoneCheck,
   this.m_ColumnCopy,
   this.m_ColumnCut,
   this.m_DataPaste,
   this.m_Split,
   this.m_SplitHorz,
   this.m_SplitVert,
   this.m_GroupColumn,
   this.m_UnGroupColumn,
   this.m_ShowGroupPanel,
   this.m_ShowEditForm,
  this.m_ShowFilterRow,
   this.m_DoubleClickEdit,
    this.m_MultiSelect,
   this.m_MultiSelectRow,
   this.m_MultiSelectCell,
   this.m_MultiSelectNone,
      this.m_EnterMove,
      this.m_EnterMoveRightColumn,
      this.m_EnterMoveDownColumn,
   this.m_ColumnBestFit,
   this.m_ShowFindPanel,
   this.m_GridSetting,
   this.m_GridSettingSave,
   this.m_GridSettingInit,
   this.m_FooterSum,
   this.m_FooterMax,
   this.m_FooterMin,
   this.m_FooterCount ,
   this.m_FooterAvg,
   this.m_FooterNone,
   this.m_ExcelSave});

            // 
            // m_Prnno
            // 
            this.m_Prnno.Caption = "행번호 보기";
            // The check button style keeps a Down state. The row-number handler reads that state
            // to decide whether the number column is shown or hidden, and the popup handler sets
            // it from the view before the menu opens.
            this.m_Prnno.ButtonStyle = BarButtonStyle.Check;
            this.m_Prnno.Tag = "COMMON_BAR_ITEM_SHOW_PRNNO";
            this.m_Prnno.Id = 31;
            this.m_Prnno.Name = "m_Prnno";
           

            // 
            // m_SortAsc
            // 
            this.m_SortAsc.Caption = "오름차순 정렬";
            this.m_SortAsc.ButtonStyle = BarButtonStyle.Check;
            this.m_SortAsc.Tag = "COMMON_BAR_ITEM_SORT_ASC";
            this.m_SortAsc.Id = 0;
            this.m_SortAsc.Name = "m_SortAsc";
            // 
            // m_SortDesc
            // 
            this.m_SortDesc.Caption = "내림차순 정렬";
            this.m_SortDesc.ButtonStyle = BarButtonStyle.Check;
            this.m_SortDesc.Tag = "COMMON_BAR_ITEM_SORT_DESC";
            this.m_SortDesc.Id = 1;
            this.m_SortDesc.Name = "m_SortDesc";
            // 
            // m_SelectAllCheck
            // 
            this.m_SelectAllCheck.Caption = "모두 선택";
            this.m_SelectAllCheck.Tag = "SELECT_ALL";
            this.m_SelectAllCheck.Id = 28;
            this.m_SelectAllCheck.Name = "m_SelectAllCheck";
            // 
            // m_SelectNoneCheck
            // 
            this.m_SelectNoneCheck.Caption = "모두 선택 해제";
            this.m_SelectNoneCheck.Tag = "SELECT_NONE";
            this.m_SelectNoneCheck.Id = 29;
            this.m_SelectNoneCheck.Name = "m_SelectNoneCheck";
            // 
            // m_ColumnCopy
            // 
            this.m_ColumnCopy.Caption = "복사";
            this.m_ColumnCopy.Tag = "COPY";
            this.m_ColumnCopy.Id = 28;
            this.m_ColumnCopy.Name = "m_ColumnCopy";
            // 
            // m_ColumnCut
            // 
            this.m_ColumnCut.Caption = "잘라내기";
            this.m_ColumnCut.Tag = "CUT";
            this.m_ColumnCut.Id = 29;
            this.m_ColumnCut.Name = "m_ColumnCut";
            // 
            // m_DataPaste
            // 
            this.m_DataPaste.Caption = "붙여넣기";
            this.m_DataPaste.Tag = "PASTE";
            this.m_DataPaste.Id = 30;
            this.m_DataPaste.Name = "m_DataPaste";
            // 
            // m_SplitHorz
            // 
            this.m_SplitHorz.Caption = "가로";
            this.m_SplitHorz.Tag = "HORIZONTAL";
            this.m_SplitHorz.Id = 3;
            this.m_SplitHorz.Name = "m_SplitHorz";
            // 
            // m_SplitVert
            // 
            this.m_SplitVert.Caption = "세로";
            this.m_SplitVert.Tag = "VERTICAL";
            this.m_SplitVert.Id = 4;
            this.m_SplitVert.Name = "m_SplitVert";
            // 
            // m_Split
            // 
            this.m_Split.Caption = "화면분리";
            // The two split direction buttons are linked under this submenu. The popup hides the
            // whole submenu when the grid is not inside a split container or when a split view is
            // already showing.
            m_Split.Tag = "COMMON_BAR_ITEM_SPLIT";      
            this.m_Split.Id = 2;
            this.m_Split.ItemLinks.Add(this.m_SplitHorz);
            this.m_Split.ItemLinks.Add(this.m_SplitVert);
            this.m_Split.Name = "m_Split";
            // 
            // m_GroupColumn
            // 
            this.m_GroupColumn.Caption = "그룹";
            this.m_GroupColumn.Tag = "GROUP";
            this.m_GroupColumn.Id = 5;
            this.m_GroupColumn.Name = "m_GroupColumn";
            // 
            // m_UnGroupColumn
            // 
            this.m_UnGroupColumn.Caption = "그룹해제";
            this.m_UnGroupColumn.Tag = "UNGROUP";
            this.m_UnGroupColumn.Id = 6;
            this.m_UnGroupColumn.Name = "m_UnGroupColumn";
            // 
            // m_ShowGroupPanel
            // 
            this.m_ShowGroupPanel.Caption = "그룹창 보이기";
            this.m_ShowGroupPanel.Tag = "COMMON_BAR_ITEM_GROUP_PANEL";
            this.m_ShowGroupPanel.Id = 7;
            this.m_ShowGroupPanel.Name = "m_ShowGroupPanel";
            // 
            // m_ShowEditForm
            // 
            this.m_ShowEditForm.Caption = "편집용 폼 보이기";
            this.m_ShowEditForm.Tag = "COMMON_BAR_ITEM_SHOW_EDIT_FORM";
            this.m_ShowEditForm.Id = 18;
            this.m_ShowEditForm.Name = "m_ShowEditForm";
            //
            // m_ShowFilterRow
            //
            this.m_ShowFilterRow.Caption = "필터 행 보이기";
            this.m_ShowFilterRow.ButtonStyle = BarButtonStyle.Check;
            this.m_ShowFilterRow.Tag = "COMMON_BAR_ITEM_SHOW_FILTER_ROW";
            this.m_ShowFilterRow.Id = 19;
            this.m_ShowFilterRow.Name = "m_ShowFilterRow";
            // 
            // m_DoubleClickEdit
            // 
            this.m_DoubleClickEdit.Caption = "더블클릭으로 셀 편집";
            this.m_DoubleClickEdit.ButtonStyle = BarButtonStyle.Check;
            this.m_DoubleClickEdit.Tag = "COMMON_BAR_ITEM_DOUBLE_CLICK_EDIT";
            this.m_DoubleClickEdit.Id = 20;
            this.m_DoubleClickEdit.Name = "m_DoubleClickEdit";
            //
            // m_MultiSelect
            //
            this.m_MultiSelect.Caption = "다중선택모드";
            this.m_MultiSelect.Tag = "COMMON_BAR_ITEM_MULTI_SELECT";
            this.m_MultiSelect.Id = 21;
            // The three selection modes sit under one submenu. Their Down states are recomputed
            // from the view each time the popup opens, so exactly one of them appears checked.
            this.m_MultiSelect.ItemLinks.Add(this.m_MultiSelectRow);
            this.m_MultiSelect.ItemLinks.Add(this.m_MultiSelectCell);
            this.m_MultiSelect.ItemLinks.Add(this.m_MultiSelectNone);
            this.m_MultiSelect.Name = "m_MultiSelect";
            // 
            // m_MultiSelectRow
            // 
            this.m_MultiSelectRow.Caption = "행";
            this.m_MultiSelectRow.ButtonStyle = BarButtonStyle.Check;
            this.m_MultiSelectRow.Tag = "COMMON_BAR_ITEM_MULTI_SELECT_ROW";
            this.m_MultiSelectRow.Id = 22;
            this.m_MultiSelectRow.Name = "m_MultiSelectRow";
            // 
            // m_MultiSelectCell
            // 
            this.m_MultiSelectCell.Caption = "셀";
            this.m_MultiSelectCell.ButtonStyle = BarButtonStyle.Check;
            this.m_MultiSelectCell.Tag = "COMMON_BAR_ITEM_MULTI_SELECT_CELL";
            this.m_MultiSelectCell.Id = 23;
            this.m_MultiSelectCell.Name = "m_MultiSelectCell";
            // 
            // m_MultiSelectNone
            // 
            this.m_MultiSelectNone.Caption = "없음";
            this.m_MultiSelectNone.ButtonStyle = BarButtonStyle.Check;
            this.m_MultiSelectNone.Tag = "NONE";
            this.m_MultiSelectNone.Id = 24;
            this.m_MultiSelectNone.Name = "m_MultiSelectNone";
            // 
            // m_EnterMove
            // 
            this.m_EnterMove.Caption = "엔터키 이동";
            this.m_EnterMove.Tag = "COMMON_BAR_ITEM_ENTER_MOVE";
            this.m_EnterMove.Id = 25;
            // The right and down buttons act as a pair. Their Down states both come from
            // EnterMoveNextColumn, so one is always the inverse of the other.
            this.m_EnterMove.ItemLinks.Add(this.m_EnterMoveRightColumn);
            this.m_EnterMove.ItemLinks.Add(this.m_EnterMoveDownColumn);
            this.m_EnterMove.Name = "m_EnterMove";
            // 
            // m_EnterMoveRightColumn
            // 
            this.m_EnterMoveRightColumn.Caption = "엔터를 누르면 오른쪽셀로 이동";
            this.m_EnterMoveRightColumn.ButtonStyle = BarButtonStyle.Check;
            this.m_EnterMoveRightColumn.Tag = "COMMON_BAR_ITEM_ENTER_MOVE_RIGHT_COLUMN";
            this.m_EnterMoveRightColumn.Id = 26;
            this.m_EnterMoveRightColumn.Name = "m_EnterMoveRightColumn";
            // 
            // m_EnterMoveDownColumn
            // 
            this.m_EnterMoveDownColumn.Caption = "엔터를 누르면 아래셀로 이동";
            this.m_EnterMoveDownColumn.ButtonStyle = BarButtonStyle.Check;
            this.m_EnterMoveDownColumn.Tag = "COMMON_BAR_ITEM_ENTER_MOVE_DOWN_COLUMN";
            this.m_EnterMoveDownColumn.Id = 27;
            this.m_EnterMoveDownColumn.Name = "m_EnterMoveDownColumn";
            // 
            // m_ColumnBestFit
            // 
            this.m_ColumnBestFit.Caption = "셀 너비 자동맞춤";
            this.m_ColumnBestFit.Tag = "COMMON_BAR_ITEM_BEST_FIT";
            this.m_ColumnBestFit.Id = 8;
            this.m_ColumnBestFit.Name = "m_ColumnBestFit";
            // 
            // m_ShowFindPanel
            // 
            this.m_ShowFindPanel.Caption = "검색창 보이기";
            this.m_ShowFindPanel.Tag = "COMMON_BAR_ITEM_FIND_PANEL";
            this.m_ShowFindPanel.Id = 9;
            this.m_ShowFindPanel.Name = "m_ShowFindPanel";

            // 
            // m_GridSetting
            // 
            this.m_GridSetting.Caption = "그리드 항목 설정";
            this.m_GridSetting.Tag = "COMMON_BAR_ITEM_GRID_SETTING";
            this.m_GridSetting.Id = 16;
            this.m_GridSetting.Name = "m_GridSetting";
            // 
            // m_GridSettingSave
            // 
            this.m_GridSettingSave.Caption = "그리드 설정 저장";
            this.m_GridSettingSave.Tag = "COMMON_BAR_ITEM_GRID_SETTING_SAVE";
            this.m_GridSettingSave.Id = 17;
            this.m_GridSettingSave.Name = "m_GridSettingSave";
            // 
            // m_GridSettingInit
            // 
            this.m_GridSettingInit.Caption = "그리드 항목 초기화";
            this.m_GridSettingInit.Tag = "COMMON_BAR_ITEM_GRID_SETTING_INIT";
            this.m_GridSettingInit.Id = 18;
            this.m_GridSettingInit.Name = "m_GridSettingInit";
            
            //
            //m_ExcelSave
            //
            this.m_ExcelSave.Caption = "엑셀 저장";
            this.m_ExcelSave.Tag = "COMMON_BAR_ITEM_EXCEL_SAVE";
            this.m_ExcelSave.Id = 32;
            this.m_ExcelSave.Name = "m_ExcelSave";


            // 
            // m_GridPopupMenu
            // 
            this.m_GridPopupMenu = new DevExpress.XtraBars.PopupMenu(this.m_Container);            
            // The popup must share the BarManager that owns its items, otherwise its links cannot
            // be displayed.
            this.m_GridPopupMenu.Manager = this.m_BarManager;
            this.m_GridPopupMenu.Name = "m_GridPopupMenu";
            // Passing true as the second argument starts a new group, which draws a separator
            // above that item. The same applies to the later links. The footer items are linked
            // here even though their captions are set further down; the link holds the same
            // object, so the order does not matter.
            this.m_GridPopupMenu.ItemLinks.Add(this.m_Prnno);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_SortAsc, true);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_SortDesc);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_SelectAllCheck, true);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_SelectNoneCheck);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_ColumnCopy, true);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_ColumnCut);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_DataPaste);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_Split, true);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_GroupColumn, true);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_UnGroupColumn);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_ShowGroupPanel);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_ShowEditForm);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_ColumnBestFit, true);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_ShowFindPanel);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_ShowFilterRow);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_DoubleClickEdit);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_MultiSelect);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_EnterMove);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_GridSetting, true);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_GridSettingSave);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_GridSettingInit);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_FooterSum);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_FooterMax);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_FooterMin);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_FooterCount);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_FooterAvg);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_FooterNone, true);
            this.m_GridPopupMenu.ItemLinks.Add(this.m_ExcelSave, true);
            //   
            // m_FooterSum
            //
            this.m_FooterSum.Caption = "합계";
            this.m_FooterSum.ButtonStyle = BarButtonStyle.Check;
            this.m_FooterSum.Tag = "SUM";
            this.m_FooterSum.Id = 10;
            this.m_FooterSum.Name = "m_FooterSum";
            // 
            // m_FooterMax
            // 
            this.m_FooterMax.Caption = "최대";
            this.m_FooterMax.ButtonStyle = BarButtonStyle.Check;
            this.m_FooterMax.Tag = "MAX";
            this.m_FooterMax.Id = 11;
            this.m_FooterMax.Name = "m_FooterMax";
            // 
            // m_FooterMin
            // 
            this.m_FooterMin.Caption = "최소";
            this.m_FooterMin.ButtonStyle = BarButtonStyle.Check;
            this.m_FooterMin.Tag = "MIN";
            this.m_FooterMin.Id = 12;
            this.m_FooterMin.Name = "m_FooterMin";
            // 
            // m_FooterCount
            // 
            this.m_FooterCount.Caption = "갯수";
            this.m_FooterCount.ButtonStyle = BarButtonStyle.Check;
            this.m_FooterCount.Tag = "COUNT";
            this.m_FooterCount.Id = 13;
            this.m_FooterCount.Name = "m_FooterCount";
            // 
            // m_FooterAvg
            //             
            this.m_FooterAvg.Caption = "평균";
            this.m_FooterAvg.ButtonStyle = BarButtonStyle.Check;
            this.m_FooterAvg.Tag = "AVERAGE";
            this.m_FooterAvg.Id = 14;
            this.m_FooterAvg.Name = "m_FooterAvg";
            // 
            // m_FooterNone
            // 
            this.m_FooterNone.Caption = "없음";
            this.m_FooterNone.Tag = "COMMON_BAR_ITEM_FOOTER_NONE";
            this.m_FooterNone.Id = 15;
            this.m_FooterNone.Name = "m_FooterNone";



            // Records which view asked for the menu. The PopupMenuShowing handler sets Activator
            // to the view right before ShowPopup, so by the time any item is clicked,
            // m_PopupObject names that view.
            m_GridPopupMenu.BeforePopup += delegate(Object sender, System.ComponentModel.CancelEventArgs e)
            {
                m_PopupObject = m_GridPopupMenu.Activator;
            };

            // Toggles a "NO" row-number column on the view. The number text itself is drawn by the
            // CustomDrawCell hook that setPrnno installs; this handler only makes sure the H1_SEQ
            // field and a column for it exist, then shows or hides it. Because the button uses the
            // check style, Down already holds the state after the click.
            m_Prnno.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                GridControl gridControl = null;
                // BandedGridView is tested first because it derives from GridView. If the order
                // were reversed, banded views would take the plain-column path and would get a
                // column that belongs to no band.
                if (m_PopupObject is BandedGridView)
                {
                    BandedGridView popupGridView = m_PopupObject as BandedGridView;
                    gridControl = popupGridView.GridControl;
                    if (gridControl == null || gridControl.DataSource == null)
                    {
                        return;
                    }
                    DataTable dataTable = null;
                    // Adds an Int32 H1_SEQ column to the underlying table when it is missing, so
                    // the grid column has a field to bind to. If the source is a DataView, its
                    // Table is changed. Any other data source type gets no data column, but the
                    // grid column is still created below.
                    if (gridControl.DataSource is DataTable)
                    {
                        dataTable = gridControl.DataSource as DataTable;
                        if (dataTable.Columns.IndexOf("H1_SEQ") < 0) { dataTable.Columns.Add("H1_SEQ", typeof(System.Int32)); }
                    }
                    else if (gridControl.DataSource is DataView)
                    {
                        dataTable = (gridControl.DataSource as DataView).Table;
                        if (dataTable.Columns.IndexOf("H1_SEQ") < 0) { dataTable.Columns.Add("H1_SEQ", typeof(System.Int32)); }
                    }

                    // A banded view shows columns through bands, so the number column gets its own
                    // band inserted at index 0. The band has a blank caption and cannot be moved,
                    // which keeps the numbers at the far left.
                    if (popupGridView.Columns["H1_SEQ"] == null)
                    {
                        GridBand gridBand = new GridBand();
                        popupGridView.Bands.Insert(0, gridBand);
                        gridBand.VisibleIndex = 0;
                        gridBand.Visible = true;
                        gridBand.Caption = " ";
                        gridBand.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                        gridBand.AppearanceHeader.Options.UseTextOptions = true;
                        gridBand.OptionsBand.AllowMove = false;
                            
                        // The column is 40 pixels wide, fixed width and read-only. Sorting and
                        // filtering are turned off because the drawn number follows the row
                        // position, not any stored value.
                        BandedGridColumn bandedGridColumn = new BandedGridColumn();
                        gridBand.Columns.Add(bandedGridColumn);
                        bandedGridColumn.Visible = true;
                        bandedGridColumn.OptionsColumn.AllowEdit = false;
                        bandedGridColumn.OptionsColumn.FixedWidth = true;
                        bandedGridColumn.Width = 40;
                        bandedGridColumn.FieldName = "H1_SEQ";
                        bandedGridColumn.Caption = "NO";
                        bandedGridColumn.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                        bandedGridColumn.AppearanceCell.Options.UseTextOptions = true;
                        bandedGridColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                        bandedGridColumn.AppearanceHeader.Options.UseTextOptions = true;
                        bandedGridColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
                        bandedGridColumn.OptionsFilter.AllowAutoFilter = false;
                        bandedGridColumn.OptionsFilter.AllowFilter = false;
                    }
                    // Visibility is switched on the owning band rather than on the column, so
                    // hiding the band hides its header too. Forcing VisibleIndex to 0 returns the
                    // band to the left edge if it has moved.
                    if (m_Prnno.Down)
                    {
                        popupGridView.Columns["H1_SEQ"].OwnerBand.VisibleIndex = 0;
                        popupGridView.Columns["H1_SEQ"].OwnerBand.Visible = true;
                    }
                    else
                    {
                        popupGridView.Columns["H1_SEQ"].OwnerBand.Visible = false;
                    }

                }
                else if (m_PopupObject is GridView)
                {
                    // Plain GridView path. It does the same data column check as the banded path,
                    // but it adds the column straight to the view and blocks moving on the column
                    // itself, since there is no band to pin.
                    GridView popupGridView = m_PopupObject as GridView;
                    gridControl = popupGridView.GridControl;
                    DataTable dataTable = null;
                    if (gridControl == null || gridControl.DataSource == null)
                    {
                        return;
                    }
                    if (gridControl.DataSource is DataTable)
                    {
                        dataTable = gridControl.DataSource as DataTable;
                        if (dataTable.Columns.IndexOf("H1_SEQ") < 0) { dataTable.Columns.Add("H1_SEQ", typeof(System.Int32)); }
                    }
                    else if (gridControl.DataSource is DataView)
                    {
                        dataTable = (gridControl.DataSource as DataView).Table;
                        if (dataTable.Columns.IndexOf("H1_SEQ") < 0) { dataTable.Columns.Add("H1_SEQ", typeof(System.Int32)); }
                    }

                    if (popupGridView.Columns["H1_SEQ"] == null)
                    {
                        GridColumn gridColumn = new GridColumn();
                        popupGridView.Columns.Add(gridColumn);
                        gridColumn.Visible = true;
                        gridColumn.OptionsColumn.AllowEdit = false;
                        gridColumn.OptionsColumn.FixedWidth = true;
                        gridColumn.Width = 40;
                        gridColumn.FieldName = "H1_SEQ";
                        gridColumn.Caption = "NO";
                        gridColumn.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                        gridColumn.AppearanceCell.Options.UseTextOptions = true;
                        gridColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                        gridColumn.AppearanceHeader.Options.UseTextOptions = true;
                        gridColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
                        gridColumn.OptionsColumn.AllowMove = false;
                        gridColumn.OptionsFilter.AllowAutoFilter = false;
                        gridColumn.OptionsFilter.AllowFilter = false;
                    }
                    
                    // The column is made visible first and then given VisibleIndex 0, placing it
                    // before every other visible column.
                    if (m_Prnno.Down)
                    {
                        popupGridView.Columns["H1_SEQ"].Visible = true;
                        popupGridView.Columns["H1_SEQ"].VisibleIndex = 0;
                    }
                    else
                    {
                        popupGridView.Columns["H1_SEQ"].Visible = false;
                    }
                }
            };

            // Toggles ascending order on the focused column. A column that is already ascending
            // goes back to unsorted; any other state, including descending, becomes ascending.
            // Down is set to the result, so the check mark matches the column's order.
            m_SortAsc.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {                
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;
                    GridColumn gridColumn = popupGridView.FocusedColumn;
                    if (gridColumn != null)
                    {
                        if (gridColumn.SortOrder == ColumnSortOrder.Ascending)
                        {
                            gridColumn.SortOrder = ColumnSortOrder.None;
                            m_SortAsc.Down = false;
                        }
                        else
                        {
                            gridColumn.SortOrder = ColumnSortOrder.Ascending;
                            m_SortAsc.Down = true;
                        }
                    }
                }
            };

            // Mirror of the ascending handler. A descending column becomes unsorted, and any other
            // state becomes descending.
            m_SortDesc.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;
                    GridColumn gridColumn = popupGridView.FocusedColumn;
                    if (gridColumn != null)
                    {
                        if (gridColumn.SortOrder == ColumnSortOrder.Descending)
                        {
                            gridColumn.SortOrder = ColumnSortOrder.None;
                            m_SortDesc.Down = false;
                        }
                        else
                        {
                            gridColumn.SortOrder = ColumnSortOrder.Descending;
                            m_SortDesc.Down = true;
                        }
                    }
                }
            };

            // Fills the focused check column with a checked value. Both the view and the column
            // must be editable and the column must use a check editor; the popup applies the same
            // test when deciding to show this item.
            m_SelectAllCheck.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;
                    GridColumn gridColumn = popupGridView.FocusedColumn;
                    if (popupGridView.OptionsBehavior.Editable && 
                        gridColumn != null &&
                        gridColumn.OptionsColumn.AllowEdit && 
                        gridColumn.ColumnEdit is RepositoryItemCheckEdit)
                    {
                        try
                        {
                            // BeginDataUpdate holds back grid refreshes during the loop. The
                            // finally block makes sure EndDataUpdate still runs if a row write
                            // throws, so the grid does not stay frozen.
                            popupGridView.BeginDataUpdate();
                            // When fewer than two rows are selected, every row from handle 0 to
                            // RowCount - 1 is filled; otherwise only the selected rows are. For
                            // example, with one selected row in a ten-row grid all ten rows
                            // change, but with three selected rows only those three do.
                            if (popupGridView.SelectedRowsCount < 2)
                            {
                                for (int i = 0; i < popupGridView.RowCount; i++)
                                {
                                    // The value written follows the type of the DataTable column:
                                    // an int column gets 1, and any other type gets "Y", which
                                    // matches the stored value of m_Repository_CheckYN.
                                    if (popupGridView.GetDataRow(i).Table.Columns[gridColumn.FieldName].DataType == typeof(int))
                                    {
                                        popupGridView.GetDataRow(i)[gridColumn.FieldName] = 1;
                                    }
                                    else
                                    {
                                        popupGridView.GetDataRow(i)[gridColumn.FieldName] = "Y";
                                    }
                                }
                            }
                            else
                            {
                                // GetSelectedRows returns row handles, and they are passed
                                // straight to GetDataRow to reach each selected row's data.
                                int[] selects = popupGridView.GetSelectedRows();
                                for (int i = 0; i < selects.Length; i++)
                                {
                                    if (popupGridView.GetDataRow(selects[i]).Table.Columns[gridColumn.FieldName].DataType == typeof(int))
                                    {
                                        popupGridView.GetDataRow(selects[i])[gridColumn.FieldName] = 1;
                                    }
                                    else
                                    {
                                        popupGridView.GetDataRow(selects[i])[gridColumn.FieldName] = "Y";
                                    }
                                }
                            }
                        }
                        finally
                        {
                            popupGridView.EndDataUpdate();
                        }
                    }
                }
            };


            // Inverse of Select All, with the same guards and the same two scopes. It writes 0 to
            // int columns and "N" to other columns.
            m_SelectNoneCheck.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;
                    GridColumn gridColumn = popupGridView.FocusedColumn;
                    if (popupGridView.OptionsBehavior.Editable && 
                        gridColumn != null && 
                        gridColumn.OptionsColumn.AllowEdit && 
                        gridColumn.ColumnEdit is RepositoryItemCheckEdit)
                    {
                        try
                        {
                            popupGridView.BeginDataUpdate();
                            if (popupGridView.SelectedRowsCount < 2)
                            {
                                for (int i = 0; i < popupGridView.RowCount; i++)
                                {
                                    if (popupGridView.GetDataRow(i).Table.Columns[gridColumn.FieldName].DataType == typeof(int))
                                    {
                                        popupGridView.GetDataRow(i)[gridColumn.FieldName] = 0;
                                    }
                                    else
                                    {
                                        popupGridView.GetDataRow(i)[gridColumn.FieldName] = "N";
                                    }
                                }
                            }
                            else
                            {
                                int[] selects = popupGridView.GetSelectedRows();
                                for (int i = 0; i < selects.Length; i++)
                                {
                                    if (popupGridView.GetDataRow(selects[i]).Table.Columns[gridColumn.FieldName].DataType == typeof(int))
                                    {
                                        popupGridView.GetDataRow(selects[i])[gridColumn.FieldName] = 0;
                                    }
                                    else
                                    {
                                        popupGridView.GetDataRow(selects[i])[gridColumn.FieldName] = "N";
                                    }
                                }
                            }
                        }
                        finally
                        {
                            popupGridView.EndDataUpdate();
                        }
                    }
                }
            };

            // Copies the focused cell's value as text. Both a focused column and a focused data
            // row are needed, so a group row or an empty grid copies nothing.
            m_ColumnCopy.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;
                    GridColumn gridColumn = popupGridView.FocusedColumn;
                    DataRow dataRow = popupGridView.GetFocusedDataRow();

                    if (gridColumn != null && dataRow != null)
                    {
                        // The value is turned into a string with an empty fallback, and the
                        // clipboard is written only when UtilClass.isNull returns false. When
                        // nothing is written, the clipboard keeps what it held before.
                        string value = UtilClass.toStr(dataRow[gridColumn.FieldName],"");
                        if (!UtilClass.isNull(value))
                        {                        
                            Clipboard.SetText(value);
                        }
                    }
                }
            };

            // Copy followed by clear. It has the same editable checks as the Cut item's Enabled
            // state in the popup.
            m_ColumnCut.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;
                    GridColumn gridColumn = popupGridView.FocusedColumn;
                    DataRow dataRow = popupGridView.GetFocusedDataRow();
                    if (popupGridView.OptionsBehavior.Editable && gridColumn != null && dataRow != null && gridColumn.OptionsColumn.AllowEdit)
                    {
                        string value = UtilClass.toStr(dataRow[gridColumn.FieldName],"");
                        if (!UtilClass.isNull(value))
                        {                            
                            Clipboard.SetText(value);
                        }
                        // The cell is set to DBNull even when nothing was copied, so cutting an
                        // empty cell still leaves it null.
                        dataRow[gridColumn.FieldName] = DBNull.Value; 
                    }
                }
            };


            // Writes the clipboard text into cells. Nothing happens when the view is not editable
            // or when UtilClass.isNull reports the clipboard text as empty.
            m_DataPaste.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;
                    
                    if (popupGridView.OptionsBehavior.Editable)
                    {
                        String value = Clipboard.GetText();
                        if (UtilClass.isNull(value))
                        {
                            return;
                        }
                        
                        // If cells are selected, the text is written to each of them; otherwise it
                        // goes to the single focused cell. The same string is written to every
                        // target, with no splitting of tabs or lines.
                        GridCell[] selectedCells = popupGridView.GetSelectedCells();
                        DataRow dataRow;
                        if (selectedCells == null || selectedCells.Length < 1)
                        {
                            GridColumn gridColumn = popupGridView.FocusedColumn;
                            if (gridColumn != null)
                            {
                                dataRow = popupGridView.GetFocusedDataRow();
                                if (dataRow != null) 
                                { dataRow[gridColumn.FieldName] = value; }
                            }
                        }
                        else
                        {
                            // In the multi-cell case each cell's column is checked for AllowEdit,
                            // so read-only columns are skipped. Rows without a DataRow, such as
                            // group rows, are skipped as well.
                            for (int i = 0; i < selectedCells.Length; i++)
                            {
                                if (selectedCells[i].Column.OptionsColumn.AllowEdit)
                                {
                                    dataRow = popupGridView.GetDataRow(selectedCells[i].RowHandle);
                                    if (dataRow != null)
                                    {
                                        dataRow[selectedCells[i].Column.FieldName] = value;
                                    }
                                }
                            }
                        }
                    }
                }
            };

            // Opens a horizontal split view. It only works when the grid sits in a
            // SplitGroupPanel, whose parent is taken as the GridSplitContainer; the popup hides
            // the Split item in every other case.
            m_SplitHorz.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridControl grid = (m_PopupObject as GridView).GridControl;                    
                    // The container is reached through two Parent steps, grid to panel and panel
                    // to container, so it depends on that exact nesting.
                    if (grid.Parent is SplitGroupPanel)
                    {
                        GridSplitContainer split = grid.Parent.Parent as GridSplitContainer;
                        split.Horizontal = true;
                        split.ShowSplitView();                        
                    }
                }
            };

            // Same as the horizontal handler, but it sets Horizontal to false before showing the
            // split view.
            m_SplitVert.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridControl grid = (m_PopupObject as GridView).GridControl;                    
                    if (grid.Parent is SplitGroupPanel)
                    {
                        GridSplitContainer split = grid.Parent.Parent as GridSplitContainer;
                        split.Horizontal = false;
                        split.ShowSplitView();
                    }
                }
            };

            // Toggles grouping by the focused column. A new group is fully expanded at once so the
            // user still sees every row; removing the column from the grouping leaves the other
            // groups as they are.
            m_GroupColumn.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;
                    GridColumn gridColumn = popupGridView.FocusedColumn;                    
                    if (gridColumn != null)
                    {
                        if (popupGridView.GroupedColumns.IndexOf(gridColumn) < 0)
                        {
                            gridColumn.Group();
                            popupGridView.ExpandAllGroups();
                        }
                        else
                        {
                            gridColumn.UnGroup();
                        }
                    }
                }
            };

            // Removes every grouping level.
            m_UnGroupColumn.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;
                    // Count is read again on each pass because UnGroup shrinks GroupedColumns.
                    // Starting from the last entry means the earlier indexes never shift during
                    // the loop.
                    while (popupGridView.GroupedColumns.Count > 0)
                    {
                        popupGridView.GroupedColumns[popupGridView.GroupedColumns.Count - 1].UnGroup();
                    }
                }
            };

            // Toggles the group panel. The popup swaps this item's caption between show and hide
            // keys when locale mode is on.
            m_ShowGroupPanel.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {                
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;

                    popupGridView.OptionsView.ShowGroupPanel = !popupGridView.OptionsView.ShowGroupPanel;
                }
            };

            // Opens the edit form for the focused row without changing how the view edits
            // afterwards.
            m_ShowEditForm.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;
                    // The edit-form mode is set only for the ShowEditForm call. Setting it back to
                    // Default means double-click, Enter and F2 still follow the ShowOn options,
                    // which are all turned off in GridControlSetupDetail.
                    popupGridView.OptionsBehavior.EditingMode = GridEditingMode.EditFormInplaceHideCurrentRow;
                    popupGridView.ShowEditForm();
                    popupGridView.OptionsBehavior.EditingMode = GridEditingMode.Default;                                        
                }
            };

            // Toggles the auto-filter row. Down is read back from ShowAutoFilterRow each time the
            // popup opens.
            m_ShowFilterRow.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;
                    popupGridView.OptionsView.ShowAutoFilterRow = !popupGridView.OptionsView.ShowAutoFilterRow;
                }
            };

            // Toggles between opening cell editors on a single click and the default mode.
            m_DoubleClickEdit.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;

                    GridOptionsBehavior opt = popupGridView.OptionsBehavior;
                    // The ternary sets Click when the mode is anything other than Click. When it
                    // is already Click, the inner assignment sets Default and returns Default,
                    // which the outer assignment writes again, so both paths end with a single
                    // value.
                    opt.EditorShowMode = popupGridView.OptionsBehavior.EditorShowMode != EditorShowMode.Click ? EditorShowMode.Click : 
                        popupGridView.OptionsBehavior.EditorShowMode = EditorShowMode.Default;
                }
            };

            // Row and cell modes both turn on multi-select and the focused-cell look; only
            // MultiSelectMode differs. The RowCellStyle hook paints selected cells with the skin's
            // highlight colour, which is what makes the cell mode visible.
            m_MultiSelectRow.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;
                    popupGridView.OptionsSelection.MultiSelect = true;
                    popupGridView.OptionsSelection.EnableAppearanceFocusedCell = true;
                    popupGridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
                }
            };

            m_MultiSelectCell.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;
                    popupGridView.OptionsSelection.MultiSelect = true;
                    popupGridView.OptionsSelection.EnableAppearanceFocusedCell = true;
                    popupGridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CellSelect;

                }
            };

            // Turns multi-select off but leaves MultiSelectMode unchanged, so choosing Row or Cell
            // later sets the mode again.
            m_MultiSelectNone.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;
                    popupGridView.OptionsSelection.MultiSelect = false;
                }
            };

            // Enter moves to the next column. The Tag is cleared so that viewKeyPress stops moving
            // the focus down a row.
            m_EnterMoveRightColumn.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;
                    popupGridView.OptionsNavigation.EnterMoveNextColumn = true;
                    popupGridView.Tag = "";
                }
            };

            // The view's Tag is the flag that viewKeyPress reads. "DOWN" makes Enter move the
            // focused row down by one, and EnterMoveNextColumn is turned off so Enter does not
            // also move across.
            m_EnterMoveDownColumn.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;
                    popupGridView.OptionsNavigation.EnterMoveNextColumn = false;
                    popupGridView.Tag = "DOWN";
                }
            };

            // Sizes the columns to fit their content.
            m_ColumnBestFit.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;
                    // When the view forbids resizing, the flag is turned on only for the
                    // BestFitColumns call and then restored, so the user still cannot drag column
                    // widths afterwards.
                    if (!popupGridView.OptionsCustomization.AllowColumnResizing)
                    {
                        popupGridView.OptionsCustomization.AllowColumnResizing = true;
                        popupGridView.BestFitColumns();
                        popupGridView.OptionsCustomization.AllowColumnResizing = false;
                    }
                    else
                    {
                        popupGridView.BestFitColumns();
                    }
                }
            };

            // Toggles whether the find panel is always shown. Its caption follows the same show
            // and hide locale keys as the group panel.
            m_ShowFindPanel.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;
                    popupGridView.OptionsFind.AlwaysVisible = !popupGridView.OptionsFind.AlwaysVisible;
                }
            };

            // Opens the column customization window and centres it.
            m_GridSetting.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;                    
                    popupGridView.ShowCustomization();
                    // The height is set before Top is computed, because Top uses the new height.
                    popupGridView.CustomizationForm.Height = 450;
                    // Centres the window using the left and top of ConstClass._MAIN plus half the
                    // spare width and height of this form. For example, with Left 100, Width 800
                    // and a window 200 wide, Left = 100 + (800 - 200) / 2 = 400; with Height 650,
                    // Top = _MAIN.Top + (650 - 450) / 2 = _MAIN.Top + 100.
                    popupGridView.CustomizationForm.Left = ConstClass._MAIN.Left + (this.Width - popupGridView.CustomizationForm.Width) / 2;
                    popupGridView.CustomizationForm.Top = ConstClass._MAIN.Top + (this.Height - popupGridView.CustomizationForm.Height) / 2;
                    
                }
            };

            // Saves the view's full layout as text through ConstClass._MAIN.saveLayout. The item
            // is shown only when ConstClass._ADMIN_YN is true.
            m_GridSettingSave.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    // The key has three parts: className, which holds the type's namespace rather
                    // than its name, this form's Name, and the view's Name. Two views that share a
                    // Name on the same form would therefore share one saved layout.
                    Type type = this.GetType();
                    String className = type.Namespace;
                    String classFormName = this.Name;
                    GridView gridView = m_PopupObject as GridView;

                    // The layout is written into a memory stream and then read back, so the stream
                    // has to be rewound to position 0 before Read.
                    MemoryStream ms = new MemoryStream();
                    gridView.SaveLayoutToStream(ms, OptionsLayoutBase.FullLayout);
                    ms.Seek(0, SeekOrigin.Begin);
                    byte[] buffer = new byte[ms.Length];
                    ms.Read(buffer, 0, buffer.Length);
                    // The bytes are decoded as UTF-8 to get the layout XML string that is passed
                    // on for saving.
                    string xml = Encoding.UTF8.GetString(buffer);


                    ConstClass._MAIN.saveLayout(className, classFormName, gridView.Name, xml);
                }
            };

            // Resets the view's layout after a Yes/No confirmation. The prompt and caption come
            // from LangClass in locale mode, or from the built-in Korean text otherwise.
            m_GridSettingInit.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    string initMsg = ConstClass._LOCALE_MODE ? LangClass.GetString("COMMON","COMMON", "Q_INITIAL_DEPLOY", "") : "최초 배포된 형태로 초기화 하시겠습니까?";
                    string initCaption = ConstClass._LOCALE_MODE ? LangClass.GetString("COMMON", "COMMON", "INITIALIZATION", "") : "초기화";
                    if (MessageBox.Show(initMsg, initCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                    {
                        Type type = this.GetType();
                        String className = type.Namespace;
                        String classFormName = this.Name;
                        GridView gridView = m_PopupObject as GridView;
                        // Uses the same three-part key as the save handler, so it addresses the
                        // layout that the save handler stored.
                        ConstClass._MAIN.initLayout(className, classFormName, gridView.Name);
                    }
                }
            };

            // Sets a Sum footer summary on the focused column. It reuses the column's display
            // format string so the total looks like the cells. Down is set to true so the item
            // shows checked; the popup recomputes all footer Down states from SummaryType each
            // time it opens.
            m_FooterSum.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;
                    GridColumn gridColumn = popupGridView.FocusedColumn;
                    if (gridColumn != null)
                    {
                        // The summary's field name is set to the column's own field each time, so
                        // the summary always aggregates the column it is shown under.
                        gridColumn.SummaryItem.FieldName = gridColumn.FieldName;
                        gridColumn.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                        gridColumn.SummaryItem.DisplayFormat = gridColumn.DisplayFormat.FormatString;
                        m_FooterSum.Down = true;
                    }
                }
            };

            // Same pattern as Sum, with a Max summary.
            m_FooterMax.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;
                    GridColumn gridColumn = popupGridView.FocusedColumn;
                    if (gridColumn != null)
                    {
                        gridColumn.SummaryItem.FieldName = gridColumn.FieldName;
                        gridColumn.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Max;
                        gridColumn.SummaryItem.DisplayFormat = gridColumn.DisplayFormat.FormatString;
                        m_FooterMax.Down = true;
                    }
                }
            };

            // Same pattern as Sum, with a Min summary.
            m_FooterMin.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;
                    GridColumn gridColumn = popupGridView.FocusedColumn;
                    if (gridColumn != null)
                    {
                        gridColumn.SummaryItem.FieldName = gridColumn.FieldName;
                        gridColumn.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Min;
                        gridColumn.SummaryItem.DisplayFormat = gridColumn.DisplayFormat.FormatString;
                        m_FooterMin.Down = true;
                    }
                }
            };

            // Same pattern as Sum, with a Count summary. It also reuses the column's format
            // string, which was written for cell values.
            m_FooterCount.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;
                    GridColumn gridColumn = popupGridView.FocusedColumn;
                    if (gridColumn != null)
                    {
                        gridColumn.SummaryItem.FieldName = gridColumn.FieldName;
                        gridColumn.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Count;
                        gridColumn.SummaryItem.DisplayFormat = gridColumn.DisplayFormat.FormatString;
                        m_FooterCount.Down = true;
                    }
                }
            };

            // Same pattern as Sum, with an Average summary.
            m_FooterAvg.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;
                    GridColumn gridColumn = popupGridView.FocusedColumn;
                    if (gridColumn != null)
                    {
                        gridColumn.SummaryItem.FieldName = gridColumn.FieldName;
                        gridColumn.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Average;
                        gridColumn.SummaryItem.DisplayFormat = gridColumn.DisplayFormat.FormatString;
                        m_FooterAvg.Down = true;
                    }
                }
            };

            // Removes the focused column's footer summary and clears its format.
            m_FooterNone.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;
                    GridColumn gridColumn = popupGridView.FocusedColumn;
                    if (gridColumn != null)
                    {
                        gridColumn.SummaryItem.FieldName = gridColumn.FieldName;
                        gridColumn.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.None;
                        gridColumn.SummaryItem.DisplayFormat = "";
                        m_FooterSum.Down = true;
                    }

                    // Every footer check is cleared at the end, whether or not a column was
                    // focused, so this line decides the final Down states.
                    m_FooterSum.Down = m_FooterMax.Down = m_FooterMin.Down = m_FooterCount.Down = m_FooterAvg.Down = false;
                }
            };

      
            // Exports the grid that owns the clicked view, not only the view itself, by passing
            // its GridControl to UtilClass.ExportExcelGrid.
            m_ExcelSave.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                if (m_PopupObject is GridView)
                {
                    GridView popupGridView = m_PopupObject as GridView;
                    ExportExcelGrid(popupGridView.GridControl);
                }
            };

        }
        #endregion

        #region 컨트롤 초기화
        /// <summary>
        /// Entry point that derived forms call once their controls exist. It walks each top-level
        /// control; the two menu arguments are passed down the recursion unchanged.
        /// </summary>
        public void GridControlInitial(String menu_file, String menu_class)
        {
            for (int i = 0; i < this.Controls.Count; i++)
            {
                GridControlSetupDetail(menu_file, menu_class, this.Controls[i]);
            }
        }
        #endregion

        #region 컨트롤 초기화 내부
        /// <summary>
        /// Recursively finds every GridControl and hooks each of its GridViews. The child controls
        /// of a GridControl are not searched. Anonymous handlers cannot be removed, so each call
        /// adds another copy of them; only viewKeyPress is removed before it is added again, so
        /// call this once per form.
        /// </summary>
        private void GridControlSetupDetail(String menu_file, String menu_class, Control control)
        {
            if (control is GridControl)
            {
                GridControl grid = control as GridControl;
                // With the grid menu enabled, the grid's editors use the shared bar manager for
                // their menus.
                if(this.H1GridMenuEnabled) { grid.MenuManager = this.m_BarManager; }
                // Only views that are GridView, including banded views, are hooked. Other view
                // types are skipped.
                for (int i = 0; i < grid.Views.Count; i++)
                {
                    if (grid.Views[i] is GridView)
                    {
                        GridView view = grid.Views[i] as GridView;
                        // 마우스 휠 동작
                        view.MouseWheel += delegate(object sender, MouseEventArgs e)
                        {
                            // Each wheel notch scrolls exactly one row, whatever the Delta size. A
                            // positive Delta moves up; zero or negative moves down.
                            if (e.Delta > 0)
                            {
                                view.TopRowIndex -= 1;
                            }
                            else
                            {
                                view.TopRowIndex += 1;
                            }
                        };
                        // 셀 에디터 상하 화살표
                        view.ShownEditor += delegate(object sh1, EventArgs se1)
                        {
                            // The Spin handler is removed and then added again for each editor
                            // shown. Editors can be reused, and without the removal every showing
                            // would stack one more cellEditorSpin call.
                            if (view.ActiveEditor == null) { return; }
                            if (view.ActiveEditor is TextEdit)
                            {
                                TextEdit e1 = view.ActiveEditor as TextEdit;
                                e1.Spin -= new DevExpress.XtraEditors.Controls.SpinEventHandler(cellEditorSpin);
                                e1.Spin += new DevExpress.XtraEditors.Controls.SpinEventHandler(cellEditorSpin);
                            }
                            else if (view.ActiveEditor is ComboBoxEdit)
                            {
                                ComboBoxEdit e1 = view.ActiveEditor as ComboBoxEdit;
                                e1.Spin -= new DevExpress.XtraEditors.Controls.SpinEventHandler(cellEditorSpin);
                                e1.Spin += new DevExpress.XtraEditors.Controls.SpinEventHandler(cellEditorSpin);
                            }
                            else if (view.ActiveEditor is LookUpEdit)
                            {
                                LookUpEdit e1 = view.ActiveEditor as LookUpEdit;
                                e1.Spin -= new DevExpress.XtraEditors.Controls.SpinEventHandler(cellEditorSpin);
                                e1.Spin += new DevExpress.XtraEditors.Controls.SpinEventHandler(cellEditorSpin);
                            }
                            else if (view.ActiveEditor is DateEdit)
                            {
                                DateEdit e1 = view.ActiveEditor as DateEdit;
                                e1.Spin -= new DevExpress.XtraEditors.Controls.SpinEventHandler(cellEditorSpin);
                                e1.Spin += new DevExpress.XtraEditors.Controls.SpinEventHandler(cellEditorSpin);
                            }
                            else if (view.ActiveEditor is TimeEdit)
                            {
                                TimeEdit e1 = view.ActiveEditor as TimeEdit;
                                e1.Spin -= new DevExpress.XtraEditors.Controls.SpinEventHandler(cellEditorSpin);
                                e1.Spin += new DevExpress.XtraEditors.Controls.SpinEventHandler(cellEditorSpin);
                            }
                        };
                        // 다중 선택
                        view.OptionsSelection.MultiSelect = true;
                        // Each view starts in row multi-select, so the selection-based Select All,
                        // Select None and Paste paths work without any setup.
                        view.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;

                        // 다중 선택된 항목 셀단위 선택시 형광펜 처럼 표시
                        view.RowCellStyle += delegate(Object sender, RowCellStyleEventArgs e)
                        {
                            // The colour comes from the active skin, so it follows theme changes.
                            // Cells that are not selected keep the back colour they already had.
                            Color highlightColor = CommonSkins.GetSkin(grid.LookAndFeel.ActiveLookAndFeel).Colors.GetColor(CommonColors.Highlight);
                            e.Appearance.BackColor = view.IsCellSelected(e.RowHandle, e.Column) ? highlightColor : e.Appearance.BackColor;
                        };

                        // 그리드 엔터 키 동작
                        view.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(viewKeyPress);
                        // viewKeyPress is removed before it is added so that calling setup again
                        // never doubles the Enter handling.
                        view.KeyPress += new System.Windows.Forms.KeyPressEventHandler(viewKeyPress);

                    
                        // 편집폼 쓸건지 말건지
                        view.OptionsEditForm.ShowOnDoubleClick = view.OptionsEditForm.ShowOnEnterKey = view.OptionsEditForm.ShowOnF2Key = DefaultBoolean.False;

                        // 엔터 키 이동 설정
                        view.OptionsNavigation.EnterMoveNextColumn = true;

                        // The popup handler is attached only when the grid menu is enabled at
                        // setup time; otherwise the control's default menu is left alone.
                        if (this.H1GridMenuEnabled)
                        {
                            // 그리드 팝업 메뉴
                            view.PopupMenuShowing +=delegate(Object sender, PopupMenuShowingEventArgs e)
                            {
                                // Allow is set to false first, which suppresses the grid's
                                // built-in menu for every hit. The shared menu below is shown only
                                // for the four areas that are tested.
                                e.Allow = false;

                                // Right-clicks on a row indicator, a column header, a data cell or
                                // the fixed footer open the menu. Any other area gets no menu at
                                // all.
                                if ((e.HitInfo.HitTest == GridHitTest.RowIndicator) ||
                                    (e.HitInfo.HitTest == GridHitTest.Column) ||
                                    (e.HitInfo.HitTest == GridHitTest.RowCell) ||
                                    (e.HitInfo.HitTest == GridHitTest.FixedFooter)
                                    )
                                {
                                    // 행번호 보기
                                    m_Prnno.Visibility = m_SortAsc.Visibility = m_SortDesc.Visibility = m_ColumnCopy.Visibility = m_ColumnCut.Visibility = m_DataPaste.Visibility =
                                        m_GroupColumn.Visibility = (e.HitInfo.HitTest == GridHitTest.Column || e.HitInfo.HitTest == GridHitTest.RowCell ) ? BarItemVisibility.Always : BarItemVisibility.Never;
                                    // Layout items such as split, ungroup, filter row, group
                                    // panel, selection, Enter direction, best fit, find and Excel
                                    // export appear for indicator, header and cell hits. Split,
                                    // ungroup and best fit are adjusted again further down.
                                    m_Split.Visibility = m_UnGroupColumn.Visibility = m_ShowFilterRow.Visibility = m_ShowGroupPanel.Visibility =
										   m_MultiSelect.Visibility = m_EnterMove.Visibility = m_ColumnBestFit.Visibility = m_ShowFindPanel.Visibility = m_ExcelSave.Visibility =
                                        (e.HitInfo.HitTest == GridHitTest.RowIndicator || e.HitInfo.HitTest == GridHitTest.Column || e.HitInfo.HitTest == GridHitTest.RowCell) ? BarItemVisibility.Always : BarItemVisibility.Never;
                                    // The edit-form and double-click-edit items only make sense
                                    // for an editable view, so they also depend on
                                    // OptionsBehavior.Editable.
                                    m_ShowEditForm.Visibility = m_DoubleClickEdit.Visibility = (view.OptionsBehavior.Editable && (e.HitInfo.HitTest == GridHitTest.RowIndicator || e.HitInfo.HitTest == GridHitTest.Column || e.HitInfo.HitTest == GridHitTest.RowCell)) ? BarItemVisibility.Always : BarItemVisibility.Never;
                                    // The layout customization, save and reset items need
                                    // ConstClass._ADMIN_YN as well as a hit on the indicator,
                                    // header or cell.
                                    m_GridSetting.Visibility = m_GridSettingSave.Visibility = m_GridSettingInit.Visibility =
                                        (ConstClass._ADMIN_YN && (e.HitInfo.HitTest == GridHitTest.RowIndicator || e.HitInfo.HitTest == GridHitTest.Column || e.HitInfo.HitTest == GridHitTest.RowCell)) ? BarItemVisibility.Always : BarItemVisibility.Never;
                                    // The footer items are the only ones shown on a footer hit,
                                    // and they stay hidden everywhere else.
                                    m_FooterSum.Visibility = m_FooterMax.Visibility = m_FooterMin.Visibility = m_FooterCount.Visibility = m_FooterAvg.Visibility = m_FooterNone.Visibility =
                                        e.HitInfo.HitTest == GridHitTest.FixedFooter ? BarItemVisibility.Always : BarItemVisibility.Never;

                                    // Right-clicking a header focuses that column, because every
                                    // column-level handler acts on FocusedColumn rather than on
                                    // the hit column.
                                    if (e.HitInfo.HitTest == GridHitTest.Column)
                                    {
                                        view.FocusedColumn = e.HitInfo.Column;
                                    }

									// Select All and Select None follow the same test as their
									// click handlers: an editable view, an editable column with a
									// check editor, and a header or cell hit. The null check on
									// the column comes first so the rest is not evaluated for
									// indicator hits.
									m_SelectAllCheck.Visibility = m_SelectNoneCheck.Visibility = e.HitInfo.Column != null && view.OptionsBehavior.Editable && e.HitInfo.Column.OptionsColumn.AllowEdit
										&& e.HitInfo.Column.ColumnEdit is RepositoryItemCheckEdit
										&& (e.HitInfo.HitTest == GridHitTest.Column || e.HitInfo.HitTest == GridHitTest.RowCell) ? BarItemVisibility.Always : BarItemVisibility.Never;
                                    // Check states are recomputed from the view's current settings
                                    // here, since one menu is shared by all views and would
                                    // otherwise show another grid's state.
                                    if (e.HitInfo.HitTest == GridHitTest.RowIndicator || e.HitInfo.HitTest == GridHitTest.Column || e.HitInfo.HitTest == GridHitTest.RowCell)
                                    {
                                        // 행번호 보기
                                        if (view is BandedGridView)
                                        {
                                            // A banded view counts as numbered when its H1_SEQ
                                            // band is visible, while a plain view checks the
                                            // column itself. This matches how the row-number
                                            // handler shows and hides it.
                                            m_Prnno.Down = (view as BandedGridView).Columns["H1_SEQ"] != null && (view as BandedGridView).Columns["H1_SEQ"].OwnerBand.Visible;
                                        }
                                        else
                                        {
                                            m_Prnno.Down = view.Columns["H1_SEQ"] != null && view.Columns["H1_SEQ"].Visible;
                                        }

                                        // The hit-test check comes first and short-circuits, so a
                                        // row indicator hit, which has no column, never reads
                                        // SortOrder.
                                        m_SortAsc.Down = (e.HitInfo.HitTest == GridHitTest.Column || e.HitInfo.HitTest == GridHitTest.RowCell) && e.HitInfo.Column.SortOrder == ColumnSortOrder.Ascending;
                                        m_SortDesc.Down = (e.HitInfo.HitTest == GridHitTest.Column || e.HitInfo.HitTest == GridHitTest.RowCell) && e.HitInfo.Column.SortOrder == ColumnSortOrder.Descending;
                                        // The Split item is offered only when the grid is in a
                                        // split container whose split view is not showing yet.
                                        if (grid.Parent is SplitGroupPanel)
                                        {
                                            GridSplitContainer split = grid.Parent.Parent as GridSplitContainer;
                                            m_Split.Visibility = split.IsSplitViewVisible ? BarItemVisibility.Never : BarItemVisibility.Always;
                                        }
                                        else
                                        {
                                            m_Split.Visibility = BarItemVisibility.Never;
                                        }
                                        // Cut and Paste stay visible but are disabled when they
                                        // cannot write. Paste also needs UtilClass.isNull to
                                        // report the clipboard text as non-empty.
                                        m_ColumnCut.Enabled = (e.HitInfo.HitTest == GridHitTest.Column || e.HitInfo.HitTest == GridHitTest.RowCell) &&
                                            view.OptionsBehavior.Editable && e.HitInfo.Column.OptionsColumn.AllowEdit;
                                        m_DataPaste.Enabled = (e.HitInfo.HitTest == GridHitTest.Column || e.HitInfo.HitTest == GridHitTest.RowCell) &&
                                            (view.OptionsBehavior.Editable && e.HitInfo.Column.OptionsColumn.AllowEdit) &&
                                            (!UtilClass.isNull(Clipboard.GetText()));

                                        // 언어 공통
                                        if (ConstClass._LOCALE_MODE)
                                        {
                                            // 다국어
                                            m_ShowGroupPanel.Caption = LangClass.GetString(this, view.OptionsView.ShowGroupPanel ? "COMMON_BAR_ITEM_GROUP_PANEL_HIDE" : "COMMON_BAR_ITEM_GROUP_PANEL", "");
                                            // The same "_HIDE" key choice is made for the find
                                            // panel. Outside locale mode both captions keep the
                                            // text set in the constructor.
                                            m_ShowFindPanel.Caption = LangClass.GetString(this, view.OptionsFind.AlwaysVisible ? "COMMON_BAR_ITEM_FIND_PANEL_HIDE" : "COMMON_BAR_ITEM_FIND_PANEL", "");
                                        }
                                        m_ShowEditForm.Down = view.IsEditFormVisible;
                                        // Ungroup is offered only when at least one column is
                                        // grouped.
                                        m_UnGroupColumn.Visibility = view.GroupedColumns.Count > 0 ? BarItemVisibility.Always : BarItemVisibility.Never;
                                        m_ShowFilterRow.Down = view.OptionsView.ShowAutoFilterRow;
                                        m_DoubleClickEdit.Down = view.OptionsBehavior.EditorShowMode == EditorShowMode.Click;

                                        m_MultiSelectRow.Down = view.OptionsSelection.MultiSelect && view.OptionsSelection.MultiSelectMode == GridMultiSelectMode.RowSelect;
                                        m_MultiSelectCell.Down = view.OptionsSelection.MultiSelect && view.OptionsSelection.MultiSelectMode == GridMultiSelectMode.CellSelect;
                                        m_MultiSelectNone.Down = !view.OptionsSelection.MultiSelect;

                                        // Both Enter-direction checks come from one flag, so they
                                        // can never both be checked.
                                        m_EnterMoveRightColumn.Down = view.OptionsNavigation.EnterMoveNextColumn;
                                        m_EnterMoveDownColumn.Down = !view.OptionsNavigation.EnterMoveNextColumn;

                                        // Best fit is hidden for a fixed-width header or cell,
                                        // such as the 40-pixel number column. An indicator hit
                                        // always shows it.
                                        m_ColumnBestFit.Visibility = 
                                            (e.HitInfo.HitTest == GridHitTest.Column || e.HitInfo.HitTest == GridHitTest.RowCell) &&
                                            e.HitInfo.Column.OptionsColumn.FixedWidth
                                            ? BarItemVisibility.Never : BarItemVisibility.Always;
                                    }
                                    else if (e.HitInfo.HitTest == GridHitTest.FixedFooter)
                                    {
                                        // On a footer hit, each summary item is checked when its
                                        // type matches the column's current SummaryType, so at
                                        // most one shows as checked.
                                        m_FooterSum.Down     = e.HitInfo.Column.SummaryItem.SummaryType == DevExpress.Data.SummaryItemType.Sum;
                                        m_FooterMax.Down     = e.HitInfo.Column.SummaryItem.SummaryType == DevExpress.Data.SummaryItemType.Max;
                                        m_FooterMin.Down     = e.HitInfo.Column.SummaryItem.SummaryType == DevExpress.Data.SummaryItemType.Min;
                                        m_FooterCount.Down   = e.HitInfo.Column.SummaryItem.SummaryType == DevExpress.Data.SummaryItemType.Count;
                                        m_FooterAvg.Down     = e.HitInfo.Column.SummaryItem.SummaryType == DevExpress.Data.SummaryItemType.Average;
                                    }

                                    // Activator has to be set before ShowPopup, because
                                    // BeforePopup copies it into m_PopupObject for the click
                                    // handlers.
                                    m_GridPopupMenu.Activator = view;
                                    m_GridPopupMenu.ShowPopup(grid.PointToScreen(e.Point));
                                }
                            };
                        }

                    }
                }

            }
            else
            {
                // A control that is not a grid is searched through its children, so grids inside
                // panels and tabs are reached at any depth.
                for (int i = 0; i < control.Controls.Count; i++)
                {
                    GridControlSetupDetail(menu_file, menu_class, control.Controls[i]);
                }
            }
        }

        /// <summary>
        /// Handles spin requests from the up and down arrows in an in-place cell editor by closing
        /// the active editor of the focused view. It only acts when the editor's parent is a
        /// GridControl.
        /// </summary>
        private void cellEditorSpin(object sender, DevExpress.XtraEditors.Controls.SpinEventArgs e)
        {
            // The sender is cast with as and then used directly, which assumes only editor
            // controls raise this event; every subscription in ShownEditor meets that.
            Control parent = (sender as Control).Parent;
            if (parent is GridControl)
            {
                (parent as GridControl).FocusedView.CloseEditor();
            }
        }
        #endregion
        #region 초기값 설정
        /// <summary>
        /// Empty hook that derived forms override to apply their own translated texts.
        /// </summary>
        public virtual void ChangeLocale()
        {
        }

        /// <summary>
        /// Sets the window title from LangClass when ConstClass._LOCALE_MODE is on. The runtime
        /// type name serves as both the lookup key and the fallback text.
        /// </summary>
        public virtual void ChangeTitle()
        {
            if (ConstClass._LOCALE_MODE)
            {
                this.Text = LangClass.GetString(this, this.GetType().Name, this.GetType().Name);
            }
        }
        #endregion

        #region 행번호 처리
        /// <summary>
        /// 그리드 행번호 처리
        /// </summary>
        /// <param name="grid">그리드</param>
        private void setDiaplayPrnno(GridControl grid)
        {
            // Adds the CustomDrawCell hook to every GridView of one grid. Calling it twice for the
            // same grid adds a second hook.
            for (int i = 0; i < grid.Views.Count; i++)
            {                
                if (grid.Views[i] is GridView)
                {
                    GridView view = grid.Views[i] as GridView;
                    // Numbers are drawn, not stored: the H1_SEQ data column stays empty, and the
                    // text comes from the row handle. They therefore follow the current sort and
                    // filter.
                    view.CustomDrawCell += delegate(object sender, RowCellCustomDrawEventArgs e)
                    {
                        if (UtilClass.isEqual(e.Column.FieldName, "H1_SEQ"))
                        {
                            // Row handles start at 0, so handle 0 is drawn as "1" and handle 4 as
                            // "5".
                            e.DisplayText = (e.RowHandle + 1).ToString();
                        }
                    };
                }
            }
        }
        /// <summary>
        /// 그리드 행번호 처리 내부
        /// </summary>
        private void setPrnno(Control control)
        {
            // Recursive helper for the public setPrnno. It numbers each GridControl it finds and
            // searches other controls' children.
            for (int i = 0; i < control.Controls.Count; i++)
            {
                if (control.Controls[i] is GridControl)
                {
                    setDiaplayPrnno(control.Controls[i] as GridControl);
                }
                else
                {
                    setPrnno(control.Controls[i]);
                }
            }
        }
        /// <summary>
        /// 그리드 행번호 처리
        /// </summary>
        public void setPrnno()
        {
            // Starts the numbering search at the form's own controls. Call it after the grids
            // exist so that each one gets the draw hook.
            for (int i = 0; i < this.Controls.Count; i++)
            {
                if (this.Controls[i] is GridControl)
                {
                    setDiaplayPrnno(this.Controls[i] as GridControl);
                }
                else
                {
                    setPrnno(this.Controls[i]);
                }
            }
        }
        #endregion

        #region H1 그리드 기본 메뉴
        /// <summary>
        /// Designer property for the grid menu switch. It is applied only when GridControlInitial
        /// runs.
        /// </summary>
        [DisplayName("H1 그리드 메뉴")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [System.ComponentModel.Category("H1 속성")]
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("컨트롤의 기본 메뉴가 아닌 자체 그리드 메뉴를 사용할것인지 설정합니다.")]
        public bool H1GridMenuEnabled
        {
            get
            {
                return m_GridMenuEnabled;
            }
            set
            {
                m_GridMenuEnabled = value;
            }
        }
        #endregion
        #region H1 다국어
        /// <summary>
        /// Designer property that stores the locale switch in m_LocaleEnabled.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [DisplayName("H1 다국어")]
        [System.ComponentModel.Category("H1 속성")]
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Description("다국어를 적용할지 여부를 결정합니다.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool H1LocaleEnabled
        {
            get
            {
                return m_LocaleEnabled;
            }
            set
            {
                m_LocaleEnabled = value;
            }
        }
        #endregion

        #region 기존 컨트롤들 바인딩 제거
        /// <summary>
        /// Removes data bindings from every control under parent, at any depth. When null_YN is
        /// true it also blanks editors: text editors get an empty Text and other BaseEdit controls
        /// get a null EditValue, while labels keep their text.
        /// </summary>
        protected void ClearBinding(bool null_YN, Control parent)
        {            
            // A null parent simply returns, so callers can pass a container that may not exist.
            if (parent == null)
            {
                return;
            }
            for (int i = 0; i < parent.Controls.Count; i++)
            {
                parent.Controls[i].DataBindings.Clear();
                // Bindings are cleared before values are blanked. Clearing the value while still
                // bound would push the empty value back into the data source.
                if (null_YN && !(parent.Controls[i] is LabelControl))
                {
                    // The type checks run from most specific to most general, and BaseEdit comes
                    // last as the fallback, so a text editor has its Text cleared rather than its
                    // EditValue.
                    if (parent.Controls[i] is TextEdit)
                    {                        
                        (parent.Controls[i] as TextEdit).Text = "";
                    }
                    else if (parent.Controls[i] is MemoEdit)
                    {
                        (parent.Controls[i] as MemoEdit).Text = "";
                    }
                    else if (parent.Controls[i] is BaseEdit)
                    {
                        (parent.Controls[i] as BaseEdit).EditValue = null;
                    }
                }
                // Recursion comes after each control has been handled, so containers are cleared
                // before their children.
                ClearBinding(null_YN, parent.Controls[i]);
            }
        }

        /// <summary>
        /// Does the same work as ClearBinding(null_YN, this), but loops over the form's own
        /// controls and recurses through ClearBindingDetail.
        /// </summary>
        protected void ClearBinding(bool null_YN)
        {
            for (int i = 0; i < this.Controls.Count; i++)
            {
                this.Controls[i].DataBindings.Clear();
                if (null_YN && !(this.Controls[i] is LabelControl))
                {
                    if (this.Controls[i] is TextEdit)
                    {
                        (this.Controls[i] as TextEdit).Text = "";
                    }
                    else if (this.Controls[i] is MemoEdit)
                    {
                        (this.Controls[i] as MemoEdit).Text = "";
                    }
                    else if (this.Controls[i] is BaseEdit)
                    {
                        (this.Controls[i] as BaseEdit).EditValue = null;
                    }
                }
                ClearBindingDetail(this.Controls[i], null_YN);
            }
        }
        /// <summary>
        /// Recursive half of the form-level ClearBinding, with the same clear-then-blank order for
        /// each child.
        /// </summary>
        private void ClearBindingDetail(Control ctrl, bool null_YN)
        {
            for (int i = 0; i < ctrl.Controls.Count; i++)
            {
                ctrl.Controls[i].DataBindings.Clear();
                if (null_YN && !(ctrl.Controls[i] is LabelControl))
                {
                    if (ctrl.Controls[i] is TextEdit)
                    {
                        (ctrl.Controls[i] as TextEdit).Text = "";
                    }
                    else if (ctrl.Controls[i] is MemoEdit)
                    {
                        (ctrl.Controls[i] as MemoEdit).Text = "";
                    }
                    else if (ctrl.Controls[i] is BaseEdit)
                    {
                        (ctrl.Controls[i] as BaseEdit).EditValue = null;
                    }
                }
                ClearBindingDetail(ctrl.Controls[i], null_YN);
            }
        }
        #endregion

        /// <summary>
        /// Public wrapper that the Excel menu item uses, so derived forms can export a grid in the
        /// same way.
        /// </summary>
        public void ExportExcelGrid(GridControl grid)
        {
            UtilClass.ExportExcelGrid(grid);
        }


        /// <summary>
        /// 숫자형일 경우 엔터 키 처리
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void viewKeyPress(object sender, KeyPressEventArgs e)
        {
        // Enter moves the focus one row down only when the view's Tag equals "DOWN", which the
        // Enter-down menu item sets. Other keys, and Enter while Tag is empty, fall through to the
        // grid's normal handling.
        if (e.KeyChar == '\r' && UtilClass.isEqual((sender as GridView).Tag, "DOWN"))
        {
            (sender as GridView).FocusedRowHandle = (sender as GridView).FocusedRowHandle + 1;
        }
        }
    }
}
