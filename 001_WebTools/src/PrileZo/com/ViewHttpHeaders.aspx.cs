/*
 * Fetches a URL that the user enters, with a chosen HTTP version, method, user agent, referer,
 * custom headers and optional body. It then shows the headers sent, the status and headers
 * received, and the escaped response body. SubmitBtn_Click normalizes the address and calls
 * SendRequest. SendRequest builds the request through SetRequestParams and GetUserAgent, reads the
 * response and renders it with ShowHeaders, AppendTable and ProcessResponse. Any exception along
 * the way becomes a single error span in ResultLiteral.
 */
#region Imports...
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Net;
using System.IO;
using AjaxControlToolkit;
#endregion

namespace PrileZo.com
{
    public partial class ViewHttpHeaders : System.Web.UI.Page
    {
        #region Variables...
        bool isCustomAgent = true;
        #endregion

        #region EVENTS
        protected void Page_Load(object sender, EventArgs e)
        {
            // no-bot check (for ajax)
            NoBotState state;
            if (!NoBot1.IsValid(out state)) Response.Redirect("http://www.webtools.example/");

            // Page_Load runs before the click handler, so the custom-agent box is shown or hidden
            // according to the value just posted back.
            isCustomAgent = AgentList.SelectedValue == "Custom...";
            AgentBox.CssClass = isCustomAgent ? "show" : "hide";
        }

        protected void SubmitBtn_Click(object sender, EventArgs e)
        {
            RequestHeaders.Visible = false;
            ResponseHeaders.Visible = false;

            string url = UrlBox.Text.Trim();
            if (url.Length == 0) return;

            if (url.IndexOf("http://") == -1 && url.IndexOf("https://") == -1) url = "http://" + url;

            SendRequest(url);
        }
        #endregion

        #region HELPERS
        private void SendRequest(string url)
        {
            try {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                // The target URI goes to LocalAddress.Refuse before any connection is made. The
                // final ResponseUri goes to it again after GetResponse, so whatever that call
                // checks is applied to both the requested address and the address actually
                // reached.
                LocalAddress.Refuse(request.RequestUri, Request);

                // set request parameters
                SetRequestParams(ref request);

                // SetRequestParams has already written any body by this point. GetResponse throws
                // WebException for error status codes, and that exception is handled below.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse()) {
                    LocalAddress.Refuse(response.ResponseUri, Request);

                    Stream stream = response.GetResponseStream();
                    StreamReader streamReader = new StreamReader(stream);
                    // The whole body is read into memory before the headers are rendered.
                    string resp = streamReader.ReadToEnd();

                    ShowHeaders(request, response);

                    streamReader.Close();
                    stream.Close();
                    response.Close();

                    ProcessResponse(resp);
                }
            }
            catch (WebException ex) {
                // For protocol errors the exception carries the error response, which is closed
                // here. Only the message is shown, so an error response's headers are not
                // displayed.
                if (ex.Response != null) ex.Response.Close();
                ResultLiteral.Text = "<span class='statuserr'>" + HttpUtility.HtmlEncode(ex.Message) + "</span>";
            }
            catch (Exception ex) {
                ResultLiteral.Text = "<span class='statuserr'>" + HttpUtility.HtmlEncode(ex.Message) + "</span>";
            }
        }

        private void SetRequestParams(ref HttpWebRequest request)
        {
            string customHeaders = HeadersBox.Text.Trim();
            string ctype = ContentTypeBox.Text.Trim();
            string cdata = ContentDataBox.Text.Trim();
            string referer = RefererBox.Text.Trim();

            // Any selection other than "HTTP/1.1" falls back to HTTP/1.0.
            request.ProtocolVersion = (VersionsList.SelectedValue == "HTTP/1.1") ? HttpVersion.Version11 : HttpVersion.Version10;
            request.Method = MethodList.SelectedValue;

            // set custom headers
            if (customHeaders.Length > 0) {
                customHeaders = customHeaders.Replace("\r\n", "\n"); // windows-linux lines fix :|
                string[] headers = customHeaders.Split(new char[] { '\n' });
                foreach (string header in headers) {
                    // Each line splits at its first colon only, so "X-A: b:c" gives the name "X-A"
                    // and the value "b:c". Lines without a colon are skipped.
                    string[] kvp = header.Split(new char[] { ':' }, 2);
                    if (kvp.Length == 2) {
                        string hKey = kvp[0].Trim();
                        string hValue = kvp[1].Trim();
                        // A restricted header such as Host or Content-Length aborts the whole
                        // request with an error; it is not skipped.
                        if (!WebHeaderCollection.IsRestricted(hKey)) request.Headers.Add(hKey, hValue);
                        else {
                            throw new Exception("Unable to set the '" + hKey + "' for the custom headers.");
                        }
                    }
                }
            }

            // set referer
            if (referer.Length > 0) request.Referer = referer;

            // set user-agent
            request.UserAgent = GetUserAgent();

            // set content type and cdata
            if (ctype.Length > 0 && cdata.Length > 0) {
                request.ContentType = ctype;

                // ContentLength must be set before GetRequestStream opens the stream. A body is
                // sent only when both content type and data are non-empty, and the data is encoded
                // as ASCII. With GET or HEAD, GetRequestStream throws, and SendRequest reports
                // that as an error.
                request.ContentLength = cdata.Length;
                Stream reqst = request.GetRequestStream();
                byte[] databytes = System.Text.Encoding.ASCII.GetBytes(cdata);
                reqst.Write(databytes, 0, databytes.Length);
                reqst.Close();
            }
        }

