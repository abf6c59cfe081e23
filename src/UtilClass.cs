/*
 * Converts loosely typed values such as data cells and settings text to strings, ints and bools,
 * with a caller-given fallback. It also compares values by their ordinal string form and exports a
 * grid to xlsx behind a save dialog.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraGrid;

namespace PublicLib
{
    /// <summary>
    /// 공통 변환 함수. null과 DBNull은 기본값(문자열 비교에서는 빈 문자열)으로 취급한다.
    /// </summary>
    public static class UtilClass
    {
        public static string toStr(object value, string def)
        {
            if (value == null || value is DBNull) return def;
            return value.ToString();
        }

        public static int toInt(object value, int def)
        {
            int result;
            decimal number;
            string text = toStr(value, "").Trim();
            if (int.TryParse(text, out result)) return result;
            // The decimal fallback truncates toward zero, so "12.7" gives 12 and "-3.9" gives -3,
            // and a value beyond int range throws OverflowException.
            if (decimal.TryParse(text, out number)) return (int)number;
            return def;
        }

        public static bool toBoolean(object value, bool def)
        {
            if (value is bool) return (bool)value;
            string text = toStr(value, "").Trim().ToUpper();
            // Matching is case-insensitive after trimming, so " y " is true while "yes" returns
            // def.
            if (text == "Y" || text == "TRUE" || text == "1") return true;
            if (text == "N" || text == "FALSE" || text == "0") return false;
            return def;
        }

        public static bool isNull(object value)
        {
            // Whitespace counts as a value, so " " is not null.
            return toStr(value, "").Length == 0;
        }

        public static bool isEqual(object a, object b)
        {
            // isEqual(null, "") and isEqual(5, "5") are both true.
            return string.Equals(toStr(a, ""), toStr(b, ""), StringComparison.Ordinal);
        }

        /// <summary>
        /// 저장할 엑셀 파일을 고른 뒤 그리드를 xlsx로 내보낸다.
        /// </summary>
        public static void ExportExcelGrid(GridControl grid)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Title = "엑셀 저장";
            dlg.Filter = "Excel 파일|*.xlsx";
            if (dlg.ShowDialog() != DialogResult.OK) return;

            grid.ExportToXlsx(dlg.FileName);
        }
    }

    /// <summary>
    /// MainClass.GetCustEmailList의 결과형
    /// </summary>
    public class ResultClass
    {
    }
}
