/*
 * Tests PostNoForm's road-name postcode search against a Python stub server. The constructor
 * starts the stub on a free port and installs it as the default web proxy. xUnit builds a new
 * instance for each test, so every test gets its own server process and shown form, and Dispose
 * removes both. Private grid fields and protected handlers are reached by reflection. Search types
 * a word and simulates Enter, Check toggles a row's SEL_FIELD cell, and the OK button is clicked
 * to read ResultRow.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using PublicLib;
using Xunit;

namespace PublicLib.Tests
{
    /// <summary>잡 31: 우편번호 찾기를 stubs/PostalService의 대역 서버에 프록시로 묻는다.</summary>
    public class PostNoTests : IDisposable
    {
        readonly Process m_Server;
        readonly PostNoForm m_Form;

        public PostNoTests()
        {
            // Binding port 0 lets the OS pick a free port, which is released again and passed to
            // the script.
            int port = FreePort();
            // Climbs five levels from the test output folder to reach stubs/PostalService.
            string script = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "stubs", "PostalService", "postal_server.py");
            m_Server = Process.Start(new ProcessStartInfo("python3", "\"" + script + "\" " + port) { UseShellExecute = false });
            // This setting is process-wide: every later WebRequest without its own proxy goes to
            // the stub.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
            // Waits at most 50 × 100 ms = 5 s for the stub to accept connections, then goes on
            // either way.
            for (int i = 0; i < 50 && !Listening(port); i++) Thread.Sleep(100);

            ConstClass._MAIN = new MainClass();
            m_Form = new PostNoForm();
            m_Form.Show();
        }

        public void Dispose()
        {
            m_Form.Dispose();
            // The stopped-server test kills the process itself, hence the HasExited check.
            if (!m_Server.HasExited) m_Server.Kill();
        }

        static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        static bool Listening(int port)
        {
            try { using (new TcpClient("127.0.0.1", port)) return true; } catch (SocketException) { return false; }
        }

        /// <summary>
        /// GetField returns null for an unknown name, so a renamed field surfaces here as a
        /// NullReferenceException.
        /// </summary>
        T Field<T>(string name) { return (T)typeof(PostNoForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_Form); }
        GridView View { get { return Field<GridView>("gridView_GRID"); } }
        /// <summary>
        /// Null when no DataTable is bound, as after a search with no match.
        /// </summary>
        DataTable Rows { get { return Field<GridControl>("gridControl_GRID").DataSource as DataTable; } }

        void Check(int row)
        {
            GridControl grid = Field<GridControl>("gridControl_GRID");
            // Calls the grid's non-public ToggleCheck with the view, the row handle and the
            // SEL_FIELD column, as a click on that cell would.
            typeof(GridControl).GetMethod("ToggleCheck", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { View, row, View.Columns["SEL_FIELD"] });
        }

        string Search(string word)
        {
            m_Form.textEdit_SEARCH.Text = word;
            // The tests compare this result with message texts and expect null when the search
            // raised none. Enter is sent only if the inner box took focus.
            return Dialogs.Answer("OK", () => m_Form.textEdit_SEARCH.InnerTextBox.Focus() && SendEnter());
        }

        bool SendEnter()
        {
            // Raises KeyPress with a carriage return, the character the Enter key produces.
            // Returning true lets the call sit in the && chain.
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m_Form.textEdit_SEARCH, new object[] { new KeyPressEventArgs('\r') });
            return true;
        }

        [Fact]
        public void SearchListsMatchesAndACheckedRowIsPicked()
        {
            Assert.Null(Search("세종대로"));
            Assert.Equal(5, View.RowCount);
            Assert.All(Rows.Rows.Cast<DataRow>(), r => Assert.Contains("세종대로", r["ADDR1"].ToString()));

            Check(2);
            Field<SimpleButton>("simpleButton_YES").PerformClick();
            // With a checked row, OK closes the form with Yes, and ResultRow is that same DataRow
            // instance.
            Assert.Equal(DialogResult.Yes, m_Form.DialogResult);
            Assert.Same(View.GetDataRow(2), m_Form.ResultRow);
            Assert.Matches("^[0-9]{5}$", m_Form.ResultRow["POST_NO"].ToString());
            Assert.NotEqual("", m_Form.ResultRow["OLD_ADDR"].ToString());
        }

        [Fact]
        public void OkAloneTakesTheFocusedRow()
        {
            Search("테헤란로");
            // No row is checked, so OK has to fall back to the focused row.
            View.FocusedRowHandle = 1;
            Field<SimpleButton>("simpleButton_YES").PerformClick();
            Assert.Same(View.GetDataRow(1), m_Form.ResultRow);
        }

        [Fact]
        public void CheckingARowUnchecksTheOthers()
        {
            Search("세종대로");
            Check(0);
            Check(3);
            // Checking row 3 after row 0 leaves only row 3 set. toBoolean maps an empty cell to
            // false.
            Assert.Equal(new[] { false, false, false, true, false }, Rows.Rows.Cast<DataRow>().Select(r => UtilClass.toBoolean(r["SEL_FIELD"], false)));
        }

        [Fact]
        public void EmptyInputNoMatchAndStoppedServer()
        {
            Assert.Contains("찾으실 도로명 주소를 입력하십시오!", Search("  "));
            Assert.Null(Search("없는도로"));
            // A search with no match leaves no DataTable bound.
            Assert.Null(Rows);

            m_Server.Kill();
            // Waiting for exit makes sure nothing answers the next search.
            m_Server.WaitForExit();
            Assert.Contains("예기치 않은 오류가 발생하였습니다.", Search("세종대로"));
            // The error path must still restore the normal cursor.
            Assert.Equal(Cursors.Arrow, m_Form.Cursor);
        }
    }
}
