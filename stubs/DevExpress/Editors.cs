// Stand-in for the suite's editors (DevExpress.XtraEditors and its Controls, Mask and Repository
// namespaces), written from PublicLib's callers on plain System.Windows.Forms controls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>The font that new stand-in controls take.</summary>
    public static class WindowsFormsSettings
    {
        public static Font DefaultFont { get; set; } = new Font("Tahoma", 9);
    }

    public class XtraForm : Form
    {
        public XtraForm() { Font = WindowsFormsSettings.DefaultFont; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public void BeginInit() { }
        /// <summary>
        /// Appearance.BackColor reaches the panel only in EndInit, and later changes to it are not
        /// shown. DevExpress applies appearance changes to the control as they are made.
        /// </summary>
        public void EndInit() { if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor; }
    }

    public class SplitGroupPanel : Panel { }

    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    public class LabelControl : Label
    {
        /// <summary>
        /// This Appearance is never applied to the label. In DevExpress, its colours and font
        /// change how the label is drawn.
        /// </summary>
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public LabelAutoSizeMode AutoSizeMode { get; set; }
    }

    public class SimpleButton : Button
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public SimpleButton() { ImageAlign = ContentAlignment.MiddleLeft; TextImageRelation = TextImageRelation.ImageBeforeText; }
        public bool AllowFocus
        {
            get { return GetStyle(ControlStyles.Selectable); }
            set { SetStyle(ControlStyles.Selectable, value); }
        }
    }

    public class BaseEdit : UserControl
    {
        public event EventHandler EditValueChanged;
        protected virtual void OnEditValueChanged() { EditValueChanged?.Invoke(this, EventArgs.Empty); }
        [Bindable(true)]
        public virtual object EditValue { get; set; }
    }

    /// <summary>A text box; Up and Down raise Spin, and the null-value prompt shows while empty.</summary>
    public class TextEdit : BaseEdit
    {
        protected readonly TextBox m_Box = new TextBox();
        readonly Label m_Prompt = new Label();
        RepositoryItemTextEdit m_Properties;
        public event SpinEventHandler Spin;

        public TextEdit()
        {
            m_Box.Dock = DockStyle.Fill;
            m_Box.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            m_Prompt.ForeColor = Color.Gray;
            m_Prompt.BackColor = SystemColors.Window;
            m_Prompt.Location = new Point(3, 3);
            m_Prompt.AutoSize = true;
            m_Prompt.Visible = false;
            m_Prompt.Click += (s, e) => m_Box.Focus();
            Controls.Add(m_Prompt);
            Controls.Add(m_Box);
            Height = m_Box.PreferredHeight;
            Font = WindowsFormsSettings.DefaultFont;
            m_Box.TextChanged += (s, e) => { ShowPrompt(); OnTextChanged(e); OnEditValueChanged(); };
            m_Box.KeyPress += (s, e) => OnKeyPress(e);
            m_Box.KeyUp += (s, e) => OnKeyUp(e);
            m_Box.Enter += (s, e) => ShowPrompt();
            m_Box.Leave += (s, e) => ShowPrompt();
            // Only the Up and Down keys raise Spin in this stub. DevExpress also raises Spin when
            // the mouse wheel turns over the editor.
            m_Box.KeyDown += (s, e) =>
            {
                OnKeyDown(e);
                if (!e.Handled && (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down) && Spin != null)
                {
                    SpinEventArgs se = new SpinEventArgs(e.KeyCode == Keys.Up);
                    Spin(this, se);
                    e.Handled = se.Handled;
                }
            };
        }

        public RepositoryItemTextEdit Properties
        {
            get
            {
                if (m_Properties == null)
                {
                    m_Properties = CreateProperties();
                    m_Properties.Changed += (s, e) => ShowPrompt();
                }
                return m_Properties;
            }
        }

        protected virtual RepositoryItemTextEdit CreateProperties() { return new RepositoryItemTextEdit(); }

        void ShowPrompt()
        {
            m_Prompt.Text = Properties.NullValuePrompt;
            m_Prompt.Visible = m_Box.Text.Length == 0 && !string.IsNullOrEmpty(m_Prompt.Text) && !m_Box.Focused;
            if (m_Prompt.Visible) m_Prompt.BringToFront();
        }

        public TextBox InnerTextBox { get { return m_Box; } }

        [Bindable(true)]
        public override string Text
        {
            get { return m_Box.Text; }
            set { m_Box.Text = value ?? ""; }
        }

        public override object EditValue
        {
            get { return m_Box.Text.Length == 0 ? null : m_Box.Text; }
            set { m_Box.Text = value == null || value is DBNull ? "" : Convert.ToString(value); }
        }

        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); m_Box.Font = Font; m_Prompt.Font = Font; }
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); m_Box.Focus(); }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit() { m_Box.Multiline = true; m_Box.ScrollBars = ScrollBars.Vertical; m_Box.AcceptsReturn = true; }
    }

    /// <summary>
    /// These three are plain text boxes with no drop-down list or picker, unlike the DevExpress
    /// editors of the same names.
    /// </summary>
    public class ComboBoxEdit : TextEdit { }
    public class LookUpEdit : TextEdit { }
    public class TimeEdit : TextEdit { }

    /// <summary>
    /// This editor has no drop-down calendar, and the Buttons of its properties are never shown,
    /// unlike DevExpress's DateEdit.
    /// </summary>
    public class DateEdit : TextEdit
    {
        public override object EditValue
        {
            get { DateTime d; return DateTime.TryParse(m_Box.Text, out d) ? (object)d : null; }
            set { m_Box.Text = value is DateTime ? ((DateTime)value).ToString("d") : (value == null || value is DBNull ? "" : Convert.ToString(value)); }
        }
        protected override RepositoryItemTextEdit CreateProperties() { return new RepositoryItemDateEdit(); }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public delegate void SpinEventHandler(object sender, SpinEventArgs e);

    public class SpinEventArgs : EventArgs
    {
        public SpinEventArgs(bool isSpinUp) { IsSpinUp = isSpinUp; }
        public bool IsSpinUp { get; private set; }
        public bool Handled { get; set; }
    }

    public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, Ellipsis, Combo, Delete, OK, Plus, Minus }
    public enum StyleIndeterminate { Unchecked, Checked, Grayed, Inactive }
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; set; }
    }

    public class EditorButtonCollection : List<EditorButton> { }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, DateTime, DateTimeAdvancingCaret, Numeric, RegEx, Regular, Simple, Custom }

    public class MaskProperties
    {
        public string EditMask { get; set; } = "";
        public MaskType MaskType { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        public event EventHandler Changed;
        protected void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }
        public string Name { get; set; }
        public bool AutoHeight { get; set; } = true;
        public BorderStyles BorderStyle { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
        public void BeginInit() { }
        public void EndInit() { OnChanged(); }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        string m_NullValuePrompt = "";
        /// <summary>
        /// The mask is stored but never applied to typing. DevExpress restricts and formats input
        /// by EditMask and MaskType.
        /// </summary>
        public DevExpress.XtraEditors.Mask.MaskProperties Mask { get; } = new DevExpress.XtraEditors.Mask.MaskProperties();
        public string NullValuePrompt { get { return m_NullValuePrompt; } set { m_NullValuePrompt = value; OnChanged(); } }
        public bool NullValuePromptShowForEmptyValue { get; set; }
    }

    public class RepositoryItemDateEdit : RepositoryItemTextEdit
    {
        public bool AllowMouseWheel { get; set; } = true;
        public DefaultBoolean AllowNullInput { get; set; } = DefaultBoolean.Default;
        public AppearanceObject AppearanceDropDown { get; } = new AppearanceObject();
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public RepositoryItem CalendarTimeProperties { get; } = new RepositoryItem();
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;
        public string DisplayValueChecked { get; set; }
        public string DisplayValueUnchecked { get; set; }
        public StyleIndeterminate NullStyle { get; set; }
    }

    public class RepositoryItemCollection : List<RepositoryItem> { }

    public class PersistentRepository : Component
    {
        public RepositoryItemCollection Items { get; } = new RepositoryItemCollection();
    }
}
