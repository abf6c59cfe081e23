/*
 * Builds the MDI host window and the shared state its screens use. The constructor reads host.ini
 * and two tab-separated tables from the executable's folder, then builds the work menu, the
 * language menu and a toolbar. Toolbar clicks go to the active CommonMDI child. Children call back
 * through the overrides to enable buttons and to load, save or clear grid layouts. The layouts
 * live in m_Layouts and are rewritten to layouts.xml after each save or clear.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using PublicLib;

namespace H1Host
{
    /// <summary>
    /// 예제 호스트: PublicLib.MainClass를 상속한 MDI 메인 창. 메뉴로 모듈 화면을 열고 언어를 바꾸며,
    /// 도구 모음은 활성 화면의 버튼 권한을 따른다. 그리드 레이아웃은 실행 파일 옆 layouts.xml에 보관한다.
    /// </summary>
    public class MainForm : MainClass
    {
        // 메뉴: 파일, 클래스, 메뉴ID, 한국어, 베트남어, 인도네시아어, 중국어, 영어 이름
        static readonly string[][] m_Menus =
        {
            new[] { "H1Sample", "SampleForm", "M001", "샘플 화면", "Màn hình mẫu", "Layar contoh", "示例画面", "Sample Screen" },
        };

        readonly ToolStrip m_ToolBar = new ToolStrip();
        readonly Dictionary<string, ToolStripButton> m_Buttons = new Dictionary<string, ToolStripButton>();
        string m_LayoutFile;
        /// <summary>
        /// Columns are MENU_FILE, MENU_CLASS, GRID_VIEW and LAYOUT_DATA in that order, which
        /// saveLayout relies on because it adds rows by position.
        /// </summary>
        DataTable m_Layouts;

        public MainForm()
        {
            ConstClass._MAIN = this;
            ConstClass._RUN_PATH = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            m_LayoutFile = ConstClass._RUN_PATH + "layouts.xml";

            Dictionary<string, string> settings = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(ConstClass._RUN_PATH + "host.ini"))
            {
                int pos = line.IndexOf('=');
                // Lines starting with # are skipped, as are lines with no '=' or with '=' at the
                // start; the value is everything after the first '=', so 'A = b=c' gives key A and
                // value 'b=c'.
                if (!line.StartsWith("#") && pos > 0) settings[line.Substring(0, pos).Trim()] = line.Substring(pos + 1).Trim();
            }
            // ADMIN_YN, LOCALE_MODE and LOCALE must all be present, since the dictionary indexer
            // throws on a missing key; a flag value other than Y, N, TRUE, FALSE, 1 or 0 becomes
            // false.
            ConstClass._ADMIN_YN = UtilClass.toBoolean(settings["ADMIN_YN"], false);
            ConstClass._LOCALE_MODE = UtilClass.toBoolean(settings["LOCALE_MODE"], false);
            ConstClass._LOCALE = settings["LOCALE"];
            LangClass._VIEW = ReadTable(ConstClass._RUN_PATH + "lang.tsv").DefaultView;
            ConstClass._DATA = ReadTable(ConstClass._RUN_PATH + "code.tsv");
            DevExpress.XtraGrid.Localization.GridLocalizer.Active = new H1GridLocalizer();

            m_Layouts = new DataTable("LAYOUT");
            if (File.Exists(m_LayoutFile)) m_Layouts.ReadXml(m_LayoutFile);
            else foreach (string c in new[] { "MENU_FILE", "MENU_CLASS", "GRID_VIEW", "LAYOUT_DATA" }) m_Layouts.Columns.Add(c);

            IsMdiContainer = true;
            Text = "H1 예제";
            Width = 1200;
            Height = 800;

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem work = new ToolStripMenuItem("메뉴");
            foreach (string[] m in m_Menus)
            {
                string[] item = m;
                work.DropDownItems.Add(item[3], null, (s, e) => runWorkForm(item[0], item[1]));
            }
            ToolStripMenuItem lang = new ToolStripMenuItem("언어");
            foreach (string[] l in new[] { new[] { "한국어", LangClass._KOR }, new[] { "English", LangClass._ENG }, new[] { "Tiếng Việt", LangClass._VN }, new[] { "Bahasa Indonesia", LangClass._IND }, new[] { "中文", LangClass._CN } })
            {
                string locale = l[1];
                lang.DropDownItems.Add(l[0], null, (s, e) => ChangeLanguage(locale));
            }
            menu.Items.Add(work);
            menu.Items.Add(lang);
            MainMenuStrip = menu;

            AddToolButton("search", "조회", c => c.searchProc());
            AddToolButton("new", "신규", c => c.newProc());
            AddToolButton("refresh", "새로고침", c => c.refreshProc());
            AddToolButton("delete", "삭제", c => c.deleteProc());
            AddToolButton("save", "저장", c => c.saveProc());
            AddToolButton("print", "인쇄", c => c.printProc());
            AddToolButton("excel", "엑셀", c => c.excelProc());
            Controls.Add(m_ToolBar);
            Controls.Add(menu);
            DisableToolButton();
        }

        /// <summary>
        /// Loads a tab-separated file as an all-string table: the first line names the columns and
        /// each later non-empty line becomes a row, so a header KEY, KOR and a line A, B give one
        /// row with KEY=A and KOR=B. A line with more fields than columns makes Rows.Add throw.
        /// </summary>
        static DataTable ReadTable(string path)
        {
            DataTable dt = new DataTable();
            string[] lines = File.ReadAllLines(path);
            foreach (string c in lines[0].Split('\t')) dt.Columns.Add(c);
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Length > 0) dt.Rows.Add(lines[i].Split('\t'));
            }
            return dt;
        }

        void AddToolButton(string key, string text, Action<CommonMDI> proc)
        {
            ToolStripButton button = new ToolStripButton(text);
            // The active child is looked up at click time, so each button acts on the focused
            // screen and does nothing when that screen is not a CommonMDI.
            button.Click += (s, e) => { CommonMDI child = ActiveMdiChild as CommonMDI; if (child != null) proc(child); };
            m_Buttons[key] = button;
            m_ToolBar.Items.Add(button);
        }

        public ToolStripButton GetToolButton(string key) { return m_Buttons[key]; }

        void ChangeLanguage(string locale)
        {
            LangClass.SetH1Language(locale, this);
            foreach (Form child in MdiChildren)
            {
                if (child is CommonForm && (child as CommonForm).H1LocaleEnabled) LangClass.SetH1Locale(child as CommonForm);
            }
        }

        public override void runWorkForm(string nameSpace, string className, params object[] args)
        {
            foreach (Form child in MdiChildren)
            {
                CommonMDI opened = child as CommonMDI;
                if (opened != null && opened.isEqual(nameSpace, className))
                {
                    opened.Activate();
                    return;
                }
            }
            foreach (string[] m in m_Menus)
            {
                // Only pairs listed in m_Menus can be opened, and an unknown pair is ignored; the
                // row's eight columns are passed by position, so every m_Menus row must keep that
                // count and order.
                if (UtilClass.isEqual(m[0], nameSpace) && UtilClass.isEqual(m[1], className))
                {
                    runWorkForm(m[0], m[1], m[2], m[3], m[4], m[5], m[6], m[7], "N", 1, 1, 1, 1, 1, 1, 1, 1, args);
                    return;
                }
            }
        }

        public override void EnableToolButton()
        {
            // A flag of 1 enables its button and any other value disables it; with no active
            // CommonMDI the buttons stay as they are.
            CommonMDI child = ActiveMdiChild as CommonMDI;
            if (child == null) return;
            m_Buttons["search"].Enabled = child.m_SEARCH_YN == 1;
            m_Buttons["new"].Enabled = child.m_NEW_YN == 1;
            m_Buttons["refresh"].Enabled = child.m_REFRESH_YN == 1;
            m_Buttons["delete"].Enabled = child.m_DELETE_YN == 1;
            m_Buttons["save"].Enabled = child.m_SAVE_YN == 1;
            m_Buttons["print"].Enabled = child.m_PRINT_YN == 1;
            m_Buttons["excel"].Enabled = child.m_EXCEL_YN == 1;
        }

        public override void DisableToolButton()
        {
            foreach (ToolStripButton button in m_Buttons.Values) button.Enabled = false;
        }

        public override void SetEnableSaveButton(bool yn)
        {
            m_Buttons["save"].Enabled = yn;
        }

        /// <summary>
        /// Returns a new two-column table of this screen's layouts, where the null grid filter
        /// matches every grid; the rows are new, so edits to the result leave m_Layouts untouched.
        /// </summary>
        public override DataTable loadLayout(string nameSpace, string className)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("GRID_VIEW");
            dt.Columns.Add("LAYOUT_DATA");
            foreach (DataRow row in m_Layouts.Rows)
            {
                if (IsLayoutOf(row, nameSpace, className, null)) dt.Rows.Add(row["GRID_VIEW"], row["LAYOUT_DATA"]);
            }
            return dt;
        }

        public override void saveLayout(string nameSpace, string className, string gridView, string str)
        {
            // Clearing first keeps at most one row per screen and grid, so saving the same grid
            // twice replaces its layout.
            initLayout(nameSpace, className, gridView);
            m_Layouts.Rows.Add(nameSpace, className, gridView, str);
            m_Layouts.WriteXml(m_LayoutFile, XmlWriteMode.WriteSchema);
        }

        public override void initLayout(string nameSpace, string className, string gridView)
        {
            // Select() returns an array snapshot, so rows can be deleted inside the loop;
            // AcceptChanges then drops the deleted rows before the file is written.
            foreach (DataRow row in m_Layouts.Select())
            {
                if (IsLayoutOf(row, nameSpace, className, gridView)) row.Delete();
            }
            m_Layouts.AcceptChanges();
            m_Layouts.WriteXml(m_LayoutFile, XmlWriteMode.WriteSchema);
        }

        static bool IsLayoutOf(DataRow row, string nameSpace, string className, string gridView)
        {
            // Matching is ordinal on string forms with null or DBNull read as empty: a row for
            // H1Sample, SampleForm, gridView_MAIN matches (H1Sample, SampleForm, null) but not
            // (H1Sample, SampleForm, gridView_BAND).
            return UtilClass.isEqual(row["MENU_FILE"], nameSpace) && UtilClass.isEqual(row["MENU_CLASS"], className) && (gridView == null || UtilClass.isEqual(row["GRID_VIEW"], gridView));
        }

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
