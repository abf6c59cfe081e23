/*
 * Tests three static PublicLib helpers: the ConstClass user-info store, FileHashCalc's MD5 digest
 * checked against the md5sum tool, and LangClass.GetString over an in-memory language table. The
 * assembly attribute below turns off parallel test runs for the whole assembly. These tests and
 * the other test classes write shared static state such as ConstClass fields and LangClass._VIEW.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using PublicLib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PublicLib.Tests
{
    public class LayoutTests
    {
        // 잡 9: 사용자 정보는 같은 키로 다시 넣으면 바뀌고, 없는 키는 null
        [Fact]
        public void UserInfoAddReplaceGet()
        {
            ConstClass._ADD_USER_INFO("USR_ID", "kim");
            // The same key given twice must replace the first value rather than add a second
            // entry.
            ConstClass._ADD_USER_INFO("USR_ID", "lee");
            Assert.Equal("lee", ConstClass._GET_USER_INFO("USR_ID"));
            // An unknown key yields null instead of throwing.
            Assert.Null(ConstClass._GET_USER_INFO("NO_SUCH_KEY"));
        }

        // 잡 10: md5sum과 같은 소문자 16진 요약
        [Fact]
        public void MD5CalcFileMatchesMd5sum()
        {
            string path = Path.GetTempFileName();
            // WriteAllText writes UTF-8 without a byte order mark, so md5sum and MD5CalcFile hash
            // the same bytes, Hangul included.
            File.WriteAllText(path, "PublicLib 해시 확인\n");
            var psi = new ProcessStartInfo("md5sum", "\"" + path + "\"") { RedirectStandardOutput = true, UseShellExecute = false };
            string expected;
            // md5sum prints the digest, a space and the file name, so the first space-separated
            // token is the lowercase hex digest. Output is read before WaitForExit so a full pipe
            // cannot stall the child.
            using (Process p = Process.Start(psi)) { expected = p.StandardOutput.ReadToEnd().Split(' ')[0]; p.WaitForExit(); }

            Assert.Equal(expected, new FileHashCalc().MD5CalcFile(path));
            File.Delete(path);
        }

        /// <summary>
        /// Eight string columns: MENU_FILE, MENU_CLASS and LANG_ID form the key, and there is one
        /// text column per language. YES exists only under the COMMON screen, and the O'NEIL key
        /// carries an apostrophe.
        /// </summary>
        internal static DataView LanguageTable()
        {
            DataTable dt = new DataTable();
            foreach (string c in new[] { "MENU_FILE", "MENU_CLASS", "LANG_ID", "LANG_KOR", "LANG_VN", "LANG_IND", "LANG_CN", "LANG_ENG" }) dt.Columns.Add(c);
            dt.Rows.Add("Sample", "SampleForm", "TITLE", "제목", "Tiêu đề", "Judul", "标题", "Title");
            dt.Rows.Add("COMMON", "COMMON", "YES", "예", "Có", "Ya", "是", "Yes");
            dt.Rows.Add("Sample", "SampleForm", "O'NEIL", "오닐", "", "", "", "O'Neil");
            return dt.DefaultView;
        }

        // 잡 11: 로케일별 행, COMMON 대체, 기본값, 따옴표 키
        [Fact]
        public void GetStringFromLanguageTable()
        {
            // GetString reads this shared static view, and the final assertion shows it only
            // translates while _LOCALE_MODE is on.
            LangClass._VIEW = LanguageTable();
            ConstClass._LOCALE_MODE = true;
            try
            {
                Assert.Equal("제목", LangClass.GetString("ko-KR", "Sample", "SampleForm", "TITLE", "x"));
                Assert.Equal("Tiêu đề", LangClass.GetString("vi-VN", "Sample", "SampleForm", "TITLE", "x"));
                Assert.Equal("Judul", LangClass.GetString("id-ID", "Sample", "SampleForm", "TITLE", "x"));
                Assert.Equal("标题", LangClass.GetString("zh-CN", "Sample", "SampleForm", "TITLE", "x"));
                Assert.Equal("Title", LangClass.GetString("en-US", "Sample", "SampleForm", "TITLE", "x"));
                // Sample has no YES row, so this answer has to come from the COMMON row.
                Assert.Equal("Yes", LangClass.GetString("en-US", "Sample", "SampleForm", "YES", "x"));
                Assert.Equal("O'Neil", LangClass.GetString("en-US", "Sample", "SampleForm", "O'NEIL", "x"));
                Assert.Equal("x", LangClass.GetString("en-US", "Sample", "SampleForm", "MISSING", "x"));
                // A locale with no language column of its own falls back to the default.
                Assert.Equal("x", LangClass.GetString("fr-FR", "Sample", "SampleForm", "TITLE", "x"));

                ConstClass._LOCALE = "ko-KR";
                // The four-argument overload takes its locale from ConstClass._LOCALE. The screen
                // is unknown, so YES resolves through COMMON.
                Assert.Equal("예", LangClass.GetString("Other", "Other", "YES", "x"));

                ConstClass._LOCALE_MODE = false;
                Assert.Equal("x", LangClass.GetString("en-US", "Sample", "SampleForm", "TITLE", "x"));
            }
            finally
            {
                // Reset so that later tests start with locale mode off even when an assertion
                // above fails.
                ConstClass._LOCALE_MODE = false;
            }
        }
    }
}
