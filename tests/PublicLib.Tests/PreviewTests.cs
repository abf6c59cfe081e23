/*
 * Drives CommonPreview windows the way a user would and checks what they produce on disk and on
 * the wire. Each UI body runs on its own STA thread through Ui. Buttons are clicked through their
 * protected OnClick, and a Script queued beforehand answers the dialogs those clicks open, by
 * caption and in order. The tests set PUBLICLIB_PRINT_DIR and collect printed PDFs from that
 * folder, then read results with pdftotext, pdfinfo, unzip and the saved .prnx XML. The mail tests
 * load SMTP settings into ConstClass._DATA and run a one-message SMTP server with STARTTLS and a
 * throwaway certificate.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;
using DevExpress.XtraReports.UI;
using Xunit;

namespace PublicLib.Tests
{
    // 잡 27-30: 미리보기 화면을 사용자처럼 누르고, 뜨는 대화상자에 답한다.
    public class PreviewTests
    {
        /// <summary>
        /// One temp folder shared by every test here. Fresh clears single files in it so that no
        /// check sees a previous run's output.
        /// </summary>
        static readonly string Dir = Path.Combine(Path.GetTempPath(), "PublicLibPreviewTests");

        // Answers the dialogs that open next, in order, by caption: a UI timer finds each one and runs its answer.
        class Script
        {
            /// <summary>
            /// Pending steps as caption and answer. A step leaves the queue only once a visible
            /// form with its caption exists, so steps run strictly in order.
            /// </summary>
            readonly Queue<KeyValuePair<string, Action<Form>>> m_Steps = new Queue<KeyValuePair<string, Action<Form>>>();
            /// <summary>
            /// A Windows Forms timer ticks only while this thread pumps messages, that is, inside a
            /// modal dialog's loop or WaitDone's DoEvents. So a script must exist before the click
            /// that opens a modal dialog, and it also answers the dialogs nested inside that one.
            /// </summary>
            readonly System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer { Interval = 100 };

            public Script()
            {
                m_Timer.Tick += (s, e) =>
                {
                    if (m_Steps.Count == 0) return;
                    // LastOrDefault picks the most recently opened match.
                    Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && x.Text == m_Steps.Peek().Key);
                    if (f == null) return;
                    var step = m_Steps.Dequeue();
                    f.BeginInvoke(step.Value, f);             // after the tick: a timer does not tick again inside its own handler
                };
                m_Timer.Start();
            }

            /// <summary>
            /// Returns this, so steps chain in the order the dialogs are expected.
            /// </summary>
            public Script Then(string caption, Action<Form> answer) { m_Steps.Enqueue(new KeyValuePair<string, Action<Form>>(caption, answer)); return this; }
            /// <summary>
            /// Setting DialogResult on a modal form closes it with that result.
            /// </summary>
            public Script Answer(string caption, DialogResult result) { return Then(caption, f => f.DialogResult = result); }
            public Script SaveAs(string caption, string path, string button = "Save")
            {
                // Types the path into whichever control has focus, expected to be the file name
                // box. It then clicks the button whose caption matches once & mnemonic markers are
                // removed; First throws if none does.
                return Then(caption, f => { f.ActiveControl.Text = path; All(f).OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick(); });
            }
            public bool Done { get { return m_Steps.Count == 0; } }

            public void WaitDone(int ms = 20000)
            {
                var sw = Stopwatch.StartNew();
                // Pumps messages for up to 20 s, so the timer can tick even when no modal loop is
                // running.
                while (!Done && sw.ElapsedMilliseconds < ms) { Application.DoEvents(); Thread.Sleep(20); }
                // Stopped before the assertion, so a leftover step cannot answer a dialog of a
                // later test.
                m_Timer.Stop();
                // Names the captions still queued, that is, the dialogs that never appeared.
                Assert.True(Done, "dialogs not shown: " + string.Join(", ", m_Steps.Select(s => s.Key)));
            }
        }

        /// <summary>
        /// Depth-first: the control itself, then every descendant.
        /// </summary>
        static IEnumerable<Control> All(Control c) { return new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(All)); }
        /// <summary>
        /// Searches the runtime type, public fields or not. A missing name ends in a
        /// NullReferenceException.
        /// </summary>
        static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o); }
        // A mouse click: the preview's buttons have AllowFocus = false, which makes PerformClick do nothing.
        static void Click(object form, string button)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Field<Button>(form, button), new object[] { EventArgs.Empty });
        }

        // Runs a UI test body on its own thread, failing rather than hanging the run.
        static void Ui(Action body)
        {
            Exception error = null;
            // A background thread, so a body stuck in a modal loop does not keep the process alive
            // after the timeout.
            var t = new Thread(() => { try { body(); } catch (Exception e) { error = e; } }) { IsBackground = true };
            // Windows Forms and its common dialogs need a single-threaded apartment.
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            // Allows 90 s per body. Join also makes the thread's write to error visible here.
            Assert.True(t.Join(90000), "UI test timed out");
            // Rethrown on the test thread with the original as InnerException, which keeps its
            // stack.
            if (error != null) throw new Exception(error.Message, error);
        }

        // Mono's WindowsFormsSynchronizationContext posts every completion (SmtpClient's SendCompleted) through one
        // static control made on the first thread that used it, maybe another test's: point it at this form meanwhile.
        static void PostingTo(Control form, Action body)
        {
            FieldInfo f = typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static);
            // The ?. lets the body run unchanged when the runtime has no such field.
            object old = f?.GetValue(null);
            f?.SetValue(null, form);
            // The previous control is restored even when the body throws.
            try { body(); } finally { f?.SetValue(null, old); }
        }

        /// <summary>
        /// Three customers with captioned columns. AMT's caption is what the grid test searches for
        /// to prove a hidden column stays out.
        /// </summary>
        static DataTable Customers()
        {
            var t = new DataTable();
            t.Columns.Add("CODE").Caption = "코드";
            t.Columns.Add("NAME").Caption = "거래처명";
            t.Columns.Add("AMT", typeof(decimal)).Caption = "금액";
            t.Rows.Add("C001", "한빛상사", 1200m);
            t.Rows.Add("C002", "푸른물산", 3400m);
            t.Rows.Add("C003", "Blue Sky Ltd", 560m);
            return t;
        }

        static string Run(string file, string args)
        {
            var psi = new ProcessStartInfo(file, args) { RedirectStandardOutput = true, UseShellExecute = false };
            // Reads all output before WaitForExit, so a full pipe cannot stall the tool.
            using (Process p = Process.Start(psi)) { string s = p.StandardOutput.ReadToEnd(); p.WaitForExit(); return s; }
        }

        /// <summary>
        /// Creates the shared folder when needed and deletes any leftover file of the same name.
        /// </summary>
        static string Fresh(string name) { Directory.CreateDirectory(Dir); string p = Path.Combine(Dir, name); if (File.Exists(p)) File.Delete(p); return p; }

        // 잡 27: 그리드 미리보기 — 제목이 머리글, 보이는 열과 행, 확대, .prnx 저장과 열기
        [Fact]
        public void ShowPreviewOfGridSavesAndLoadsPrnx()
        {
            string prnx = Fresh("grid.prnx"), xlsx = Fresh("grid.xlsx"), printDir = Path.Combine(Dir, "gridprint");
            // Emptied so that Single below finds exactly the one PDF this test prints.
            if (Directory.Exists(printDir)) Directory.Delete(printDir, true);
            // Set before the UI thread starts, so this test's print lands in printDir.
            Environment.SetEnvironmentVariable("PUBLICLIB_PRINT_DIR", printDir);
            Ui(() =>
            {
                var host = new Form();
                var grid = new GridControl { Dock = DockStyle.Fill };
                var view = new GridView(grid);
                grid.MainView = view;
                host.Controls.Add(grid);
                grid.DataSource = Customers();
                view.PopulateColumns();
                view.Columns["AMT"].Visible = false;                  // 숨긴 열은 미리보기에도 없다
                float zoom = 0;
                // The first step waits for the preview window, whose caption is the title passed
                // to showPreview. Its clicks run nested: Excel opens a save dialog and then the
                // open-the-file question, and Save opens the .prnx dialog. The same timer answers
                // those as later steps while each click is still running.
                var script = new Script().Then("거래처 현황", f =>
                {
                    Click(f, "simpleButton_ZoomIn");
                    zoom = Field<DocumentViewer>(f, "documentViewer_Preview").Zoom;
                    Click(f, "simpleButton_Print");                   // 인쇄와 엑셀도 그리드 문서로
                    Click(f, "simpleButton_Excel");
                    Click(f, "simpleButton_Save");
                    Click(f, "simpleButton_Close");
                }).SaveAs("엑셀 저장", xlsx).Answer("파일실행", DialogResult.No).SaveAs("파일저장", prnx);
                CommonPreview.showPreview(grid, "거래처 현황", true);
                script.WaitDone();
                // ZoomIn must raise the viewer's zoom above 100 %.
                Assert.True(zoom > 1f);
                host.Dispose();
            });
            // A .prnx file is XML text, so the title, landscape flag, column widths and cells can
            // be found as plain strings.
            string xml = File.ReadAllText(prnx);
            Assert.Contains("<text>거래처 현황</text>", xml);
            Assert.Contains("landscape=\"true\"", xml);
            Assert.Contains("<column width=\"", xml);
            Assert.Contains("<cell>푸른물산</cell>", xml);
            Assert.DoesNotContain("금액", xml);
            Assert.Contains("푸른물산", Run("pdftotext", "\"" + Directory.GetFiles(printDir, "*.pdf").Single() + "\" -"));
            Assert.Contains("푸른물산", Run("unzip", "-p \"" + xlsx + "\" xl/worksheets/sheet1.xml"));

            // Loading and saving again must reproduce the same text, showing the document
            // round-trips without loss.
            var ps = new PrintingSystem();
            ps.LoadDocument(prnx);
            string again = Fresh("grid2.prnx");
            ps.SaveDocument(again);
            Assert.Equal(xml, File.ReadAllText(again));
        }

        /// <summary>
        /// The mail and fax flags go to the constructor. The report's DisplayName is later searched
        /// for in the exported PDF text.
        /// </summary>
        static CommonPreview ReportPreview(string subject, bool mail, bool fax)
        {
            var preview = new CommonPreview(subject, mail, fax);
            preview.SetH1Report(new XtraReport { DataSource = Customers().DefaultView, DisplayName = "거래처 목록" });
            return preview;
        }

        // 잡 28: 보고서 미리보기 — PDF, 엑셀, 인쇄(PDF 폴더), 페이지 설정(가로)
        [Fact]
        public void ReportPreviewExportsPdfXlsxAndPrints()
        {
            string pdf = Fresh("report.pdf"), xlsx = Fresh("report.xlsx"), printDir = Path.Combine(Dir, "print");
            if (Directory.Exists(printDir)) Directory.Delete(printDir, true);
            Environment.SetEnvironmentVariable("PUBLICLIB_PRINT_DIR", printDir);
            Ui(() =>
            {
                CommonPreview preview = ReportPreview("보고서 미리보기", false, false);
                preview.Show();
                // Queued before the first click. PDF and Excel each open a save dialog and then
                // the open-the-file question, which is answered No.
                var script = new Script().SaveAs("PDF 저장", pdf).Answer("파일실행", DialogResult.No)
                                         .SaveAs("엑셀 저장", xlsx).Answer("파일실행", DialogResult.No);
                Click(preview, "simpleButton_PDF");
                Click(preview, "simpleButton_Excel");
                // This first print runs with the default page settings.
                Click(preview, "simpleButton_Print");
                // Queued only now, because Page Setup opens from the next click.
                script.Then("Page Setup", f =>
                {
                    All(f).OfType<RadioButton>().First(r => r.Text == "Landscape").Checked = true;
                    All(f).OfType<Button>().First(b => b.Text == "OK").PerformClick();
                });
                Click(preview, "simpleButton_PrintSetup");
                Click(preview, "simpleButton_Print");
                script.WaitDone();
                preview.Close();
            });
            string text = Run("pdftotext", "\"" + pdf + "\" -");
            Assert.Contains("거래처 목록", text);
            Assert.Contains("푸른물산", text);
            Assert.Contains("Blue Sky Ltd", text);
            Assert.Contains("한빛상사", Run("unzip", "-p \"" + xlsx + "\" xl/worksheets/sheet1.xml"));
            // Sorted by file name, which the checks below take to be print order.
            string[] printed = Directory.GetFiles(printDir, "*.pdf").OrderBy(f => f).ToArray();
            Assert.Equal(2, printed.Length);
            Assert.Contains("595.3 x 841.9", Run("pdfinfo", "\"" + printed[0] + "\""));     // A4 세로
            Assert.Contains("841.9 x 595.3", Run("pdfinfo", "\"" + printed[1] + "\""));     // 페이지 설정 뒤 가로
        }

        /// <summary>
        /// Replaces all of ConstClass._DATA with four rows under S/S01. Codes 01 to 04 carry the
        /// account, password, host and port, and the test server accepts only this account and
        /// password.
        /// </summary>
        static void SmtpSettings(int port)
        {
            var t = new DataTable();
            foreach (string c in new[] { "CATE_CD", "GRP_CD", "NO_CD", "NO_CD_NM" }) t.Columns.Add(c);
            t.Rows.Add("S", "S01", "01", "mailer");
            t.Rows.Add("S", "S01", "02", "secret");
            t.Rows.Add("S", "S01", "03", "127.0.0.1");
            t.Rows.Add("S", "S01", "04", port.ToString());
            ConstClass._DATA = t;
        }

        // A certificate for the test server, made by openssl (pkcs12 with SHA1/3DES, which Mono reads).
        static X509Certificate2 TestCertificate()
        {
            // Fresh paths, so openssl never meets files from a previous run.
            string key = Fresh("smtp.key"), crt = Fresh("smtp.crt"), pfx = Fresh("smtp.pfx");
            // Self-signed, valid for one day, with the loopback address as subject.
            Run("openssl", "req -x509 -newkey rsa:2048 -nodes -days 1 -subj /CN=127.0.0.1 -keyout \"" + key + "\" -out \"" + crt + "\"");
            Run("openssl", "pkcs12 -export -passout pass: -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1 -inkey \"" + key + "\" -in \"" + crt + "\" -out \"" + pfx + "\"");
            return new X509Certificate2(pfx, "");
        }

        // A minimal SMTP server for one message that offers STARTTLS, and AUTH LOGIN once encrypted: returns the
        // whole conversation as the client wrote it, with a "-- TLS --" line where the connection became encrypted.
        static Thread SmtpServer(TcpListener listener, StringBuilder received, X509Certificate2 certificate)
        {
            // Serves a single connection and stops on QUIT or when the client closes. It is a
            // background thread, so a client that never connects cannot block process exit.
            var t = new Thread(() =>
            {
                using (TcpClient c = listener.AcceptTcpClient())
                {
                    Stream s = c.GetStream();
                    var r = new StreamReader(s, Encoding.ASCII);
                    var w = new StreamWriter(s, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
                    w.WriteLine("220 test ESMTP");
                    string line;
                    bool data = false, tls = false;
                    while ((line = r.ReadLine()) != null)
                    {
                        // Every client line is recorded, message data included. The lock guards
                        // against the test reading the builder at the same time.
                        lock (received) received.AppendLine(line);
                        // Inside DATA, every line is message text until a lone dot, which gets a
                        // 250 reply.
                        if (data) { if (line == ".") { data = false; w.WriteLine("250 queued"); } continue; }
                        // Commands are matched on their first four letters, case-insensitively,
                        // and shorter lines are compared whole. AUTH gets a 334 challenge, the two
                        // credential lines are matched whole, and anything unrecognised, such as
                        // MAIL FROM or RCPT TO, gets 250.
                        string cmd = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line;
                        // EHLO offers STARTTLS until the link is encrypted and AUTH LOGIN only
                        // after that, so credentials cannot travel in plain text.
                        if (cmd == "EHLO") { w.WriteLine("250-test"); w.WriteLine(tls ? "250 AUTH LOGIN" : "250 STARTTLS"); }
                        else if (cmd == "STAR" && !tls)
                        {
                            w.WriteLine("220 ready");
                            // The handshake runs on the same socket stream right after the 220
                            // reply. The reader and writer are then rebuilt on the SslStream so
                            // that later lines are decrypted.
                            var ssl = new SslStream(s);
                            ssl.AuthenticateAsServer(certificate);
                            tls = true;
                            lock (received) received.AppendLine("-- TLS --");
                            r = new StreamReader(ssl, Encoding.ASCII);
                            w = new StreamWriter(ssl, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
                        }
                        else if (cmd == "AUTH") w.WriteLine("334 VXNlcm5hbWU6");
                        else if (line == "bWFpbGVy") w.WriteLine("334 UGFzc3dvcmQ6");           // "mailer"
                        else if (line == "c2VjcmV0") w.WriteLine("235 ok");                     // "secret"
                        else if (cmd == "DATA") { data = true; w.WriteLine("354 go ahead"); }
                        else if (cmd == "QUIT") { w.WriteLine("221 bye"); break; }
                        else w.WriteLine("250 ok");
                    }
                }
            }) { IsBackground = true };
            t.Start();
            return t;
        }

        static void FillMail(Form f)
        {
            var mail = (EMailForm)f;
            mail.textEdit_Sender.Text = "sender@example.com";
            mail.textEdit_SenderName.Text = "보내는이";
            mail.memoEdit_Contents.Text = "첨부한 보고서를 확인하십시오.";
            mail.listView_TO.Items.Add("first@example.com");
            mail.textEdit_TO.Text = "second@example.com";         // 확인을 누르면 목록에 더해진다
            Click(mail, "simpleButton_YES");
        }

        // Fills the mail dialog of a report preview, answers the message box with this caption, and checks the cursor is back.
        static void SendMail(string subject, string messageCaption)
        {
            Ui(() =>
            {
                CommonPreview preview = ReportPreview(subject, true, false);
                preview.Show();
                // The mail dialog is filled first. The message box that follows, for success or
                // error, is recognised by the caption passed in.
                var script = new Script().Then("메일 발송", FillMail).Answer(messageCaption, DialogResult.OK);
                // Both the click and the wait run while posts go to this preview, so the send's
                // completion arrives on this thread.
                PostingTo(preview, () => { Click(preview, "simpleButton_Mail"); script.WaitDone(); });
                // After success or failure alike, the preview must restore the normal cursor.
                Assert.Equal(Cursors.Arrow, preview.Cursor);
                preview.Close();
            });
        }

        // 잡 29: 메일 — 받는 사람 둘, 제목, PDF 첨부가 SMTP로 가고 완료 메시지가 뜬다
        [Fact]
        public void MailButtonSendsReportAsPdf()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            // The listener stays open from here, so the client can connect even before the server
            // thread calls Accept.
            listener.Start();
            var received = new StringBuilder();
            X509Certificate2 certificate = TestCertificate();
            Thread server = SmtpServer(listener, received, certificate);
            SmtpSettings(((IPEndPoint)listener.LocalEndpoint).Port);
            // A process-wide callback that accepts only the test certificate, compared by its
            // SHA-1 hash. It is cleared in finally.
            ServicePointManager.ServerCertificateValidationCallback = (s, c, chain, errors) => c.GetCertHashString() == certificate.Thumbprint;
            try
            {
                SendMail("Monthly report", "메일");
            }
            finally { ServicePointManager.ServerCertificateValidationCallback = null; }
            // The thread ends only after QUIT or a closed connection, so this confirms the
            // conversation finished.
            Assert.True(server.Join(10000));
            listener.Stop();
            string all = received.ToString();
            // Takes everything before the TLS marker. Math.Max turns a missing marker (-1) into an
            // empty prefix, which then fails the next check.
            string plain = all.Substring(0, Math.Max(0, all.IndexOf("-- TLS --")));
            Assert.Contains("STARTTLS", plain);                    // 계정은 암호화된 뒤에만 보낸다
            // The password line must appear only after the marker.
            Assert.Contains("c2VjcmV0", all.Substring(plain.Length));
            Assert.Contains("RCPT TO:<first@example.com>", all);
            Assert.Contains("RCPT TO:<second@example.com>", all);
            Assert.Contains(all.Split('\n'), l => l.StartsWith("Subject:") && l.Contains("Monthly"));
            // Runs from the HTML part's content type to the next boundary line, so the check below
            // looks at the HTML body alone.
            string html = all.Substring(all.IndexOf("text/html"));
            Assert.Contains("=EC=B2=A8=EB=B6=80", html.Substring(0, html.IndexOf("--boundary")));   // HTML 본문도 내용("첨부...")
            Assert.Contains("application/pdf", all);
            Assert.Contains("JVBERi", all);                        // base64 of "%PDF"
        }

        // 잡 29: 서버가 없으면 오류 메시지가 뜨고 커서가 돌아온다
        [Fact]
        public void MailButtonReportsErrorWhenNoServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            // The port was free a moment ago and now nothing listens on it, so the connection
            // attempt fails.
            probe.Stop();
            SmtpSettings(port);
            // The failure is expected in a message box captioned Error.
            SendMail("Failing report", "Error");
        }

        // 잡 30: 팩스는 묻고 Yes와 "FAX"를, 다중 발송 모드의 메일은 "EMAIL"을 돌려준다
        [Fact]
        public void FaxAndMultiSendReturnSendType()
        {
            Ui(() =>
            {
                // The preview's caption is its subject, which the first step waits for.
                CommonPreview fax = ReportPreview("팩스 보고서", false, true);
                var script = new Script().Then("팩스 보고서", f => Click(f, "simpleButton_Fax")).Answer("팩스 발송", DialogResult.Yes);
                // Modal: the script answers inside ShowDialog's loop. Fax asks for confirmation,
                // and Yes closes the preview with Yes.
                Assert.Equal(DialogResult.Yes, fax.ShowDialog());
                Assert.Equal("FAX", fax.m_SendType);
                // Once ShowDialog returns, this confirms both steps ran and stops the timer before
                // the next script starts.
                script.WaitDone();

                CommonPreview multi = ReportPreview("다중 발송", true, false);
                multi.H1MultiMainSeld = true;
                // Here the form captioned 메일 발송 is answered Yes without filling in any address.
                script = new Script().Then("다중 발송", f => Click(f, "simpleButton_Mail")).Answer("메일 발송", DialogResult.Yes);
                Assert.Equal(DialogResult.Yes, multi.ShowDialog());
                Assert.Equal("EMAIL", multi.m_SendType);
                script.WaitDone();
            });
        }
    }
}
