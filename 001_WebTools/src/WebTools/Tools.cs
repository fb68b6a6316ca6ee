/*
 * Collects web-page helpers around a shared SQL Server connection: HTML-safe text truncation,
 * input validation, password hashing, SQL execution, appending and reading text files, sending
 * HTML mail, building alert scripts, and saving a URL to a file. The methods are independent, and
 * the two SQL methods take the connection as a parameter, usually the public connStr field.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Mail;
using System.IO;
namespace WebTools
{
	public class Tools
	{
  public string ChangeStr(string str,int num)
  {
   string strXia="";
   if(str.Length>num)
     strXia="..";
   // Padding with ideographic spaces keeps Substring(0,num) in range for short input, and Trim
   // removes it again, so "abc" with num 5 becomes "abc".
   string myStr=str+"　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　";
   return myStr.Substring(0,num).Trim().Replace(" ","&nbsp;").Replace("\n","<br/>")+strXia;
  }

  public string CheckStr(string strname,string str,int minnum,int maxnum)
  {
   string strCheck="";
   System.Text.Encoding myEncode=System.Text.Encoding.Default;
   byte[] strByte=myEncode.GetBytes(str);
            char [] chr=new char[]{'?','=','&','+','"','\'',';',',','\\','<','>','|'};
   // The length is counted in bytes of the default encoding, so a multibyte character counts more
   // than once against minnum and maxnum.
   if(strByte.Length>maxnum || strByte.Length<minnum)
     strCheck+="字符数目不符，应该在"+minnum+"-"+maxnum+"之间！";
   if(str.IndexOfAny(chr)>-1)
     strCheck+="含有非法字符：问号 等号 加号 分号 单引号 双引号  \\ () <> | &等！";
   // Returns an empty string when both checks pass, otherwise the quoted field name plus every
   // message and a line break.
   if(strCheck!="")
     return "“"+strname+"” ："+strCheck+"<br/>";
   else
     return strCheck;
  }

  public string PswdFormat(string str,string format)
  {
   // Any format other than "SHA1" or "MD5" returns an empty string.
   string strFmat="";
   if(format=="SHA1")
     strFmat=System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(str,"SHA1");
   if(format=="MD5")
     strFmat=System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(str,"MD5");
   return strFmat;

  }

  public SqlConnection connStr=new SqlConnection("server=127.0.0.1;uid=<user>;pwd=<password>;database=Finance");

  public SqlDataReader SqlReader(string sql,SqlConnection connstr)
  {
   SqlDataReader datareader=null;
   SqlCommand SqlCmd=new SqlCommand(sql,connstr);
   // The connection is left open because the returned reader still needs it, and null is returned
   // when execution throws.
   if(SqlCmd.Connection.State.ToString()=="Closed")
     SqlCmd.Connection.Open();
   try
   {
    datareader=SqlCmd.ExecuteReader();
   }
   catch(Exception e)
   {
    if(e!=null)
     datareader=null;
   }
   return datareader;
  }

  public string SqlCmd(string sql,SqlConnection connstr)
  {
   string strerr=null;
   SqlCommand  SqlCmd=new SqlCommand(sql,connstr);
   // An open connection is closed and reopened before running the statement; returns null on
   // success or the exception text on failure.
   if(SqlCmd.Connection.State.ToString()=="Open")
     SqlCmd.Connection.Close();
   SqlCmd.Connection.Open();
   try
   {
    SqlCmd.ExecuteNonQuery();
   }
   catch(Exception e)
   {
    if(e!=null)
     strerr=e.ToString();

   }
   SqlCmd.Connection.Close();
   return strerr;
  }

  public void  Wfile(string filename,string filecont)
  {
   FileStream FileN=new FileStream(filename,FileMode.OpenOrCreate,FileAccess.Write);
   StreamWriter WriteS=new StreamWriter(FileN);
   // Seeking to the end makes each call append a line rather than overwrite.
   WriteS.BaseStream.Seek(0,SeekOrigin.End);
   WriteS.WriteLine(filecont);
   WriteS.Flush();
   WriteS.Close();

  }

  public string  Rfile(string filename,int startline,int endline)
  {

   string rdata="";
   FileStream FileN=new FileStream(filename,FileMode.OpenOrCreate,FileAccess.Read);
   StreamReader ReadS=new StreamReader(FileN);
   ReadS.BaseStream.Seek(0,SeekOrigin.Begin);
   // Lines are zero-based and both ends are inclusive, so startline 2 and endline 3 return the
   // third and fourth lines, each ending in "\n".
   for(int i=0;i<=endline;i++)
   {
    if(i>=startline && ReadS.Peek()>-1)
     rdata=rdata+ReadS.ReadLine()+"\n";
    else if(ReadS.Peek()>-1)
     ReadS.ReadLine();
    else
    {
     break;
    }
   }
   ReadS.Close();
   return rdata;

  }

  public void SendMail(string fromad,string sendad,string msubject,string mbody)
  {
   MailMessage mailok=new MailMessage();
   mailok.From=fromad;
   mailok.To=sendad;
   mailok.Subject=msubject;
   mailok.Body=mbody;
   mailok.BodyFormat=MailFormat.Html;
   mailok.Priority=MailPriority.High;
   SmtpMail.Send(mailok);
  }

  public string ShowMsgBox(string Msg, string Action)
  {
   string ActionCmd="";
   switch (Action) {
    // With a null Action, only the alert runs.
    case null:
     break;
    case "back":
     ActionCmd="window.history.back(1);";
     break;
    case "close":
     ActionCmd="top.close();";
     break;
    default:
     ActionCmd="location.href='"+HttpUtility.JavaScriptStringEncode(Action)+"';";
     break;
   }

   return "<script language='javascript'>alert('"+HttpUtility.JavaScriptStringEncode(Msg)+"');"+ActionCmd+"</script>";
  }

  public string PutToHtml(string HttpFile,string SaveFile)
  {
   string ret="";
   if(HttpFile!="" && SaveFile!="")
   {
    System.Net.WebClient wc=new System.Net.WebClient();
    try
    {
     wc.DownloadFile(HttpFile,SaveFile);
     // Returns "1" on success, "0" on a WebException, and "-1" when either argument is empty.
     ret="1";
    }
    catch(System.Net.WebException e)
    {
     if(e!=null)
      ret="0";
    }




   }
   else
   {
    ret="-1";
   }
   if(ret=="") ret="-1";
   return ret;
  }

	}
}
