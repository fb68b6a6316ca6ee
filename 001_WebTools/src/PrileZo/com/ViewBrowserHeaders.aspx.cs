/*
 * Shows visitors the address and the request headers their own request arrived with, written into
 * the RequestHeaders literal on each page load. Page_Load runs the NoBot check first. A
 * one-argument Response.Redirect ends the response, so a failed check never reaches ShowHeaders.
 * ShowHeaders wraps the address and a table in a div, and AppendTable adds one row per header.
 */
#region Imports...
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using AjaxControlToolkit;
#endregion

namespace PrileZo.com
{
    public partial class ViewBrowserHeaders : System.Web.UI.Page
    {
        #region HELPERS
        protected void Page_Load(object sender, EventArgs e)
        {
            // no-bot check (for ajax)
            NoBotState state;
            if (!NoBot1.IsValid(out state)) Response.Redirect("http://www.webtools.example/");
            
            // display browser headers now
            ShowHeaders();
        }

        private void ShowHeaders()
        {
            // Any failure while building leaves the literal as it was; no error is shown.
            try {
                StringBuilder sb = new StringBuilder();
                sb.Append("<div class='nooverflow'>");
                sb.AppendFormat("<strong>IP Address: {0}</strong><br /><br />", Request.UserHostAddress);
                AppendTable(sb);
                sb.Append("</div>");

                RequestHeaders.Text = sb.ToString();
            }
            catch {
                // ignored :|
            }
        }

        private void AppendTable(StringBuilder sb)
        {
            sb.Append("<table>");

            // Rows alternate between header_td1 and header_td2 by index parity: header 0 uses td1
            // and header 1 uses td2. Names and values are HTML-encoded because they come straight
            // from the client.
            for (int i = 0; i < Request.Headers.Count; i++) {
                string key = Request.Headers.GetKey(i);
                string val = Request.Headers.Get(i);

                sb.Append("<tr>");
                bool even = i % 2 == 0;

                sb.Append(even ? "<th class='header_td1'>" : "<th class='header_td2'>");
                sb.Append(HttpUtility.HtmlEncode(key));
                sb.Append("</th>");

                sb.Append(even ? "<td class='header_td1'>" : "<td class='header_td2'>");
                sb.Append(HttpUtility.HtmlEncode(val));
                sb.Append("</td>");

                sb.Append("</tr>");
            }

            sb.Append("</table>");
            sb.Append("<br />");
        }
        #endregion
    }
}