        private string GetUserAgent()
        {
            // An unrecognised selection leaves the agent empty.
            string agent = "";
            switch (AgentList.SelectedValue) {
                case "Internet Explorer":
                    agent = "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.0; Trident/4.0)";
                    break;

                case "Mozilla Firefox":
                    agent = "Mozilla/5.0 (Windows; U; Windows NT 5.1; en-GB; rv:1.9.2.3) Gecko/20100401 Firefox/3.6.3";
                    break;

                case "Google Chrome":
                    agent = "Mozilla/5.0 (Windows; U; Windows NT 6.1; en-US) AppleWebKit/533.2 (KHTML, like Gecko) Chrome/6.0";
                    break;

                case "Opera":
                    agent = "Opera/9.64(Windows NT 5.1; U; en) Presto/2.1.1";
                    break;

                case "Googlebot":
                    agent = "Googlebot/2.1 (+http://www.googlebot.com/bot.html)";
                    break;

                case "Custom...":
                    // The custom agent is the trimmed text of AgentBox, so empty text gives an
                    // empty User-Agent.
                    agent = AgentBox.Text.Trim();
                    break;
            }

            return agent;
        }

        private void ShowHeaders(HttpWebRequest request, HttpWebResponse response)
        {
            // request headers
            StringBuilder sb = new StringBuilder();
            sb.Append("<div class='nooverflow'>");
            sb.Append("<h2>Request Headers</h2>");
            // request.Headers also holds the values set through properties earlier, such as
            // User-Agent and Referer, so they are listed alongside the custom headers.
            AppendTable(sb, request.Headers);
            sb.Append("</div>");

            RequestHeaders.Text = sb.ToString();
            RequestHeaders.Visible = true;


            // response headers
            StringBuilder sb2 = new StringBuilder();
            sb2.Append("<div class='nooverflow'>");
            sb2.Append("<h2>Response Headers</h2>");
            // The status shows the numeric code and the encoded reason phrase, for example "200 /
            // OK".
            sb2.AppendFormat("<strong>Status: {0} / {1}</strong><br /><br />", (int)response.StatusCode, HttpUtility.HtmlEncode(response.StatusDescription));
            AppendTable(sb2, response.Headers);
            sb2.Append("</div>");

            ResponseHeaders.Text = sb2.ToString();
            ResponseHeaders.Visible = true;
        }

        private void AppendTable(StringBuilder sb, WebHeaderCollection headers)
        {
            sb.Append("<table border='0' cellpadding='0' cellspacing='0' width='580px' class='header_table'>");

            // Both columns are td cells here, alternating header_td1 and header_td2 by index
            // parity. Names and values are HTML-encoded because they come from the remote server.
            for (int i = 0; i < headers.Count; i++) {
                string key = headers.GetKey(i);
                string val = headers.Get(i);

                sb.Append("<tr>");
                bool even = i % 2 == 0;

                sb.Append(even ? "<td class='header_td1'>" : "<td class='header_td2'>");
                sb.Append(HttpUtility.HtmlEncode(key));
                sb.Append("</td>");

                sb.Append(even ? "<td class='header_td1'>" : "<td class='header_td2'>");
                sb.Append(HttpUtility.HtmlEncode(val));
                sb.Append("</td>");

                sb.Append("</tr>");
            }

            sb.Append("</table>");
            sb.Append("<br />");
        }

        private void ProcessResponse(string response)
        {
            // "&" is escaped before "<". In the reverse order, the "&" of each new "&lt;" would be
            // escaped again to "&amp;lt;".
            response = response.Replace("&", "&amp;").Replace("<", "&lt;");
            ResultLiteral.Text = "<div class='nooverflow'><h2>Response Content</h2><pre class='brush: html; toolbar: false; wrap-lines: true;'>\r\n" + response + "\r\n</pre></div>";
        }
        #endregion
    }
}
