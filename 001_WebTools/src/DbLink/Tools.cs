/*
 * Bundles helpers for a web application: appending and reading text files, running SQL against a
 * shared connection, trimming text for HTML display, sending HTML mail and building JavaScript
 * alert snippets. The SQL helpers take the connection as an argument, so callers can pass connStr.
 * SqlReader leaves that connection open for its reader, while SqlCmd closes it when done.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.Mail;

namespace DbLink
{
	public class Tools
	{
		#region 数据库连接
		/// <summary>
		/// One connection instance per Tools object, reused by every call that passes it to
		/// SqlReader or SqlCmd.
		/// </summary>
		public SqlConnection connStr = new SqlConnection("server=127.0.0.1;uid=loveuser;pwd=YOUR_PASSWORD;database=loveDB");
		#endregion

		#region 文件操作
		public void Wfile( string filename , string filecont )
		{
			FileStream fs = new FileStream( filename , FileMode.OpenOrCreate , FileAccess.Write );
			StreamWriter sw = new StreamWriter( fs );
			// Moving to the end before writing makes each call append one line instead of
			// overwriting the file's start.
			sw.BaseStream.Seek( 0 , SeekOrigin.End );
			sw.WriteLine( filecont );
			sw.Flush();
			sw.Close();
		}
		public string Rfile( string filename , int startline , int endline )
		{
			string cont = "";
			FileStream fs = new FileStream( filename , FileMode.OpenOrCreate , FileAccess.Read );
			StreamReader sr = new StreamReader( fs );
			sr.BaseStream.Seek( 0 , SeekOrigin.Begin );
			// Lines are counted from 0 and the range is inclusive, so startline 1 and endline 2
			// return the second and third lines, each followed by "\n". The loop stops early when
			// the file runs out.
			for ( int i = 0 ; i <= endline ; i++ )
			{
				if ( i >= startline && sr.Peek() > -1 )
				{
					cont = cont + sr.ReadLine() + "\n";
				}
				else
				{
					if ( sr.Peek() > -1 ) sr.ReadLine();
					else break;
				}
			}
			sr.Close();
			return cont;
		}
		#endregion

		#region 执行Sql命令
		//返回SqlReader对象
		public SqlDataReader SqlReader( string sql , SqlConnection connstr )
		{
			SqlDataReader dr = null;
			SqlCommand myCmd = new SqlCommand(sql,connstr);
			// The connection is opened only if closed and stays open, because the returned reader
			// needs it.
			if (myCmd.Connection.State.ToString() == "Closed") myCmd.Connection.Open();
			try
			{
				dr = myCmd.ExecuteReader();
			}
			catch ( Exception e )
			{
				// A failed query gives back null, not an exception.
				if( e != null ) dr = null;
			}
			return dr;
		}

		//执行SQL命令
		public string SqlCmd( string sql , SqlConnection connstr )
		{
			string errstr = null;
			SqlCommand myCmd = new SqlCommand( sql , connstr );
			// Closing first means every call starts on a freshly opened connection.
			if ( myCmd.Connection.State.ToString() == "Open" ) myCmd.Connection.Close();
			myCmd.Connection.Open();
			try
			{
				myCmd.ExecuteNonQuery();
			}
			catch ( Exception e )
			{
				if ( e != null ) errstr = e.ToString();
			}
			myCmd.Connection.Close();
			// Null means success. Otherwise this holds the exception text.
			return errstr;
		}

		//处理字符串
		public string ChangeStr( string str, int num )
		{
			string strlimit = "";
			if ( str.Length > num ) strlimit = "..";
			// The ideographic-space padding keeps Substring in range when str is shorter than num.
			// For example, "abc" with num 5 gives "abc" plus two padding spaces and no "..".
			string strs = str + "\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000";
			// Only ASCII spaces become &nbsp;, so the padding is kept as it is.
			return ( strs.Substring( 0 , num ) ).Replace( " " , "&nbsp;" ).Replace( "\n","<br/>" ) + strlimit ; 
		}


		#endregion

		#region 发送邮件
		public void SendMail( string fromad , string sendad , string msubject , string mbody )
		{
			MailMessage mailobj = new MailMessage();
			mailobj.From = fromad;
			mailobj.To = sendad;
			mailobj.Subject = msubject;
			mailobj.Body = mbody;
			mailobj.BodyFormat = MailFormat.Html;
			mailobj.Priority = MailPriority.High;
			SmtpMail.Send(mailobj);
		}
		#endregion

		#region 显示JavaScript提示信息
		public string ShowMsgBox(string Msg ,string Action)  
		{
			string backstr = "" ;
			// A null Action yields only the alert. "back" and "close" map to history and window
			// actions, and any other value is used as a URL to navigate to.
			if ( Action != null )
			{
				switch ( Action )
				{
					case "back" : backstr = "window.history.back(1);" ; break ;
					case "close" : backstr = "top.close();" ; break ;
					default : backstr = "location.href='"+HttpUtility.JavaScriptStringEncode(Action)+"';" ; break ;
				}
			}
			return "<script language='javascript'>alert('"+HttpUtility.JavaScriptStringEncode(Msg)+"');"+backstr+"</script>" ;
		}
		#endregion
	}
}
