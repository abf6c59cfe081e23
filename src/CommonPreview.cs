/*
 * Shows a print preview window around a document viewer and offers open, save, print, page setup,
 * zoom, PDF and Excel export from a toolbar. A grid is previewed through the static showPreview,
 * and a report is previewed by assigning it with SetH1Report. The mail and fax buttons appear only
 * when the constructor flags ask for them. For fax, and for mail in multi-send mode, the form
 * sends nothing: it records the send type in m_SendType, sets DialogResult to Yes and closes.
 * Otherwise the mail button gathers message details from an EMailForm, exports the report to a
 * temporary PDF, reads SMTP settings from ConstClass._DATA and sends it, and the completion
 * handler deletes the PDF.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using System.Diagnostics;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using System.Data;
using DevExpress.XtraTreeList;
using AegisImplicitMail;
using System.ComponentModel;
using System.Net.Mail;

namespace PublicLib
{
    /// <summary>
    /// Modal preview form; each toolbar action is wired as a lambda in the constructor rather than
    /// as a named handler method.
    /// </summary>
    public class CommonPreview : CommonForm
    {
        /// <summary>
        /// When true, the mail button skips composing and sending and instead closes the form with
        /// m_SendType "EMAIL"; the constructor resets it to false, and H1MultiMainSeld sets it.
        /// </summary>
        private bool m_MultiSend;
        /// <summary>
        /// Set only by the fax button and by the multi-send mail branch, right before closing; any
        /// other way of closing leaves it as the empty string.
        /// </summary>
        public string m_SendType;         // 전송형태:(EMAIL:이메일, FAX:팩스)

        /// <summary>
        /// Builds a printable link over the grid on A4 with the title as the page header, fills the
        /// viewer's printing system and shows it modally; the PDF and mail buttons are hidden,
        /// while Excel stays and uses the printing-system branch of its handler.
        /// </summary>
        public static void showPreview(GridControl grid, string title, bool landscapeYN)
        {
            // Passing false for both flags keeps the mail and fax buttons hidden.
            var commonPreview = new CommonPreview(title, false, false);                //조회폼

            var pctl = new PrintableComponentLink(new PrintingSystem());        // 출력메모리
            // The caption stays set on the caller's grid view after the preview closes.
            grid.MainView.ViewCaption = title;

            pctl.Component = grid;
            pctl.Landscape = landscapeYN;
            // The viewer is attached to the link's printing system before CreateDocument, so the
            // pages are generated straight into what the viewer shows.
            commonPreview.documentViewer_Preview.PrintingSystem = pctl.PrintingSystem;
            pctl.PaperKind = System.Drawing.Printing.PaperKind.A4;

            // The three header strings fill the left, centre and right slots, so only the centre
            // shows the title; if the cast yields null, the default header is kept.
            PageHeaderFooter pageHeader = (pctl.PageHeaderFooter as PageHeaderFooter);
            if (pageHeader != null)
            {
                pageHeader.Header.Content.Clear();
                pageHeader.Header.Content.AddRange(new string[] { "", title, "" });
                pageHeader.Header.LineAlignment = BrickAlignment.Center;
            }
            // Must run after the paper, orientation and header settings, because the pages are
            // laid out with whatever values are set at this point.
            pctl.CreateDocument();

            commonPreview.simpleButton_PDF.Visible = commonPreview.simpleButton_Mail.Visible  = false;
            // ShowDialog blocks until the form closes; only then are the form and the link's
            // printing system disposed.
            commonPreview.ShowDialog();
            commonPreview.Dispose();
            pctl.PrintingSystem.Dispose();
        }

        /// <summary>
        /// The subject becomes the window caption and, later, the default mail subject; mailYN and
        /// faxYN control which send buttons are visible.
        /// </summary>
        public CommonPreview(string subject, bool mailYN, bool faxYN)
        {
            InitializeComponent();
            this.Text = subject;
            TopMost = true;
            
            m_MultiSend = false;
            m_SendType = "";

            // 닫기
            simpleButton_Close.Click += (sender, e) =>
            {
                this.Close();
            };
            
            // 열기
            simpleButton_Open.Click += (sender, e) =>
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "파일열기";
                dlg.Filter = "미리보기 파일|*.prnx";
                // A cancelled dialog leaves the current document untouched.
                if (dlg.ShowDialog(this) != DialogResult.OK) return;

                // The loaded .prnx file replaces whatever the viewer's printing system held.
                this.documentViewer_Preview.PrintingSystem.LoadDocument(dlg.FileName);
            };

            // 저장
            simpleButton_Save.Click += (sender, e) =>
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Title = "파일저장";
                dlg.Filter = "미리보기 파일|*.prnx";
                if (dlg.ShowDialog(this) != DialogResult.OK) return;

                this.documentViewer_Preview.PrintingSystem.SaveDocument(dlg.FileName);
            };

            // 인쇄
            simpleButton_Print.Click += (sender, e) =>
            {
                // A report source prints through the report itself; any other source prints
                // through the viewer's printing system.
                if (this.documentViewer_Preview.DocumentSource == null) return;
                XtraReport reportTest = this.documentViewer_Preview.DocumentSource as XtraReport;
                if (reportTest != null) reportTest.Print();
                else this.documentViewer_Preview.PrintingSystem.Print();         // showPreview의 그리드 문서
            };

            // 프린터설정
            simpleButton_PrintSetup.Click += (sender, e) =>
            {
                if (this.documentViewer_Preview.DocumentSource == null) return;
                XtraReport reportTest = this.documentViewer_Preview.DocumentSource as XtraReport;
                if (reportTest != null) reportTest.ShowPageSetupDialog();
                else this.documentViewer_Preview.PrintingSystem.PageSetup();
            };

            // 확대
            simpleButton_ZoomIn.Click += (sender, e) =>
            {
                this.documentViewer_Preview.ZoomIn();
            };

            // 축소
            simpleButton_ZoomOut.Click += (sender, e) =>
            {
                this.documentViewer_Preview.ZoomOut();
            };

            // PDF
            simpleButton_PDF.Click += (sender, e) =>
            {
                // Nothing is exported when the viewer has no document.
                if (this.documentViewer_Preview.DocumentSource == null) return;
                 
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Title = "PDF 저장";
                dlg.Filter = "PDF 파일|*.pdf";
                if (dlg.ShowDialog(this) != DialogResult.OK) return;

                XtraReport reportTest = this.documentViewer_Preview.DocumentSource as XtraReport;
                reportTest.ExportToPdf(dlg.FileName);

                // Answering Yes opens the exported file with the shell's associated program.
                DialogResult result = MessageBox.Show("PDF 파일을 확인하시겠습니까?", "파일실행", MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    Process.Start(dlg.FileName);
                }
            };

            // Excel
            simpleButton_Excel.Click += (sender, e) =>
            {
                if (this.documentViewer_Preview.DocumentSource == null) return;

                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Title = "엑셀 저장";
                dlg.Filter = "Excel 파일|*.xlsx";
                if (dlg.ShowDialog(this) != DialogResult.OK) return;

                XtraReport reportTest = this.documentViewer_Preview.DocumentSource as XtraReport;
                // Reports export themselves; a grid preview from showPreview exports through the
                // printing system instead.
                if (reportTest != null) reportTest.ExportToXlsx(dlg.FileName);
                else this.documentViewer_Preview.PrintingSystem.ExportToXlsx(dlg.FileName);

                DialogResult result = MessageBox.Show("엑셀 파일을 확인하시겠습니까?", "파일실행", MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    Process.Start(dlg.FileName);
                }
            };

            // 메일발송
            simpleButton_Mail.Visible = mailYN;
            simpleButton_Fax.Visible = faxYN;
            // Send buttons are packed right of the PDF button: with PDF at 629 and width 82, Right
            // is 711, so Mail lands at 717 and, at width 106, Fax lands at 823 + 8 = 831.
            if (mailYN && faxYN)
            {
                simpleButton_Mail.Left = simpleButton_PDF.Right + 6;
                simpleButton_Fax.Left = simpleButton_Mail.Right + 8;
            }
            else if (mailYN)
            {
                simpleButton_Mail.Left = simpleButton_PDF.Right + 6;
            }
            else if (faxYN)
            {
                simpleButton_Fax.Left = simpleButton_PDF.Right + 6;
            }

            //메일발송                
            simpleButton_Mail.Click += (sender, e) =>
            {
                try
                {
                    // Multi-send mode only confirms and closes with DialogResult.Yes.
                    if (m_MultiSend)                            // 다중발송모드
                    {
                        if (MessageBox.Show("메일을 발송하시겠습니까?", "메일 발송", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        {
                            return;
                        }
                        else
                        {
                            m_SendType = "EMAIL";
                            this.DialogResult = DialogResult.Yes;
                            this.Close();
                            return;
                        }
                    }

                    if (this.documentViewer_Preview.DocumentSource == null) return;

                    var eMailForm = new EMailForm();
                    eMailForm.textEdit_Subject.Text = this.Text.Trim();

                    // Any result other than Yes cancels the send, and the compose form is disposed
                    // on that path too.
                    if (eMailForm.ShowDialog() != DialogResult.Yes) { eMailForm.Dispose(); return; }

                    // 로딩시작                   
                    this.Cursor = Cursors.WaitCursor;

                    // 메일 발송
                    MimeMailMessage theMessage = new MimeMailMessage();
                    // The same text goes out both as an HTML alternate view and as the plain body.
                    theMessage.AlternateViews.Add(AlternateView.CreateAlternateViewFromString(eMailForm.memoEdit_Contents.Text.Trim(), Encoding.UTF8, "text/html"));
                    theMessage.IsBodyHtml = false;
                    theMessage.Body = eMailForm.memoEdit_Contents.Text.Trim();

                    theMessage.BodyEncoding = Encoding.UTF8;
                    theMessage.SubjectEncoding = Encoding.UTF8;
                    theMessage.Subject = eMailForm.textEdit_Subject.Text.Trim();
                    string name = eMailForm.textEdit_SenderName.Text.Trim();
                    // An empty display name sends the bare address; otherwise the name is wrapped
                    // as an encoded word so non-ASCII characters survive in the header.
                    if (name.Equals(""))
                    {
                        theMessage.Sender = new MimeMailAddress(eMailForm.textEdit_Sender.Text.Trim());
                        theMessage.From = new MimeMailAddress(eMailForm.textEdit_Sender.Text.Trim());
                    }
                    else
                    {
                        theMessage.Sender = new MimeMailAddress(eMailForm.textEdit_Sender.Text.Trim(), getEncodeDisplayName(name));
                        theMessage.From = new MimeMailAddress(eMailForm.textEdit_Sender.Text.Trim(), getEncodeDisplayName(name));
                    }

                    // Each item in the TO list becomes one recipient address.
                    for (int i = 0; i < eMailForm.listView_TO.Items.Count; i++)
                    {
                        theMessage.To.Add(new MimeMailAddress(eMailForm.listView_TO.Items[i].Text.Trim()));
                    }
                    // Disposed only after every field it supplies has been read into the message.
                    eMailForm.Dispose();

                    // The millisecond timestamp gives each export its own file name in the temp
                    // folder, so two sends made at least a millisecond apart do not collide.
                    string attachFileName = ConstClass._TEMP_PATH + DateTime.Now.ToString("yyyyMMdd_HHmmssfff") + ".pdf";

                    // PDF 파일 저장
                    XtraReport xrReport = this.documentViewer_Preview.DocumentSource as XtraReport;
                    xrReport.ExportToPdf(attachFileName);
                    // Lets pending window messages run between the slow export and attach steps,
                    // so the form keeps repainting.
                    Application.DoEvents();

                    MimeAttachment attachment = new MimeAttachment(attachFileName);
                    Application.DoEvents();
                    theMessage.Attachments.Add(attachment);
                    Application.DoEvents();

                    // SMTP 정보를 DataBase 에서 가지고 온다.
                    DataView dvRule = new DataView(ConstClass._DATA);

                    // Four rows under CATE_CD 'S' and GRP_CD 'S01' hold the user, password, host
                    // and port in NO_CD_NM; if a row is missing, dvRule[0] throws and the catch
                    // below shows the message.
                    dvRule.RowFilter = "CATE_CD = 'S' and GRP_CD = 'S01' and NO_CD = '01'";
                    string Id = UtilClass.toStr(dvRule[0]["NO_CD_NM"], "");

                    dvRule.RowFilter = "CATE_CD = 'S' and GRP_CD = 'S01' and NO_CD = '02'";
                    string Pass = UtilClass.toStr(dvRule[0]["NO_CD_NM"], "");

                    dvRule.RowFilter = "CATE_CD = 'S' and GRP_CD = 'S01' and NO_CD = '03'";
                    string ServerIP = UtilClass.toStr(dvRule[0]["NO_CD_NM"], "");

                    dvRule.RowFilter = "CATE_CD = 'S' and GRP_CD = 'S01' and NO_CD = '04'";
                    int iServerPort = UtilClass.toInt(dvRule[0]["NO_CD_NM"], 0);

                    SmtpSocketClient client = new SmtpSocketClient();
                    client.Host = ServerIP;
                    client.Port = iServerPort;
                    // Uses TLS with Base64 login authentication and the stored credentials.
                    client.SslType = SslMode.Tls;
                    client.User = Id;
                    client.Password = Pass;
                    client.AuthenticationMode = AuthenticationType.Base64;

                    // Runs once sending finishes: it restores the cursor, then reports an error,
                    // or confirms success only when the send was not cancelled.
                    client.SendCompleted += (sendere, ee) =>
                    {
                        theMessage.Dispose();                   // 첨부를 닫고 임시 PDF를 지운다
                        System.IO.File.Delete(attachFileName);
                        this.Cursor = Cursors.Arrow;
                        if (ee.UserState != null) Console.Out.WriteLine(ee.UserState.ToString());

                        if (ee.Error != null) MessageBox.Show(ee.Error.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        else
                        {
                            if (!ee.Cancelled)
                            {
                                MessageBox.Show("메일 발송 완료.", "메일", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                    };

                    // The wait cursor stays on until SendCompleted, or the catch below, resets it.
                    client.SendMail(theMessage);
                }
                catch (Exception ex)
                {
                    // Any exception from composing, exporting or configuring restores the cursor
                    // and shows the exception text.
                    this.Cursor = Cursors.Arrow;
                    MessageBox.Show(ex.Message);
                }
            };

            //팩스발송
            simpleButton_Fax.Click += (sender, e) =>
            {
                // Confirmation only; on Yes the form closes with m_SendType "FAX".
                if (MessageBox.Show("팩스를 전송하시겠습니까?", "팩스 발송", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }
                else
                {
                    m_SendType = "FAX";
                    this.DialogResult = DialogResult.Yes;
                    this.Close();
                    return;
                }
            };
        }

        /// <summary>
        /// Assigns the report as the viewer's DocumentSource, which is the source the print, setup,
        /// PDF, Excel and mail handlers inspect.
        /// </summary>
        public void SetH1Report(XtraReport report)
        {
            documentViewer_Preview.DocumentSource = report;
        }

        /// <summary>
        /// Builds a MIME encoded word "=?charset?B?base64?=" from the UTF-8 bytes; BodyName
        /// lowercased gives "utf-8", so a name with bytes 41 42 becomes =?utf-8?B?QUI=?= when the
        /// encoder emits standard Base64.
        /// </summary>
        private string getEncodeDisplayName(string str)
        {
            Encoding encoder = Encoding.UTF8;
            string strEncoding = encoder.BodyName.ToLower();
            return "=?" + strEncoding + "?B?" + TransferEncoder.ToBase64(encoder.GetBytes(str)) + "?=";
        }

        /// <summary>
        /// Exposed in the designer under the listed category; its default of false matches what the
        /// constructor sets.
        /// </summary>
        [DisplayName("H1 출력물 다중 발송여부"),
         Browsable(true),
         Category("H1 속성"),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
         DefaultValue(false),
         Description("페이지별로 발송할지 여부")]
        public bool H1MultiMainSeld
        {
            get
            {
                return m_MultiSend;
            }
            set
            {
                m_MultiSend = value;
            }
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container when disposing, then lets the base form release the
        /// rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up the designer layout: a 54-pixel toolbar panel docked at the top with the buttons
        /// in tab order, the viewer filling the rest, and repository editors with right-aligned
        /// numeric masks n0 to n4, a date editor and a centred check editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommonPreview));
            this.documentViewer_Preview = new DevExpress.XtraPrinting.Preview.DocumentViewer();
            this.panelControl4 = new DevExpress.XtraEditors.PanelControl();
            this.simpleButton_Open = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Save = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Close = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Fax = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Mail = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Excel = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_PDF = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_ZoomOut = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_ZoomIn = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_PrintSetup = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Print = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_Repository_N0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_Repository_N1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_Repository_N2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_Repository_N3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_Repository_N4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_Repository_DT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_Repository_DT.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_Repository_CheckYN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_GridPopupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl4)).BeginInit();
            this.panelControl4.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Repository
            // 
            this.m_Repository.Items.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.m_Repository_N0,
            this.m_Repository_N1,
            this.m_Repository_N2,
            this.m_Repository_N3,
            this.m_Repository_N4,
            this.m_Repository_DT,
            this.m_Repository_CheckYN});
            // 
            // m_Repository_N0
            // 
            this.m_Repository_N0.Appearance.Options.UseTextOptions = true;
            this.m_Repository_N0.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.m_Repository_N0.AppearanceFocused.Options.UseTextOptions = true;
            this.m_Repository_N0.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.m_Repository_N0.Mask.EditMask = "n0";
            this.m_Repository_N0.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            // 
            // m_Repository_N1
            // 
            this.m_Repository_N1.Appearance.Options.UseTextOptions = true;
            this.m_Repository_N1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.m_Repository_N1.AppearanceFocused.Options.UseTextOptions = true;
            this.m_Repository_N1.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.m_Repository_N1.Mask.EditMask = "n1";
            this.m_Repository_N1.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            // 
            // m_Repository_N2
            // 
            this.m_Repository_N2.Appearance.Options.UseTextOptions = true;
            this.m_Repository_N2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.m_Repository_N2.AppearanceFocused.Options.UseTextOptions = true;
            this.m_Repository_N2.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.m_Repository_N2.Mask.EditMask = "n2";
            this.m_Repository_N2.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            // 
            // m_Repository_N3
            // 
            this.m_Repository_N3.Appearance.Options.UseTextOptions = true;
            this.m_Repository_N3.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.m_Repository_N3.AppearanceFocused.Options.UseTextOptions = true;
            this.m_Repository_N3.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.m_Repository_N3.Mask.EditMask = "n3";
            this.m_Repository_N3.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            // 
            // m_Repository_N4
            // 
            this.m_Repository_N4.Appearance.Options.UseTextOptions = true;
            this.m_Repository_N4.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.m_Repository_N4.AppearanceFocused.Options.UseTextOptions = true;
            this.m_Repository_N4.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.m_Repository_N4.Mask.EditMask = "n4";
            this.m_Repository_N4.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            // 
            // m_Repository_DT
            // 
            this.m_Repository_DT.AppearanceDropDown.Options.UseTextOptions = true;
            this.m_Repository_DT.AppearanceDropDown.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.m_Repository_DT.AppearanceFocused.Options.UseTextOptions = true;
            this.m_Repository_DT.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.m_Repository_DT.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTimeAdvancingCaret;
            // 
            // m_Repository_CheckYN
            // 
            this.m_Repository_CheckYN.Appearance.Options.UseTextOptions = true;
            this.m_Repository_CheckYN.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.m_Repository_CheckYN.AppearanceFocused.Options.UseTextOptions = true;
            this.m_Repository_CheckYN.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            // 
            // documentViewer_Preview
            // 
            this.documentViewer_Preview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.documentViewer_Preview.IsMetric = true;
            this.documentViewer_Preview.Location = new System.Drawing.Point(0, 54);
            this.documentViewer_Preview.Name = "documentViewer_Preview";
            this.documentViewer_Preview.Size = new System.Drawing.Size(1615, 834);
            this.documentViewer_Preview.Status = " ";
            this.documentViewer_Preview.TabIndex = 4;
            // 
            // panelControl4
            // 
            this.panelControl4.Appearance.BackColor = System.Drawing.Color.White;
            this.panelControl4.Appearance.Options.UseBackColor = true;
            this.panelControl4.Controls.Add(this.simpleButton_Open);
            this.panelControl4.Controls.Add(this.simpleButton_Save);
            this.panelControl4.Controls.Add(this.simpleButton_Close);
            this.panelControl4.Controls.Add(this.simpleButton_Fax);
            this.panelControl4.Controls.Add(this.simpleButton_Mail);
            this.panelControl4.Controls.Add(this.simpleButton_Excel);
            this.panelControl4.Controls.Add(this.simpleButton_PDF);
            this.panelControl4.Controls.Add(this.simpleButton_ZoomOut);
            this.panelControl4.Controls.Add(this.simpleButton_ZoomIn);
            this.panelControl4.Controls.Add(this.simpleButton_PrintSetup);
            this.panelControl4.Controls.Add(this.simpleButton_Print);
            this.panelControl4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl4.Location = new System.Drawing.Point(0, 0);
            this.panelControl4.Name = "panelControl4";
            this.panelControl4.Size = new System.Drawing.Size(1615, 54);
            this.panelControl4.TabIndex = 5;
            // 
            // simpleButton_Open
            // 
            this.simpleButton_Open.AllowFocus = false;
            this.simpleButton_Open.Appearance.Options.UseFont = true;
            this.simpleButton_Open.Image = ((System.Drawing.Image)(resources.GetObject("simpleButton_Open.Image")));
            this.simpleButton_Open.Location = new System.Drawing.Point(12, 6);
            this.simpleButton_Open.Name = "simpleButton_Open";
            this.simpleButton_Open.Size = new System.Drawing.Size(82, 41);
            this.simpleButton_Open.TabIndex = 0;
            this.simpleButton_Open.Text = "열기";
            // 
            // simpleButton_Save
            // 
            this.simpleButton_Save.AllowFocus = false;
            this.simpleButton_Save.Appearance.Options.UseFont = true;
            this.simpleButton_Save.Image = ((System.Drawing.Image)(resources.GetObject("simpleButton_Save.Image")));
            this.simpleButton_Save.Location = new System.Drawing.Point(98, 6);
            this.simpleButton_Save.Name = "simpleButton_Save";
            this.simpleButton_Save.Size = new System.Drawing.Size(82, 41);
            this.simpleButton_Save.TabIndex = 1;
            this.simpleButton_Save.Text = "저장";
            // 
            // simpleButton_Close
            // 
            this.simpleButton_Close.AllowFocus = false;
            this.simpleButton_Close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButton_Close.Appearance.Options.UseFont = true;
            this.simpleButton_Close.Image = ((System.Drawing.Image)(resources.GetObject("simpleButton_Close.Image")));
            this.simpleButton_Close.Location = new System.Drawing.Point(1519, 6);
            this.simpleButton_Close.Name = "simpleButton_Close";
            this.simpleButton_Close.Size = new System.Drawing.Size(90, 41);
            this.simpleButton_Close.TabIndex = 9;
            this.simpleButton_Close.Text = "닫기";
            // 
            // simpleButton_Fax
            // 
            this.simpleButton_Fax.AllowFocus = false;
            this.simpleButton_Fax.Appearance.Options.UseFont = true;
            this.simpleButton_Fax.Image = ((System.Drawing.Image)(resources.GetObject("simpleButton_Fax.Image")));
            this.simpleButton_Fax.Location = new System.Drawing.Point(831, 6);
            this.simpleButton_Fax.Name = "simpleButton_Fax";
            this.simpleButton_Fax.Size = new System.Drawing.Size(106, 41);
            this.simpleButton_Fax.TabIndex = 9;
            this.simpleButton_Fax.Text = "FAX 발송";
            // 
            // simpleButton_Mail
            // 
            this.simpleButton_Mail.AllowFocus = false;
            this.simpleButton_Mail.Appearance.Options.UseFont = true;
            this.simpleButton_Mail.Image = ((System.Drawing.Image)(resources.GetObject("simpleButton_Mail.Image")));
            this.simpleButton_Mail.Location = new System.Drawing.Point(717, 6);
            this.simpleButton_Mail.Name = "simpleButton_Mail";
            this.simpleButton_Mail.Size = new System.Drawing.Size(106, 41);
            this.simpleButton_Mail.TabIndex = 8;
            this.simpleButton_Mail.Text = "메일발송";
            // 
            // simpleButton_Excel
            // 
            this.simpleButton_Excel.AllowFocus = false;
            this.simpleButton_Excel.Appearance.Options.UseFont = true;
            this.simpleButton_Excel.Image = ((System.Drawing.Image)(resources.GetObject("simpleButton_Excel.Image")));
            this.simpleButton_Excel.Location = new System.Drawing.Point(540, 6);
            this.simpleButton_Excel.Name = "simpleButton_Excel";
            this.simpleButton_Excel.Size = new System.Drawing.Size(82, 41);
            this.simpleButton_Excel.TabIndex = 7;
            this.simpleButton_Excel.Text = "EXCEL";
            // 
            // simpleButton_PDF
            // 
            this.simpleButton_PDF.AllowFocus = false;
            this.simpleButton_PDF.Appearance.Options.UseFont = true;
            this.simpleButton_PDF.Image = ((System.Drawing.Image)(resources.GetObject("simpleButton_PDF.Image")));
            this.simpleButton_PDF.Location = new System.Drawing.Point(629, 6);
            this.simpleButton_PDF.Name = "simpleButton_PDF";
            this.simpleButton_PDF.Size = new System.Drawing.Size(82, 41);
            this.simpleButton_PDF.TabIndex = 6;
            this.simpleButton_PDF.Text = "PDF";
            // 
            // simpleButton_ZoomOut
            // 
            this.simpleButton_ZoomOut.AllowFocus = false;
            this.simpleButton_ZoomOut.Appearance.Options.UseFont = true;
            this.simpleButton_ZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("simpleButton_ZoomOut.Image")));
            this.simpleButton_ZoomOut.Location = new System.Drawing.Point(451, 6);
            this.simpleButton_ZoomOut.Name = "simpleButton_ZoomOut";
            this.simpleButton_ZoomOut.Size = new System.Drawing.Size(82, 41);
            this.simpleButton_ZoomOut.TabIndex = 5;
            this.simpleButton_ZoomOut.Text = "축소";
            // 
            // simpleButton_ZoomIn
            // 
            this.simpleButton_ZoomIn.AllowFocus = false;
            this.simpleButton_ZoomIn.Appearance.Options.UseFont = true;
            this.simpleButton_ZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("simpleButton_ZoomIn.Image")));
            this.simpleButton_ZoomIn.Location = new System.Drawing.Point(363, 6);
            this.simpleButton_ZoomIn.Name = "simpleButton_ZoomIn";
            this.simpleButton_ZoomIn.Size = new System.Drawing.Size(82, 41);
            this.simpleButton_ZoomIn.TabIndex = 4;
            this.simpleButton_ZoomIn.Text = "확대";
            // 
            // simpleButton_PrintSetup
            // 
            this.simpleButton_PrintSetup.AllowFocus = false;
            this.simpleButton_PrintSetup.Appearance.Options.UseFont = true;
            this.simpleButton_PrintSetup.Image = ((System.Drawing.Image)(resources.GetObject("simpleButton_PrintSetup.Image")));
            this.simpleButton_PrintSetup.Location = new System.Drawing.Point(274, 6);
            this.simpleButton_PrintSetup.Name = "simpleButton_PrintSetup";
            this.simpleButton_PrintSetup.Size = new System.Drawing.Size(82, 41);
            this.simpleButton_PrintSetup.TabIndex = 3;
            this.simpleButton_PrintSetup.Text = "프린터";
            // 
            // simpleButton_Print
            // 
            this.simpleButton_Print.AllowFocus = false;
            this.simpleButton_Print.Appearance.Options.UseFont = true;
            this.simpleButton_Print.Image = ((System.Drawing.Image)(resources.GetObject("simpleButton_Print.Image")));
            this.simpleButton_Print.Location = new System.Drawing.Point(185, 6);
            this.simpleButton_Print.Name = "simpleButton_Print";
            this.simpleButton_Print.Size = new System.Drawing.Size(82, 41);
            this.simpleButton_Print.TabIndex = 2;
            this.simpleButton_Print.Text = "출력";
            // 
            // CommonPreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1615, 888);
            this.Controls.Add(this.documentViewer_Preview);
            this.Controls.Add(this.panelControl4);
            this.Name = "CommonPreview";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CommonPreview";
            ((System.ComponentModel.ISupportInitialize)(this.m_Repository_N0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_Repository_N1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_Repository_N2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_Repository_N3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_Repository_N4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_Repository_DT.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_Repository_DT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_Repository_CheckYN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_GridPopupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl4)).EndInit();
            this.panelControl4.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shows whatever document is currently assigned, either a report via SetH1Report or a
        /// printing system from showPreview.
        /// </summary>
        private DevExpress.XtraPrinting.Preview.DocumentViewer documentViewer_Preview;
        private DevExpress.XtraEditors.PanelControl panelControl4;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Open;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Save;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Close;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Mail;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Excel;
        private DevExpress.XtraEditors.SimpleButton simpleButton_PDF;
        private DevExpress.XtraEditors.SimpleButton simpleButton_ZoomOut;
        private DevExpress.XtraEditors.SimpleButton simpleButton_ZoomIn;
        private DevExpress.XtraEditors.SimpleButton simpleButton_PrintSetup;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Print;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Fax;
    }
}
