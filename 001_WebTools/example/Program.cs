/*
 * Runs the helper calls of DbLink.Tools and WebTools.Tools on every command-line argument, one
 * after another. Each argument is appended as a line to a text file, and the file's first two
 * lines are printed back. Each argument is then stored in a recreated SQL table, read back row by
 * row, mailed as one HTML message, and finally passed through the string, check, hash and alert
 * helpers. The SQL steps share the connection object that DbLink.Tools exposes as connStr.
 */
using System;
using System.Data.SqlClient;

namespace ToolsExample
{
    /// <summary>
    /// Uses the helper classes DbLink.Tools and WebTools.Tools with the program's arguments, against the
    /// servers that servers.sh starts: the SQL Server stand-in on 127.0.0.1 and the mail server on localhost:25.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var dbLink = new DbLink.Tools();
            var webTools = new WebTools.Tools();

            foreach (var arg in args)
            {
                dbLink.Wfile("tools-example.txt", arg);
            }
            Console.WriteLine("Lines 0 to 1 of tools-example.txt:\n" + dbLink.Rfile("tools-example.txt", 0, 1));

            // SqlCmd gives null when it succeeds and the error text when it fails. If DROP
            // succeeds, CREATE runs; if CREATE also succeeds, "done" is printed. If DROP fails,
            // its error is printed and CREATE never runs.
            Console.WriteLine("Create table: " + (dbLink.SqlCmd("DROP TABLE IF EXISTS Words", dbLink.connStr)
                ?? dbLink.SqlCmd("CREATE TABLE Words (Word nvarchar(100), Length int)", dbLink.connStr) ?? "done"));
            // SqlCmd leaves connStr closed, but the SqlCommand inserts and SqlReader need it open,
            // so it is opened here and closed only after the reader is disposed.
            dbLink.connStr.Open();
            foreach (var arg in args)
            {
                var insert = new SqlCommand("INSERT INTO Words (Word, Length) VALUES (@word, @length)", dbLink.connStr);
                insert.Parameters.AddWithValue("@word", arg);
                insert.Parameters.AddWithValue("@length", arg.Length);
                insert.ExecuteNonQuery();
            }
            using (var reader = dbLink.SqlReader("SELECT Word, Length FROM Words", dbLink.connStr))
            {
                while (reader.Read())
                {
                    Console.WriteLine("Row: " + reader.GetString(0) + " (" + reader.GetInt32(1) + ")");
                }
            }
            dbLink.connStr.Close();

            // The arguments are joined with <br/> so that each one shows on its own line in the
            // HTML mail body.
            dbLink.SendMail("example@localhost", "user@localhost", "Tools example", string.Join("<br/>", args));
            Console.WriteLine("Mail sent to user@localhost");

            foreach (var arg in args)
            {
                Console.WriteLine("ChangeStr: " + dbLink.ChangeStr(arg, 5));
                Console.WriteLine("CheckStr: " + webTools.CheckStr("argument", arg, 1, 10));
                Console.WriteLine("PswdFormat: " + webTools.PswdFormat(arg, "SHA1"));
                Console.WriteLine("ShowMsgBox: " + webTools.ShowMsgBox(arg, "back"));
            }
        }
    }
}
