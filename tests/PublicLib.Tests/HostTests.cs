/*
 * Opens the sample module through the example host's runWorkForm, as the host does, and checks
 * layout restore, toolbar state, shortcuts, close prompts, language switching, popup layouts,
 * binding clearing and grid localisation. The constructor removes the saved layouts file under the
 * run path and shows a new host. Dispose closes the children, answering "No" to prompts, and
 * resets the locale and thread cultures, which the language switch changes. Dialogs answers
 * message boxes by polling on a WinForms timer while an action runs.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using H1Host;
using PublicLib;
using Xunit;

namespace PublicLib.Tests
{
    /// <summary>잡 1-8, 12, 13: 예제 호스트가 모듈 DLL을 runWorkForm으로 여는 그대로 시험한다.</summary>
    public class HostTests : IDisposable
    {
        readonly MainForm m_Host;
        /// <summary>
        /// Captured at construction so Dispose can undo the culture change that
        /// LangClass.SetH1Language makes.
        /// </summary>
        readonly CultureInfo m_Culture = Thread.CurrentThread.CurrentCulture;

        public HostTests()
        {
            if (File.Exists(ConstClass._RUN_PATH + "layouts.xml")) File.Delete(ConstClass._RUN_PATH + "layouts.xml");
            m_Host = new MainForm();
            m_Host.Show();
        }

        public void Dispose()
        {
            foreach (Form child in m_Host.MdiChildren) Dialogs.Answer("No", () => child.Close());
            m_Host.Dispose();
            ConstClass._LOCALE = "ko-KR";
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = m_Culture;
        }

        /// <summary>
        /// Searches all descendants by name; Single throws unless exactly one control matches.
        /// GridMenuTests uses it too.
        /// </summary>
        internal static T Find<T>(Control form, string name) where T : Control { return (T)form.Controls.Find(name, true).Single(); }

        CommonMDI Open(params object[] args)
        {
            // The args reach the form's m_Args. Single then asserts that one child is open.
            m_Host.runWorkForm("H1Sample", "SampleForm", args);
            Application.DoEvents();
            return (CommonMDI)m_Host.MdiChildren.Single();
        }

        static bool Key(CommonMDI child, Keys keys)
        {
            Message msg = new Message();
            object[] a = { msg, keys };
            // ProcessCmdKey is protected, so it is reached by reflection with an empty Message;
            // the result is true when the form handled the key.
            return (bool)typeof(CommonMDI).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(child, a);
        }

        static GridView MainView(Control child) { return (GridView)Find<GridControl>(child, "gridControl_MAIN").MainView; }

        [Fact] // 잡 1, 6
        public void RunWorkFormOpensModuleWithSavedLayout()
        {
            CommonMDI child = Open();
            // Hides ADDR1 and stores the view's XML layout under the module, screen and view
            // names, so the next open should restore it.
            MainView(child).Columns["ADDR1"].Visible = false;
            MemoryStream ms = new MemoryStream();
            MainView(child).SaveLayoutToStream(ms);
            m_Host.saveLayout("H1Sample", "SampleForm", "gridView_MAIN", System.Text.Encoding.UTF8.GetString(ms.ToArray()));
            child.Close();

            // The DLL is held open with read sharing while it loads, which checks that the host
            // can load a module another reader has open.
            using (new FileStream(ConstClass._RUN_PATH + "H1Sample.dll", FileMode.Open, FileAccess.Read, FileShare.Read))   // 다른 곳이 읽고 있는 DLL
                child = Open("arg");
            Assert.Same(m_Host, child.MdiParent);
            Assert.Equal(FormWindowState.Maximized, child.WindowState);
            Assert.Equal("SampleForm", child.Name);
            Assert.Equal("샘플 화면", child.Text);
            Assert.Equal("arg", child.m_Args[0]);
            Assert.True(child.isEqual("H1Sample", "SampleForm"));
            Assert.Equal(1, child.m_SAVE_YN);
            Assert.False(MainView(child).Columns["ADDR1"].Visible);
            // The grid's menu manager has to be the form's own bar manager.
            Assert.Same(child.m_BarManager, Find<GridControl>(child, "gridControl_MAIN").MenuManager);

            // Asking again for a screen that is already open leaves one child.
            m_Host.runWorkForm("H1Sample", "SampleForm");
            Assert.Single(m_Host.MdiChildren);
        }

        [Fact] // 잡 2
        public void ToolbarFollowsActiveChildAndDataSaved()
        {
            CommonMDI child = Open();
            child.Activate();
            Application.DoEvents();
            Assert.True(m_Host.GetToolButton("save").Enabled);
            child.DataSaved = true;
            // Setting DataSaved disables Save on the host toolbar, while Search stays enabled
            // until the child closes.
            Assert.False(m_Host.GetToolButton("save").Enabled);
            Assert.True(m_Host.GetToolButton("search").Enabled);
            child.Close();
            Assert.False(m_Host.GetToolButton("search").Enabled);
        }

        [Fact] // 잡 3
        public void ShortcutsRunTheChildProcs()
        {
            CommonMDI child = Open();
            // F3 searches and loads eight rows, Ctrl+N adds a ninth and marks the form changed,
            // and Ctrl+S clears the changed state.
            Assert.True(Key(child, Keys.F3));
            Assert.Equal(8, MainView(child).RowCount);
            Key(child, Keys.Control | Keys.N);
            Assert.Equal(9, MainView(child).RowCount);
            Assert.True(child.isChanged());
            Key(child, Keys.Control | Keys.S);
            Assert.False(child.isChanged());
            // A null answer means no box with a "No" button appeared, so closing with Ctrl+F4
            // after a save asks nothing.
            Assert.Null(Dialogs.Answer("No", () => Key(child, Keys.Control | Keys.F4)));
            Assert.True(child.IsDisposed);
        }

        [Fact] // 잡 4
        public void ClosingWithChangesAsksFirst()
        {
            CommonMDI child = Open();
            child.searchProc();
            MainView(child).GetDataRow(0)["ITEM_NM"] = "만년필";
            // With an unsaved grid edit, closing prompts, and answering "Yes" leaves the form
            // open.
            Dialogs.Answer("Yes", () => child.Close());
            Assert.False(child.IsDisposed);

            child.saveProc();
            ((DataTable)Find<TreeList>(child, "treeList_DEPT").DataSource).Rows[0]["DEPT_NM"] = "총무부";
            Assert.True(child.isChanged());
            Dialogs.Answer("No", () => child.Close());
            Assert.True(child.IsDisposed);
        }

        [Fact] // 잡 5, 12
        public void LanguageSwitchTranslatesTitleAndControls()
        {
            CommonMDI child = Open();
            // One call switches the thread culture and retranslates the title, a label, grid and
            // band captions and the tree column.
            LangClass.SetH1Language("en-US", child);
            Assert.Equal("en-US", Thread.CurrentThread.CurrentCulture.Name);
            Assert.Equal("Sample Screen", child.Text);
            Assert.Equal("Item", Find<LabelControl>(child, "labelControl_ITEM_NM").Text);
            Assert.Equal("Check", MainView(child).Columns["CHECK_YN"].Caption);
            BandedGridView band = (BandedGridView)Find<GridControl>(child, "gridControl_BAND").MainView;
            Assert.Equal("Money", band.Bands[1].Caption);
            Assert.Equal("Quantity", band.Columns["QTY"].Caption);
            Assert.Equal("Department", Find<TreeList>(child, "treeList_DEPT").Columns[0].Caption);
            // The date repository item keeps a single button, so the switch does not add a second
            // one.
            Assert.Single(child.m_Repository_DT.Buttons);

            LangClass.SetH1Language("vi-VN", child);
            Assert.Equal("Màn hình mẫu", child.Text);
        }

        [Fact] // 잡 7, 5
        public void PopupRestoresLayoutSavedFromItsGridMenu()
        {
            CommonMDI child = Open();
            // The popup type is taken from the module's own assembly and built directly, as the
            // module would build it.
            Type popupType = child.GetType().Assembly.GetType("H1Sample.SamplePopup");
            CommonPopup popup = (CommonPopup)Activator.CreateInstance(popupType);
            GridView view = (GridView)Find<GridControl>(popup, "gridControl_POPUP").MainView;
            view.Columns["QTY"].Visible = false;
            // Pointing the menu at this view before showing it makes the layout save that follows
            // apply to the popup's grid.
            popup.m_GridPopupMenu.Activator = view;
            popup.m_GridPopupMenu.ShowPopup(popup.PointToScreen(System.Drawing.Point.Empty));
            popup.m_GridPopupMenu.Menu.Close();
            popup.m_GridSettingSave.PerformClick();
            popup.Dispose();

            // Switching on the host, not on the popup, still translates a popup created
            // afterwards; the new instance restores the saved hidden QTY column.
            LangClass.SetH1Language("en-US", m_Host);
            popup = (CommonPopup)Activator.CreateInstance(popupType);
            view = (GridView)Find<GridControl>(popup, "gridControl_POPUP").MainView;
            Assert.False(view.Columns["QTY"].Visible);
            Assert.Equal("Item", view.Columns["ITEM_NM"].Caption);
            Assert.Equal("Sample popup", popup.Text);
            Assert.Same(popup.m_BarManager, Find<GridControl>(popup, "gridControl_POPUP").MenuManager);
            popup.Dispose();
        }

        [Fact] // 잡 8
        public void ClearBindingDropsBindingsAndWhenAskedValues()
        {
            CommonMDI child = Open();
            child.searchProc();
            TextEdit item = Find<TextEdit>(child, "textEdit_ITEM_NM");
            Assert.Equal("볼펜", item.Text);
            Assert.NotEmpty(item.DataBindings);
            Type[] panelArgs = { typeof(bool), typeof(Control) };
            // The (bool, Control) overload with false removes the bindings on the edit panel but
            // keeps the values that are shown.
            typeof(CommonForm).GetMethod("ClearBinding", BindingFlags.NonPublic | BindingFlags.Instance, null, panelArgs, null).Invoke(child, new object[] { false, Find<PanelControl>(child, "panelControl_EDIT") });
            Assert.Empty(item.DataBindings);
            Assert.Equal("볼펜", item.Text);
            // The (bool) overload with true also empties the values.
            typeof(CommonForm).GetMethod("ClearBinding", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(bool) }, null).Invoke(child, new object[] { true });
            Assert.Equal("", item.Text);
        }

        [Fact] // 잡 13
        public void GridTextsComeFromTheLanguageTable()
        {
            // The grid localizer is already replaced before any switch; after the switch to en-US,
            // its strings come from the language table.
            Assert.IsType<H1GridLocalizer>(GridLocalizer.Active);
            LangClass.SetH1Language("en-US", m_Host);
            Assert.Equal("Drag a column here to group by it", GridLocalizer.Active.GetLocalizedString(GridStringId.GroupPanelText));
            Assert.Equal("Column chooser", GridLocalizer.Active.GetLocalizedString(GridStringId.CustomizationCaption));
        }
    }

    /// <summary>Mono의 MessageBox는 Form이므로, 열리면 이름이 맞는 버튼을 눌러 답하고 그 글을 돌려준다 (없으면 null).</summary>
    internal static class Dialogs
    {
        /// <summary>
        /// Adapts an Action to the Func overload so both forms share one timer.
        /// </summary>
        public static string Answer(string button, Action action) { return Answer(button, () => { action(); return true; }); }

        public static string Answer(string button, Func<bool> action)
        {
            string text = null;
            // The timer runs on the UI thread and ticks inside any modal loop the action starts,
            // which is how a blocking MessageBox gets answered.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    // The "&" of a mnemonic is removed before the button text is compared.
                    Button b = f.Controls.OfType<Button>().FirstOrDefault(x => x.Text.Replace("&", "") == button);
                    if (b == null) continue;
                    // Appends the values of the box's private string fields, which includes its
                    // message. Text from several boxes is concatenated without a separator, and
                    // text stays null when no box matched.
                    text += string.Join("\n", f.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(x => x.FieldType == typeof(string)).Select(x => x.GetValue(f)));
                    b.PerformClick();
                }
            };
            timer.Start();
            // Disposed in finally so a throwing action leaves no timer clicking buttons in later
            // tests.
            try { action(); } finally { timer.Dispose(); }
            return text;
        }
    }
}
