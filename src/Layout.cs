/*
 * Holds process-wide static settings and a per-user key/value store, computes lowercase hex MD5
 * digests of files, and translates UI text by filtering a shared DataView of language rows.
 * LangClass builds its lookup key from a form's type namespace, the form's Name, and an id taken
 * from a control Tag or a grid column FieldName, and falls back to a default text. While
 * ConstClass._LOCALE_MODE is false, every lookup returns that default and the locale setters
 * return at once. MainClass loads a menu form from a DLL read into memory, restores saved grid
 * layouts into its views, translates it, and shows it maximized as an MDI child. Layout loading
 * and saving are virtual hooks that do nothing in this base class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Skins;
using DevExpress.LookAndFeel;
using System.Drawing;
using System.Data;

namespace PublicLib
{
    /// <summary>
    /// Mutable global state shared by the whole process. LangClass and MainClass read _LOCALE_MODE,
    /// _LOCALE, _RUN_PATH, _MODULE_PATH, _DEBUG_MODE and _DEBUG_LIST from here.
    /// </summary>
    public static class ConstClass
    {
        public const string _REGISTRY_PATH = @"Software\H1";
        public static MainClass _MAIN = null;
        public static DataTable _DATA = null;
        /// <summary>
        /// When true, runWorkForm loads a menu DLL from _MODULE_PATH instead of _RUN_PATH, but only
        /// for menu files listed in _DEBUG_LIST.
        /// </summary>
        public static bool _DEBUG_MODE = false;
        /// <summary>
        /// Master switch for translation. While it is false, every LangClass.GetString overload
        /// returns its default, and SetH1Language and SetH1Locale do nothing.
        /// </summary>
        public static bool _LOCALE_MODE = false;
        public static Microsoft.Win32.RegistryKey _REG = null;
        public static FileHashCalc _MD5 = null;
        /// <summary>
        /// Created on first use by either accessor below, so neither one meets a null table.
        /// </summary>
        public static Hashtable _USER_INFO = null;
        /// <summary>
        /// Upserts a value. Removing an existing key first avoids the ArgumentException that
        /// Hashtable.Add throws on a duplicate key, so the last write wins. A null key makes the
        /// Hashtable throw ArgumentNullException.
        /// </summary>
        public static void _ADD_USER_INFO(string key, object value)
        {
            if (ConstClass._USER_INFO == null)
            {
                ConstClass._USER_INFO = new Hashtable();
            }

            if (ConstClass._USER_INFO.ContainsKey(key))
            {
                ConstClass._USER_INFO.Remove(key);
            }

            ConstClass._USER_INFO.Add(key, value);
        }

        /// <summary>
        /// Returns null both for a missing key and for a key stored with a null value, so callers
        /// cannot tell the two apart.
        /// </summary>
        public static object _GET_USER_INFO(string key)
        {
            if (ConstClass._USER_INFO == null)
            {
                ConstClass._USER_INFO = new Hashtable();
            }

            if (ConstClass._USER_INFO.ContainsKey(key))
            {
                return ConstClass._USER_INFO[key];
            }

            return null;
        }
        /// <summary>
        /// Culture name set by SetH1Language. The two shorter GetString overloads use it as their
        /// locale.
        /// </summary>
        public static string _LOCALE = "";
        /// <summary>
        /// These five flags are recomputed together by SetH1Language from the locale. _IS_KOR also
        /// picks the default font there.
        /// </summary>
        public static bool _IS_KOR = false;
        public static bool _IS_VN = false;
        public static bool _IS_IND = false;
        public static bool _IS_CN = false;
        public static bool _IS_ENG = false;
        public static bool _IS_CLOSING = false;
        public static string _REMOTE_URL = "";
        public static string _RUN_PATH = "";
        public static string _MODULE_PATH = "";
        /// <summary>
        /// Evaluated once, when the type is initialised, from the system temp directory.
        /// </summary>
        public static string _TEMP_PATH = System.IO.Path.GetTempPath();
        public static string _TEMP_FILE_HEADER = "";

        public static string _SMS_ID = "";
        public static string _SMS_KEY = "";
        public static string _SMS_FROM = "";

        public static string _DEFAULT_URL = "";

        public static string _FILE_URL = "";

        /// <summary>
        /// Application start folder with a trailing backslash, so a file name can be appended
        /// directly.
        /// </summary>
        public static string _PATH = Application.StartupPath + "\\";
        public static string _HTTP = "HTTP://";
        public static string _UPLOAD_ASP = "";
        public static string _DEPLOY_URL = "";
        public static string _SERVICE_URL = "";      
        public static string _UPDATE_SERVICE = "";
        public static string _USER = "";
        public static string _COMMON_MSG_1 = "";

        public static string _COMP_CD = "";
        public static string _COMP_NM = "";
        public static string _USR_COMP_CD = "";
        public static string _USR_ID = "";
        public static string _USR_NM = "";
        public static string _USR_IMAGE_FILE = "";

        public static bool _ADMIN_YN = false;
        
        public static List<string> _DEBUG_LIST = null;

        public static string _PC_NM = "";
        public static string _IP = "";
        public static string _MAC = "";
    }

    /// <summary>
    /// Hashes a file's contents with MD5 and returns 32 lowercase hex characters.
    /// </summary>
    public class FileHashCalc
    {
        /// <summary>
        /// Opens the file read-only. FileStream throws if the file is missing or cannot be opened,
        /// and the using blocks release the stream and the hash object either way.
        /// </summary>
        public String MD5CalcFile(String filepath)
        {
            using (FileStream file = new FileStream(filepath, FileMode.Open, FileAccess.Read))
            {
                using (var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider())
                {
                    byte[] retVal = md5.ComputeHash(file);

                    return ByteArrayToString(retVal);
                }
            }
        }
        /// <summary>
        /// Each byte becomes two uppercase hex digits through "X2", and then the whole string is
        /// lower-cased. For example, bytes 0x0A, 0xFF give "0AFF" and then "0aff". The builder's
        /// capacity is preset to twice the byte count.
        /// </summary>
        private String ByteArrayToString(byte[] input)
        {

            var sBuilder = new StringBuilder(input.Length * 2);

            for (int i = 0; i < input.Length; i++)
            {
                sBuilder.Append(input[i].ToString("X2"));
            }

            return sBuilder.ToString().ToLower();
        }
    }

    /// <summary>
    /// Replaces selected built-in grid texts with entries from the shared translation table under
    /// the COMMON file and class. These are the column and band chooser captions and hints, the
    /// group panel text, the find panel buttons and prompt, and Yes/Cancel.
    /// </summary>
    public class H1GridLocalizer : DevExpress.XtraGrid.Localization.GridLocalizer
    {
        /// <summary>
        /// Each handled id calls the three-argument GetString with an empty default. When locale
        /// mode is off or no row matches, the result is an empty string rather than the DevExpress
        /// built-in text. Only ids not listed here fall through to the base localizer.
        /// </summary>
        public override string GetLocalizedString(DevExpress.XtraGrid.Localization.GridStringId id)
        {
            switch (id)
            {
                case DevExpress.XtraGrid.Localization.GridStringId.CustomizationCaption:
                    return LangClass.GetString("COMMON", "COMMON", "GRID_COLUMN_CHOOSER");
                case DevExpress.XtraGrid.Localization.GridStringId.CustomizationColumns:
                    return LangClass.GetString("COMMON", "COMMON", "GRID_COLUMN");
                case DevExpress.XtraGrid.Localization.GridStringId.CustomizationBands:
                    return LangClass.GetString("COMMON", "COMMON", "GRID_BAND");
                case DevExpress.XtraGrid.Localization.GridStringId.GroupPanelText:
                    return LangClass.GetString("COMMON", "COMMON", "GRID_GROUP_PANEL_TEXT");
                case DevExpress.XtraGrid.Localization.GridStringId.CustomizationFormBandHint:
                    return LangClass.GetString("COMMON", "COMMON", "BAND_CHOOSER_HINT");
                case DevExpress.XtraGrid.Localization.GridStringId.CustomizationFormColumnHint:
                    return LangClass.GetString("COMMON", "COMMON", "COLUMN_CHOOSER_HINT");
                case DevExpress.XtraGrid.Localization.GridStringId.Yes:
                    return LangClass.GetString("COMMON", "COMMON", "YES");
                case DevExpress.XtraGrid.Localization.GridStringId.Cancel:
                    return LangClass.GetString("COMMON", "COMMON", "CANCEL");
                case DevExpress.XtraGrid.Localization.GridStringId.FindControlFindButton:
                    return LangClass.GetString("COMMON", "COMMON", "FIND");
                case DevExpress.XtraGrid.Localization.GridStringId.FindControlClearButton:
                    return LangClass.GetString("COMMON", "COMMON", "CLEAR");
                case DevExpress.XtraGrid.Localization.GridStringId.FindNullPrompt:
                    return LangClass.GetString("COMMON", "COMMON", "GRID_FIND_PANEL_MSG");
                default:
                    break;
            }
            return base.GetLocalizedString(id);
        }

    }

    public static class LangClass
    {
        /// <summary>
        /// Culture names for the five supported languages. GetString and SetH1Language compare
        /// against the same literals directly, so assigning a different value to these fields does
        /// not change which locale is matched.
        /// </summary>
        public static string _KOR = "ko-KR";
        public static string _VN = "vi-VN";
        public static string _IND = "id-ID";
        public static string _CN = "zh-CN";
        public static string _ENG = "en-US";

        /// <summary>
        /// Shared view over the translation table. It must be assigned before any lookup while
        /// locale mode is on. Each lookup overwrites RowFilter, so the filter left on the view is
        /// whatever the last lookup set.
        /// </summary>
        public static System.Data.DataView _VIEW = null;

        /// <summary>
        /// Uses the form's type namespace as the menu file and the form's Name (not its class name)
        /// as the menu class, then looks up with the current locale.
        /// </summary>
        public static string GetString(DevExpress.XtraEditors.XtraForm form, string lang_id, string def = "")
        {
            if (!ConstClass._LOCALE_MODE) return def;

            Type type = form.GetType();
            string MENU_FILE = type.Namespace;
            string MENU_CLASS = form.Name;

            return GetString(ConstClass._LOCALE, MENU_FILE, MENU_CLASS, lang_id, def);
        }

        public static string GetString(string menu_file, string menu_class, string lang_id, string def = "")
        {
            if (!ConstClass._LOCALE_MODE) return def;

            return GetString(ConstClass._LOCALE, menu_file, menu_class, lang_id, def);
        }

        /// <summary>
        /// Core lookup. The filter matches rows whose file is this file or COMMON, whose class is
        /// this class or COMMON, and whose LANG_ID is exactly lang_id. For example, id "BTN_SAVE"
        /// matches both a row under this file/class and a row under COMMON/COMMON. When several
        /// rows match, the first in the view's current order wins, so a specific row does not
        /// necessarily take precedence over a COMMON one.
        /// </summary>
        public static string GetString(string locale, string menu_file, string menu_class, string lang_id, string def = "")
        {
            if (!ConstClass._LOCALE_MODE) return def;

            // Each value is quoted after doubling its single quotes, so a name containing an
            // apostrophe does not break the filter expression.
            _VIEW.RowFilter = "(MENU_FILE = '" + EscapeFilter(menu_file) + "' or MENU_FILE = 'COMMON') and (MENU_CLASS = '" + EscapeFilter(menu_class) + "' or MENU_CLASS = 'COMMON') and LANG_ID = '" + EscapeFilter(lang_id) + "'";
            if (_VIEW.Count > 0)
            {
                // The locale chooses which language column to read, through toStr with an empty
                // fallback. An unrecognised locale returns def even when a matching row exists.
                if (UtilClass.isEqual(locale, "ko-KR"))
                {
                    return UtilClass.toStr(_VIEW[0]["LANG_KOR"], "");
                }
                else if (UtilClass.isEqual(locale, "vi-VN"))
                {
                    return UtilClass.toStr(_VIEW[0]["LANG_VN"], "");
                }
                else if (UtilClass.isEqual(locale, "id-ID"))
                {
                    return UtilClass.toStr(_VIEW[0]["LANG_IND"], "");
                }
                else if (UtilClass.isEqual(locale, "zh-CN"))
                {
                    return UtilClass.toStr(_VIEW[0]["LANG_CN"], "");
                }
                else if (UtilClass.isEqual(locale, "en-US"))
                {
                    return UtilClass.toStr(_VIEW[0]["LANG_ENG"], "");
                }
                else
                {
                    return def;
                }
            }
            else
            {
                return def;
            }
        }

        /// <summary>
        /// Doubles each single quote, which is the escape DataView filter syntax uses inside quoted
        /// literals. A null value stays null.
        /// </summary>
        private static string EscapeFilter(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Steps run in order: the global locale and flags first, then the thread cultures and
        /// default fonts, and the form last. The form's lookups read ConstClass._LOCALE, so it must
        /// already hold the new value.
        /// </summary>
        public static void SetH1Language(string locale, DevExpress.XtraEditors.XtraForm form)
        {
            if (!ConstClass._LOCALE_MODE) return;

            ConstClass._LOCALE = locale;
            ConstClass._IS_KOR = UtilClass.isEqual("ko-KR", locale);
            ConstClass._IS_VN = UtilClass.isEqual("vi-VN", locale);
            ConstClass._IS_IND = UtilClass.isEqual("id-ID", locale);
            ConstClass._IS_CN = UtilClass.isEqual("zh-CN", locale);
            ConstClass._IS_ENG = UtilClass.isEqual("en-US", locale);
            // CultureInfo throws CultureNotFoundException for a name .NET does not recognise. That
            // happens after the locale fields above are updated but before the fonts or the form
            // change.
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(locale);
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            System.Threading.Thread.CurrentThread.CurrentUICulture = ci;

            // The Korean locale gets a Korean font and every other locale gets Tahoma, all at 9
            // points. The font is applied to the editor default and to the Control, Window, Empty
            // and AppearanceObject defaults, so controls created afterwards pick it up.
            DevExpress.XtraEditors.WindowsFormsSettings.DefaultFont = new Font(ConstClass._IS_KOR ? @"굴림체" : "Tahoma", 9);
            DevExpress.Utils.AppearanceDefault.Control.Font = new Font(ConstClass._IS_KOR ? @"굴림체" : "Tahoma", 9);
            DevExpress.Utils.AppearanceDefault.Window.Font = new Font(ConstClass._IS_KOR ? @"굴림체" : "Tahoma", 9);
            DevExpress.Utils.AppearanceDefault.Empty.Font = new Font(ConstClass._IS_KOR ? @"굴림체" : "Tahoma", 9);
            DevExpress.Utils.AppearanceObject.DefaultFont = new Font(ConstClass._IS_KOR ? @"굴림체" : "Tahoma", 9);

            SetH1Locale(form);
        }

        /// <summary>
        /// Translates a form that is already built. A CommonForm also refreshes its title and
        /// locale-specific parts. It gets a combo button on m_Repository_DT only when that editor
        /// has none, so repeated calls do not add more buttons.
        /// </summary>
        public static void SetH1Locale(DevExpress.XtraEditors.XtraForm form)
        {
            if (!ConstClass._LOCALE_MODE) return;

            Type type = form.GetType();
            string MENU_FILE = type.Namespace;
            string MENU_CLASS = form.Name;

            if (form is CommonForm)
            {
                CommonForm cf = form as CommonForm;
                cf.ChangeTitle();
                cf.ChangeLocale();
                if (cf.m_Repository_DT.Buttons.Count < 1)
                {
                    cf.m_Repository_DT.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo));
                }
            }

            // Only top-level controls are visited here; SetH1LocaleDetail recurses into their
            // children.
            for (int i = 0; i < form.Controls.Count; i++)
            {
                SetH1LocaleDetail(form, MENU_FILE, MENU_CLASS, form.Controls[i]);
            }
        }

        /// <summary>
        /// A non-empty Tag is treated as a lang_id for the control's Text property, or its Caption
        /// property when there is no Text. The current text is passed as the default, so an
        /// untranslated control keeps its text. Grids and tree lists are translated column by
        /// column and not descended into. Any exception is shown in a message box naming the
        /// control and ends the handling of that control only.
        /// </summary>
        private static void SetH1LocaleDetail(DevExpress.XtraEditors.XtraForm form, string menu_file, string menu_class, Control control)
        {
            try
            {
                string lang_id = "";
                string resx = "";
                if (!UtilClass.isNull(control.Tag))
                {
                    Type type = control.GetType();
                    System.Reflection.PropertyInfo prop = type.GetProperty("Text");

                    if (prop == null) prop = type.GetProperty("Caption");
                    if (prop != null)
                    {
                        lang_id = UtilClass.toStr(control.Tag, "");
                        string ori_val = UtilClass.toStr(prop.GetValue(control, null), "");
                        resx = GetString(menu_file, menu_class, lang_id, ori_val);
                        if (!UtilClass.isNull(resx))
                        {
                            // A result is written back only when UtilClass.isNull does not flag
                            // it, so an empty translation does not blank an existing caption.
                            prop.SetValue(control, resx, null);
                        }
                    }
                }

                if (control is DevExpress.XtraGrid.GridControl)
                {
                    DevExpress.XtraGrid.GridControl gc = control as DevExpress.XtraGrid.GridControl;
                    for (int k = 0; k < gc.Views.Count; k++)
                    {
                        // AdvBandedGridView is tested before BandedGridView, and both before
                        // GridView, because each derives from the next. Reversing the order would
                        // send banded views into the plain-column branch and skip their bands.
                        if (gc.Views[k] is DevExpress.XtraGrid.Views.BandedGrid.AdvBandedGridView)
                        {
                            DevExpress.XtraGrid.Views.BandedGrid.AdvBandedGridView bgv = gc.Views[k] as DevExpress.XtraGrid.Views.BandedGrid.AdvBandedGridView;
                            foreach (DevExpress.XtraGrid.Views.BandedGrid.GridBand band in bgv.Bands)
                            {
                                // Bands are looked up by their Tag as lang_id, and columns by
                                // their FieldName. An untagged band is looked up with an empty
                                // lang_id.
                                lang_id = UtilClass.toStr(band.Tag, "");
                                resx = GetString(menu_file, menu_class, lang_id, "");
                                if (!UtilClass.isNull(resx))
                                {
                                    band.Caption = resx;
                                }
                            }

                            foreach (DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn bgc in bgv.Columns)
                            {
                                resx = GetString(menu_file, menu_class, bgc.FieldName, "");
                                if (!UtilClass.isNull(resx))
                                {
                                    bgc.Caption = resx;
                                }
                            }
                        }
                        else if (gc.Views[k] is DevExpress.XtraGrid.Views.BandedGrid.BandedGridView)
                        {
                            DevExpress.XtraGrid.Views.BandedGrid.BandedGridView bgv = gc.Views[k] as DevExpress.XtraGrid.Views.BandedGrid.BandedGridView;
                            foreach (DevExpress.XtraGrid.Views.BandedGrid.GridBand band in bgv.Bands)
                            {
                                lang_id = UtilClass.toStr(band.Tag, "");
                                resx = GetString(menu_file, menu_class, lang_id, "");
                                if (!UtilClass.isNull(resx))
                                {
                                    band.Caption = resx;
                                }
                            }

                            foreach (DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn bgc in bgv.Columns)
                            {
                                resx = GetString(menu_file, menu_class, bgc.FieldName, "");
                                if (!UtilClass.isNull(resx))
                                {
                                    bgc.Caption = resx;
                                }
                            }                            
                        }
                        else if (gc.Views[k] is DevExpress.XtraGrid.Views.Grid.GridView)
                        {
                            DevExpress.XtraGrid.Views.Grid.GridView gv = gc.Views[k] as DevExpress.XtraGrid.Views.Grid.GridView;
                            foreach (DevExpress.XtraGrid.Columns.GridColumn col in gv.Columns)
                            {
                                resx = GetString(menu_file, menu_class, col.FieldName, "");
                                if (!UtilClass.isNull(resx))
                                {
                                    col.Caption = resx;
                                }
                            }
                        }
                    }
                }
                else if (control is DevExpress.XtraTreeList.TreeList)
                {
                    DevExpress.XtraTreeList.TreeList tl = control as DevExpress.XtraTreeList.TreeList;
                    for (int k = 0; k < tl.Columns.Count; k++)
                    {
                        // Tree list columns are keyed by FieldName, the same way grid columns are.
                        resx = GetString(menu_file, menu_class, tl.Columns[k].FieldName, "");
                        if (!UtilClass.isNull(resx))
                        {
                            tl.Columns[k].Caption = resx;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < control.Controls.Count; i++)
                    {
                        SetH1LocaleDetail(form, menu_file, menu_class, control.Controls[i]);
                    }
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(control.ToString() + " " + ee.Message);
            }
        }
    }

    /// <summary>
    /// Base MDI parent form. The hooks for toolbar state, e-mail lists and layout persistence are
    /// empty or return null here, so a derived form must supply them.
    /// </summary>
    public class MainClass : DevExpress.XtraEditors.XtraForm
    {
        public virtual void DisableToolButton()
        {

        }

        public virtual void EnableToolButton()
        {

        }

        public virtual ResultClass GetCustEmailList(string search)
        {
            return null;
        }


        /// <summary>
        /// Picks the folder first. It uses _MODULE_PATH in debug mode when the upper-cased, trimmed
        /// menu file is in _DEBUG_LIST, and _RUN_PATH otherwise. It then reads the DLL into a byte
        /// array and loads the assembly from those bytes, so the loader does not keep the file
        /// open. The form type is looked up as menuFile + "." + menuClass, ignoring case and
        /// throwing if it is absent.
        /// </summary>
        protected void runWorkForm(string menuFile, string menuClass, string menuID,
                                    string kor, string vn, string ind, string cn, string eng, string dual_yn,
                                    int searchYN, int newYN, int refreshYN, int updateYN,
                                    int deleteYN, int saveYN, int printYN, int excelYN, params object[] args)
        {
            string filepath = ConstClass._RUN_PATH;

            if (ConstClass._DEBUG_MODE && ConstClass._DEBUG_LIST.IndexOf(menuFile.ToUpper().Trim()) >= 0)
            {
                filepath = ConstClass._MODULE_PATH;
            }

            // The path is built by plain concatenation, so the folder must end with a separator.
            // For example, "C:\App\" + "SAL" gives "C:\App\SAL.dll".
            filepath += menuFile + ".dll";
            if (System.IO.File.Exists(filepath))
            {
                System.IO.FileStream fs = new System.IO.FileStream(filepath, System.IO.FileMode.Open, System.IO.FileAccess.Read);

                byte[] bytes = new byte[fs.Length];

                int len = (int)fs.Length;
                fs.Read(bytes, 0, len);
                fs.Close();

                System.Reflection.Assembly libAssembly = System.Reflection.Assembly.Load(bytes);
                Type formType = libAssembly.GetType(menuFile + "." + menuClass, true, true);
                CommonMDI f = Activator.CreateInstance(formType) as CommonMDI;
                // setMDIInfo receives all menu metadata and permission flags before anything else
                // touches the form.
                f.setMDIInfo(menuFile, menuClass, menuID, kor, vn, ind, cn, eng, dual_yn, searchYN, newYN, refreshYN, updateYN, deleteYN, saveYN, printYN, excelYN);
                f.Name = menuClass;
                // The kor text becomes the caption unless locale mode is on and the form enables
                // translation.
                if (!ConstClass._LOCALE_MODE || !f.H1LocaleEnabled)
                {
                    f.Text = kor;
                }

                // Each layout row names a view and holds its serialized layout. Every top-level
                // control is searched, and within each the first matching grid view is restored.
                // The base loadLayout returns null, so nothing is restored unless a derived form
                // overrides it.
                DataTable dt = loadLayout(menuFile, menuClass);
                if (dt != null)
                {
                    for (int k = 0; k < dt.Rows.Count; k++)
                    {
                        string GRID_VIEW = dt.Rows[k]["GRID_VIEW"].ToString();
                        string LAYOUT_DATA = dt.Rows[k]["LAYOUT_DATA"].ToString();

                        for (int j = 0; j < f.Controls.Count; j++)
                        {
                            setGridLayout(f.Controls[j], GRID_VIEW, LAYOUT_DATA);
                        }
                    }
                }

                // Translation runs after any layout is restored, so the captions it sets are the
                // last ones written.
                if (f.H1LocaleEnabled)
                {
                    LangClass.SetH1Locale(f);
                }                
                
                // The MDI parent is assigned before GridControlInitial, setPrnno and Show. The
                // arguments reach the form through m_Args before it is shown.
                f.MdiParent = this;
                f.GridControlInitial(menuFile, menuClass);
                f.setPrnno();
                f.m_Args = args;
                f.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                f.Show();
            }
            else
            {
                // When no DLL exists at the chosen path, this throws a Korean-language message
                // that ends with the menu file name.
                throw new Exception("해당 메뉴의 실행파일이 존재하지 않습니다.\r\n\r\n실행파일: " + menuFile);
            }
        }

        /// <summary>
        /// Searches the control tree depth-first for a GridControl holding a view with the given
        /// Name, and returns true once it restores one. A GridControl without a matching view
        /// returns false, and its child controls are not searched.
        /// </summary>
        public bool setGridLayout(Control control, string viewName, string layoutData)
        {
            bool rtn = false;

            if (control is DevExpress.XtraGrid.GridControl)
            {
                DevExpress.XtraGrid.GridControl gc = control as DevExpress.XtraGrid.GridControl;
                // The layout text is written as UTF-8 bytes into a memory stream. The stream is
                // rewound just before restoring, because writing leaves the position at the end.
                byte[] bytes = Encoding.UTF8.GetBytes(layoutData);
                System.IO.MemoryStream ms = new System.IO.MemoryStream();

                ms.Write(bytes, 0, bytes.Length);

                for (int k = 0; k < gc.Views.Count; k++)
                {
                    if (UtilClass.isEqual(gc.Views[k].Name, viewName))
                    {
                        ms.Seek(0, System.IO.SeekOrigin.Begin);

                        gc.Views[k].RestoreLayoutFromStream(ms);

                        return true;
                    }
                }               
            }
            else
            {
                for (int i = 0; i < control.Controls.Count; i++)
                {
                    rtn = setGridLayout(control.Controls[i], viewName, layoutData);
                    if (rtn) return true;
                }
            }

            return rtn;
        }

        /// <summary>
        /// Overload without menu metadata; it does nothing in this class.
        /// </summary>
        public virtual void runWorkForm(string nameSpace, string className, params object[] args)
        {
        }

        public virtual void SetEnableSaveButton(bool yn)
        {
        }

        /// <summary>
        /// runWorkForm reads GRID_VIEW and LAYOUT_DATA from each returned row. Returning null skips
        /// restoring layouts.
        /// </summary>
        public virtual System.Data.DataTable loadLayout(string nameSpace, string className)
        {
            return null;
        }

        public virtual void saveLayout(string nameSpace, string className, string gridView, string str)
        {
        }

        public virtual void initLayout(string nameSpace, string className, string gridView)
        {
        }
    }
}
