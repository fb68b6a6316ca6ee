/*
 * Decodes ASP.NET view state that is either pasted into the page or taken from the page at a
 * pasted URL, and shows it as an indented tree. Page_Load turns away any post that fails the NoBot
 * check. DecodeBtn_Click picks the source: for a URL, GetPageViewState fetches the page through
 * GetUrlContent and cuts out the value of the __VIEWSTATE tag. LosFormatter then rebuilds the
 * object graph, and ParseViewStateGraph walks it recursively, writing HTML into the shared writer
 * tw. That text goes into ResultLiteral together with the size.
 */
using AjaxControlToolkit;
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace PrileZo.com
{
    public class ViewstateDecoder : Page
    {
        protected ToolkitScriptManager ToolkitScriptManager1;
        protected NoBot NoBot1;
        protected TextBox ViewStateBox;
        protected TextBoxWatermarkExtender ViewStateBox_TextBoxWatermarkExtender;
        protected Button DecodeBtn;
        protected Literal RawLiteral;
        protected Literal ResultLiteral;

        /// <summary>
        /// Collects the HTML written by ParseViewStateGraph during one decode. DecodeBtn_Click
        /// reads it once, after the walk has finished.
        /// </summary>
        TextWriter tw = new StringWriter();

        protected void Page_Load(object sender, EventArgs e)
        {
            NoBotState noBotStatus;
            // A post that lacks a valid NoBot value is redirected, and the redirect ends the
            // request. The site tests expect a 302 when the hidden NoBot field is missing.
            if (!NoBot1.IsValid(out noBotStatus))
                Response.Redirect("http://www.tools.example/");

        }
        protected void DecodeBtn_Click(object sender, EventArgs e)
        {
            // An empty box leaves success false, so the click does nothing and shows no error.
            bool success = (ViewStateBox.Text.Length > 0);
            string viewState = string.Empty;

            try
            {
                //is it full URL or just a ViewState data?
                if (ViewStateBox.Text.IndexOf("http://") != -1 || ViewStateBox.Text.IndexOf("https://") != -1)
                {
                    // On success the URL stays in the box, and the fetched view state is appended
                    // below it after a blank line.
                    success = GetPageViewState(ViewStateBox.Text, ref viewState);
                    if (success)
                        ViewStateBox.Text = ViewStateBox.Text + "\r\n\r\n" + viewState;
                    else
                        ViewStateBox.Text = "Error occurred while retrieving the ViewState data from the provided URL:\r\n\r\n" + ViewStateBox.Text;
                }
                else
                {
                    viewState = ViewStateBox.Text;
                }

                if (success)
                {
                    LosFormatter los = new LosFormatter();
                    // Text that is not valid view state makes Deserialize throw. The catch below
                    // then replaces the box content with the decoding error.
                    object values = los.Deserialize(viewState);
                    ParseViewStateGraph(values, 0, string.Empty);

                    // The size counts the characters of the encoded string, not the decoded bytes.
                    // For example, 2048 characters show as "2.0 kb".
                    double viewStateSize = viewState.Length / 1024.0;
                    // tw is inserted without encoding; only the string and primitive values inside
                    // it were HTML-encoded by ParseViewStateGraph.
                    ResultLiteral.Text = "<strong>ViewState Size: " + viewStateSize.ToString("N1") + " kb</strong><br><br>" + tw.ToString() + "<br>";
                    ResultLiteral.Visible = true;
                }
            }
            catch
            {
                ViewStateBox.Text = "Error occurred while decoding the ViewState data.";
            }
        }

        /// <summary>
        /// Returns false, with viewstate unchanged, when the page is empty, has no __VIEWSTATE, has
        /// no value attribute in that tag, or when any step throws.
        /// </summary>
        private bool GetPageViewState(string url, ref string viewstate)
        {
            bool success = false;
            try
            {
                string data = GetUrlContent(url);
                if (data.Length > 0)
                {
                    // Uses the first occurrence only. The tag around it is found by walking back
                    // to the nearest '<' and forward to the nearest '>'.
                    int startPos = data.IndexOf("__VIEWSTATE");
                    if (startPos != -1)
                    {
                        int startTagInd = startPos;
                        int endTagInd = startPos;

                        // find the beginning of the tag
                        while (startTagInd-- >= 0)
                            if (data[startTagInd] == '<')
                                break;

                        // find the end of the tag
                        while (endTagInd++ <= data.Length)
                            if (data[endTagInd] == '>')
                                break;

                        // extract the tag                        
                        string tag = data.Substring(startTagInd, endTagInd - startTagInd);

                        // parse the attributes and values of the tag  
                        int valueAttrInd = tag.IndexOf("value");
                        if (valueAttrInd != -1)
                        {
                            // Skips the five letters of "value", then any spaces, '=' and quotes.
                            // For value="abc" the scan stops on 'a', and the loop below stops on
                            // the closing quote, giving "abc".
                            startTagInd = valueAttrInd + 5;

                            while (tag[startTagInd] == ' ' || tag[startTagInd] == '=' || tag[startTagInd] == '"' || tag[startTagInd] == '\'')
                                startTagInd++;
                            
                            endTagInd = startTagInd;
                            // If no closing quote follows, the value runs to the end of the
                            // cut-out tag.
                            for (; endTagInd < tag.Length; endTagInd++)
                                if (tag[endTagInd] == '"' || tag[endTagInd] == '\'')
                                    break;

                            viewstate = tag.Substring(startTagInd, endTagInd - startTagInd);
                            success = true;
                        }
                    }
                }
            }
            catch { 
                // ignored
            }
            return success;
        }

        /// <summary>
        /// Returns an empty string when anything fails, including a non-HTTP response whose cast
        /// throws. Callers treat "" as no page.
        /// </summary>
        private string GetUrlContent(string url)
        {
            string data = "";
            try
            {
                WebRequest request = WebRequest.Create(url);
                // The request's address is passed to LocalAddress.Refuse before sending, and the
                // response's final address is passed again after any redirects. The site tests
                // expect a loopback URL to end in the retrieval error.
                LocalAddress.Refuse(request.RequestUri, Request);
                request.Credentials = CredentialCache.DefaultCredentials;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    LocalAddress.Refuse(response.ResponseUri, Request);

                    Stream dataStream = response.GetResponseStream();
                    StreamReader reader = new StreamReader(dataStream);
                    data = reader.ReadToEnd();
                    reader.Close();
                    dataStream.Close();
                    response.Close();
                }
            }
            catch {
                // ignored
            }
            return data;
        }

        /// <summary>
        /// Writes one line per node, prefixed by Indent(depth) and the label, and visits children
        /// at depth + 1. Every node except the root is preceded by a &lt;br /&gt;. For example, a
        /// Pair of "a" and null gives PAIR, then "First: a (System.String)", then "Second: NODE IS
        /// NULL", each indented one level.
        /// </summary>
        private void ParseViewStateGraph(object node, int depth, string label)
        {

            if (depth > 0)
                tw.Write("<br />");

            if (node == null)
            {
                tw.Write(Indent(depth) + label + "NODE IS NULL");
            }
            else if (node is Triplet)
            {
                tw.Write(Indent(depth) + label + "TRIPLET");
                ParseViewStateGraph(((Triplet)node).First, depth + 1, "First: ");
                ParseViewStateGraph(((Triplet)node).Second, depth + 1, "Second: ");
                ParseViewStateGraph(((Triplet)node).Third, depth + 1, "Third: ");
            }
            else if (node is Pair)
            {
                tw.Write(Indent(depth) + label + "PAIR");
                ParseViewStateGraph(((Pair)node).First, depth + 1, "First: ");
                ParseViewStateGraph(((Pair)node).Second, depth + 1, "Second: ");
            }
            else if (node is ArrayList)
            {
                tw.Write(Indent(depth) + label + "ARRAYLIST");
                for (int i = 0; i < ((ArrayList)node).Count; i++)
                    ParseViewStateGraph(((ArrayList)node)[i], depth + 1, string.Format("({0}) ", i));
            }
            else if (node.GetType().IsArray)
            {
                tw.Write(Indent(depth) + label + "ARRAY ");
                tw.Write("(" + node.GetType().ToString() + ")");
                // The array is enumerated flat, so any array is listed with one running index.
                IEnumerator e = ((Array)node).GetEnumerator();
                int i = 0;
                while (e.MoveNext())
                    ParseViewStateGraph(e.Current, depth + 1, string.Format("({0}) ", i++));
            }
            else if (node.GetType().IsPrimitive || node is string)
            {
                tw.Write(Indent(depth) + label);
                // The value is HTML-encoded so that markup held in the view state appears as text
                // instead of being rendered.
                tw.Write(HttpUtility.HtmlEncode(node.ToString()) + " (" + node.GetType().ToString() + ")");
            }
            else
            {
                tw.Write(Indent(depth) + label + "OTHER - ");
                tw.Write(node.GetType().ToString());
            }
        }


        /// <summary>
        /// Six non-breaking spaces make one indent level, because plain spaces would collapse in
        /// HTML.
        /// </summary>
        public string IndentString
        {
            get { return "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;"; }
        }

        /// <summary>
        /// Depth 2 gives twelve &amp;nbsp; entities and depth 0 gives "". The builder's capacity is
        /// sized for the exact result.
        /// </summary>
        private string Indent(int depth)
        {
            StringBuilder b = new StringBuilder(IndentString.Length * depth);
            for (int i = 0; i < depth; i++)
                b.Append(IndentString);

            return b.ToString();
        }
    }
}
