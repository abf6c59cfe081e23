/*
 * Collects a sender, name, subject, body and recipient list for a mail, and closes with
 * DialogResult.Yes only when a sender and at least one recipient are given. Confirming first adds
 * any address still typed in the input box, so that address counts toward the check. Cancel or
 * Escape closes with DialogResult.Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace PublicLib
{
    /// <summary>
    /// 메일 발송 화면: 보내는 사람, 이름, 제목, 내용, 받는 사람 목록. 확인은 DialogResult.Yes를 돌려준다.
    /// </summary>
    public class EMailForm : XtraForm
    {
        public TextEdit textEdit_Subject;
        public TextEdit textEdit_Sender;
        public TextEdit textEdit_SenderName;
        public TextEdit textEdit_TO;
        public MemoEdit memoEdit_Contents;
        public ListView listView_TO;
        private LabelControl labelControl_Sender;
        private LabelControl labelControl_SenderName;
        private LabelControl labelControl_Subject;
        private LabelControl labelControl_TO;
        private LabelControl labelControl_Contents;
        private SimpleButton simpleButton_ADD;
        private SimpleButton simpleButton_YES;
        private SimpleButton simpleButton_CANCEL;

        public EMailForm()
        {
            InitializeComponent();

            // 받는 사람 추가 (버튼 또는 입력창에서 Enter)
            simpleButton_ADD.Click += (sender, e) => AddProc();
            textEdit_TO.KeyPress += (sender, e) =>
            {
                if (e.KeyChar == 13)
                {
                    AddProc();
                    // Marking the key handled keeps the Enter from reaching the text box after the
                    // address has moved to the list.
                    e.Handled = true;
                }
            };

            // 받는 사람 삭제
            listView_TO.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Delete)
                {
                    foreach (ListViewItem item in listView_TO.SelectedItems) listView_TO.Items.Remove(item);
                }
            };

            //확인버튼 클릭 이벤트
            simpleButton_YES.Click += (sender, e) =>
            {
                AddProc();
                // The sender is checked after trimming; name, subject and body may stay empty.
                if (textEdit_Sender.Text.Trim().Equals("") || listView_TO.Items.Count < 1)
                {
                    MessageBox.Show("보내는 사람과 받는 사람을 입력하십시오.");
                    return;
                }
                DialogResult = DialogResult.Yes;
                Close();
            };
        }

        /// <summary>
        /// Trims the typed address, ignores a blank one and clears the box after adding; the same
        /// address can be added more than once.
        /// </summary>
        void AddProc()
        {
            string address = textEdit_TO.Text.Trim();
            if (address.Equals("")) return;

            listView_TO.Items.Add(address);
            textEdit_TO.Text = "";
        }

        private void InitializeComponent()
        {
            textEdit_Sender = new TextEdit();
            textEdit_SenderName = new TextEdit();
            textEdit_Subject = new TextEdit();
            textEdit_TO = new TextEdit();
            memoEdit_Contents = new MemoEdit();
            listView_TO = new ListView();
            labelControl_Sender = new LabelControl();
            labelControl_SenderName = new LabelControl();
            labelControl_Subject = new LabelControl();
            labelControl_TO = new LabelControl();
            labelControl_Contents = new LabelControl();
            simpleButton_ADD = new SimpleButton();
            simpleButton_YES = new SimpleButton();
            simpleButton_CANCEL = new SimpleButton();
            this.SuspendLayout();
            //
            // labelControl_Sender
            //
            labelControl_Sender.Location = new Point(12, 15);
            labelControl_Sender.Name = "labelControl_Sender";
            labelControl_Sender.Size = new Size(80, 20);
            labelControl_Sender.Text = "보내는 사람";
            //
            // textEdit_Sender
            //
            textEdit_Sender.Location = new Point(100, 12);
            textEdit_Sender.Name = "textEdit_Sender";
            textEdit_Sender.Size = new Size(200, 23);
            textEdit_Sender.TabIndex = 0;
            //
            // labelControl_SenderName
            //
            labelControl_SenderName.Location = new Point(310, 15);
            labelControl_SenderName.Name = "labelControl_SenderName";
            labelControl_SenderName.Size = new Size(40, 20);
            labelControl_SenderName.Text = "이름";
            //
            // textEdit_SenderName
            //
            textEdit_SenderName.Location = new Point(350, 12);
            textEdit_SenderName.Name = "textEdit_SenderName";
            textEdit_SenderName.Size = new Size(142, 23);
            textEdit_SenderName.TabIndex = 1;
            //
            // labelControl_TO
            //
            labelControl_TO.Location = new Point(12, 44);
            labelControl_TO.Name = "labelControl_TO";
            labelControl_TO.Size = new Size(80, 20);
            labelControl_TO.Text = "받는 사람";
            //
            // textEdit_TO
            //
            textEdit_TO.Location = new Point(100, 41);
            textEdit_TO.Name = "textEdit_TO";
            textEdit_TO.Size = new Size(320, 23);
            textEdit_TO.TabIndex = 2;
            //
            // simpleButton_ADD
            //
            simpleButton_ADD.Location = new Point(426, 40);
            simpleButton_ADD.Name = "simpleButton_ADD";
            simpleButton_ADD.Size = new Size(66, 25);
            simpleButton_ADD.TabIndex = 3;
            simpleButton_ADD.Text = "추가";
            //
            // listView_TO
            //
            listView_TO.Location = new Point(100, 70);
            listView_TO.Name = "listView_TO";
            listView_TO.Size = new Size(392, 70);
            listView_TO.TabIndex = 4;
            listView_TO.View = View.List;
            //
            // labelControl_Subject
            //
            labelControl_Subject.Location = new Point(12, 152);
            labelControl_Subject.Name = "labelControl_Subject";
            labelControl_Subject.Size = new Size(80, 20);
            labelControl_Subject.Text = "제목";
            //
            // textEdit_Subject
            //
            textEdit_Subject.Location = new Point(100, 149);
            textEdit_Subject.Name = "textEdit_Subject";
            textEdit_Subject.Size = new Size(392, 23);
            textEdit_Subject.TabIndex = 5;
            //
            // labelControl_Contents
            //
            labelControl_Contents.Location = new Point(12, 181);
            labelControl_Contents.Name = "labelControl_Contents";
            labelControl_Contents.Size = new Size(80, 20);
            labelControl_Contents.Text = "내용";
            //
            // memoEdit_Contents
            //
            memoEdit_Contents.Location = new Point(100, 178);
            memoEdit_Contents.Name = "memoEdit_Contents";
            memoEdit_Contents.Size = new Size(392, 140);
            memoEdit_Contents.TabIndex = 6;
            //
            // simpleButton_YES
            //
            simpleButton_YES.Location = new Point(346, 328);
            simpleButton_YES.Name = "simpleButton_YES";
            simpleButton_YES.Size = new Size(70, 27);
            simpleButton_YES.TabIndex = 7;
            simpleButton_YES.Text = "확인";
            //
            // simpleButton_CANCEL
            //
            simpleButton_CANCEL.DialogResult = DialogResult.Cancel;
            simpleButton_CANCEL.Location = new Point(422, 328);
            simpleButton_CANCEL.Name = "simpleButton_CANCEL";
            simpleButton_CANCEL.Size = new Size(70, 27);
            simpleButton_CANCEL.TabIndex = 8;
            simpleButton_CANCEL.Text = "취소";
            //
            // EMailForm
            //
            this.CancelButton = simpleButton_CANCEL;
            this.ClientSize = new Size(504, 367);
            this.Controls.Add(labelControl_Sender);
            this.Controls.Add(textEdit_Sender);
            this.Controls.Add(labelControl_SenderName);
            this.Controls.Add(textEdit_SenderName);
            this.Controls.Add(labelControl_TO);
            this.Controls.Add(textEdit_TO);
            this.Controls.Add(simpleButton_ADD);
            this.Controls.Add(listView_TO);
            this.Controls.Add(labelControl_Subject);
            this.Controls.Add(textEdit_Subject);
            this.Controls.Add(labelControl_Contents);
            this.Controls.Add(memoEdit_Contents);
            this.Controls.Add(simpleButton_YES);
            this.Controls.Add(simpleButton_CANCEL);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EMailForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "메일 발송";
            this.ResumeLayout(false);
        }
    }
}
