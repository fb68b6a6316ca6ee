/*
 * Tests the helper calls shared by DbLink.Tools and WebTools.Tools, running most tests on both
 * through a dynamic instance. File tests use unique temporary files. The SQL test uses the public
 * connection the tools hold, and the mail test looks for the delivered message in the mail
 * directory found by walking up from the test binaries. The last tests cover calls that only
 * WebTools.Tools has.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Xunit;

namespace Tools.Tests
{
    /// <summary>
    /// DbLink.Tools and WebTools.Tools offer the same calls, so most tests run on both. The SQL and mail
    /// tests use the SQL Server stand-in on 127.0.0.1 and the SMTP server on localhost:25 that servers.sh
    /// starts.
    /// </summary>
    public class ToolsTests
    {
        /// <summary>
        /// The two classes share method names but no type, so calls are bound at run time. The
        /// object cast gives the two branches one type.
        /// </summary>
        private static dynamic Create(string kind) => kind == "DbLink" ? (object)new DbLink.Tools() : new WebTools.Tools();

        [Theory]
        [InlineData("DbLink")]
        [InlineData("WebTools")]
        public void Wfile_AppendsLines_AndRfileReadsAnInclusiveRange(string kind)
        {
            var tools = Create(kind);
            // A fresh name per run matters because Wfile appends.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            foreach (var line in new[] { "one", "two", "three", "four" })
            {
                tools.Wfile(file, line);
            }
            Assert.Equal("two\nthree\n", tools.Rfile(file, 1, 2));
            // An end past the last line stops at the file's end, and a missing file gives "".
            Assert.Equal("three\nfour\n", tools.Rfile(file, 2, 9));
            Assert.Equal("", tools.Rfile(file + ".missing", 0, 3));
        }

        [Theory]
        [InlineData("DbLink", "ab", 4, "ab\u3000\u3000")]
        [InlineData("DbLink", "a b\nc", 5, "a&nbsp;b<br/>c")]
        [InlineData("DbLink", "abcdef", 3, "abc..")]
        [InlineData("WebTools", "ab", 4, "ab")]
        [InlineData("WebTools", "a b\nc", 5, "a&nbsp;b<br/>c")]
        [InlineData("WebTools", "abcdef", 3, "abc..")]
        public void ChangeStr_CutsToNumAndMarksTheCut(string kind, string text, int num, string expected)
        {
            Assert.Equal(expected, (string)Create(kind).ChangeStr(text, num));
        }

        [Theory]
        [InlineData("DbLink")]
        [InlineData("WebTools")]
        public void ShowMsgBox_AlertsAndThenActs(string kind)
        {
            var tools = Create(kind);
            Assert.Equal("<script language='javascript'>alert('it\\u0027s');</script>", tools.ShowMsgBox("it's", null));
            Assert.Equal("<script language='javascript'>alert('m');window.history.back(1);</script>", tools.ShowMsgBox("m", "back"));
            Assert.Equal("<script language='javascript'>alert('m');top.close();</script>", tools.ShowMsgBox("m", "close"));
            Assert.Equal("<script language='javascript'>alert('m');location.href='/it\\u0027s.aspx?a=1';</script>", tools.ShowMsgBox("m", "/it's.aspx?a=1"));
        }

        [Theory]
        [InlineData("DbLink")]
        [InlineData("WebTools")]
        public void SqlReader_ReturnsRows_AndSqlCmdReturnsTheErrorText(string kind)
        {
            var tools = Create(kind);
            // connStr is a SqlConnection kept by the tools. SqlCmd works with it closed, while the
            // inserts and SqlReader need it opened here.
            SqlConnection connection = tools.connStr;
            Assert.Null(tools.SqlCmd("DROP TABLE IF EXISTS Accounts", connection));
            Assert.Null(tools.SqlCmd("CREATE TABLE Accounts (Name nvarchar(50), Amount int)", connection));
            connection.Open();
            foreach (var (name, amount) in new[] { ("Zhang", 30), ("Li", -5) })
            {
                var insert = new SqlCommand("INSERT INTO Accounts (Name, Amount) VALUES (@name, @amount)", connection);
                insert.Parameters.AddWithValue("@name", name);
                insert.Parameters.AddWithValue("@amount", amount);
                Assert.Equal(1, insert.ExecuteNonQuery());
            }
            using (SqlDataReader reader = tools.SqlReader("SELECT Name, Amount FROM Accounts ORDER BY Amount", connection))
            {
                Assert.True(reader.Read());
                Assert.Equal(("Li", -5), (reader.GetString(0), reader.GetInt32(1)));
                Assert.True(reader.Read());
                Assert.Equal(("Zhang", 30), (reader.GetString(0), reader.GetInt32(1)));
                Assert.False(reader.Read());
            }
            // A failing query makes SqlReader return null instead of throwing.
            Assert.Null(tools.SqlReader("SELECT * FROM Missing", connection));
            connection.Close();

            // A failing command returns its error text and leaves the connection closed.
            Assert.Contains("no such table: Missing", (string)tools.SqlCmd("DELETE FROM Missing", connection));
            Assert.Equal(System.Data.ConnectionState.Closed, connection.State);
        }

        [Theory]
        [InlineData("DbLink")]
        [InlineData("WebTools")]
        public void SendMail_ArrivesAtTheMailServer(string kind)
        {
            var subject = "Test " + Guid.NewGuid();
            Create(kind).SendMail("tests@localhost", "user@localhost", subject, "<b>Hello</b>");

            var root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries to the directory that holds servers.sh, whose
            // run/mail/new folder receives the delivered mail.
            while (!File.Exists(Path.Combine(root, "servers.sh")))
            {
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            // The unique subject lets Single find exactly this test's message among earlier ones.
            var mail = Directory.GetFiles(Path.Combine(root, "run", "mail", "new")).Select(File.ReadAllText).Single(text => text.Contains(subject));
            Assert.Contains("To: <user@localhost>", mail);
            Assert.Contains("text/html", mail);
            Assert.Contains("<b>Hello</b>", mail);
        }

        [Theory]
        [InlineData("abc", "")]
        [InlineData("", "“name” ：字符数目不符，应该在1-6之间！<br/>")]
        [InlineData("中文字", "“name” ：字符数目不符，应该在1-6之间！<br/>")]
        [InlineData("a=b", "“name” ：含有非法字符：问号 等号 加号 分号 单引号 双引号  \\ () <> | &等！<br/>")]
        [InlineData("a<b>cdef", "“name” ：字符数目不符，应该在1-6之间！含有非法字符：问号 等号 加号 分号 单引号 双引号  \\ () <> | &等！<br/>")]
        public void CheckStr_ChecksByteLengthAndForbiddenCharacters(string text, string expected)
        {
            Assert.Equal(expected, new WebTools.Tools().CheckStr("name", text, 1, 6));
        }

        [Fact]
        public void PswdFormat_HashesWithSha1OrMd5Only()
        {
            var tools = new WebTools.Tools();
            // Digests are uppercase hex, and any name other than SHA1 or MD5 gives "".
            Assert.Equal("AAF4C61DDCC5E8A2DABEDE0F3B482CD9AEA9434D", tools.PswdFormat("hello", "SHA1"));
            Assert.Equal("5D41402ABC4B2A76B9719D911017C592", tools.PswdFormat("hello", "MD5"));
            Assert.Equal("", tools.PswdFormat("hello", "SHA256"));
        }

        [Fact]
        public void PutToHtml_SavesAPageOfTheLocalSite()
        {
            var tools = new WebTools.Tools();
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".html");
            // "1" means saved, "0" that the address could not be fetched, and "-1" an empty
            // address.
            Assert.Equal("1", tools.PutToHtml("http://127.0.0.1:8080/WebTools/Default.aspx", file));
            Assert.Contains("Base64EncodeDecode.aspx", File.ReadAllText(file));
            Assert.Equal("0", tools.PutToHtml("http://127.0.0.1:1/", file));
            Assert.Equal("-1", tools.PutToHtml("", file));
        }
    }
}
