/*
 * Minifies HTML, CSS or JavaScript pasted into SourceBox, as chosen in TypeList, and shows the
 * result escaped inside a pre block. The HTML path walks the document with one regular expression.
 * It hands script bodies to the JavaScript minifier, and style blocks and style attributes to the
 * CSS minifier. It also drops comments, squeezes tags and collapses text outside pre, listing and
 * textarea. The CSS and JavaScript paths strip whitespace next to punctuation with repeated
 * Regex.Replace passes. The JavaScript path also removes comments, and every one of its passes
 * matches quoted strings first so their contents are copied unchanged.
 */
#region Imports...
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;

using AjaxControlToolkit;
#endregion


namespace PrileZo.com
{
    public partial class WebOptimizer : System.Web.UI.Page
    {
        #region EVENTS
        protected void Page_Load(object sender, EventArgs e)
        {
            // no-bot check (for ajax)
            NoBotState state;
            if (!NoBot1.IsValid(out state)) Response.Redirect("http://www.webtools.example/");
        }

        protected void OptimizeBtn_Click(object sender, EventArgs e)
        {
            try {
                string result = null;

                // select optimization method accordingly
                switch (TypeList.SelectedValue) {
                    case "HTML":
                        OptimizeHTML(SourceBox.Text, out result);
                        break;

                    case "CSS":
                        OptimizeCSS(SourceBox.Text, out result);
                        break;

                    case "JavaScript":
                        OptimizeJavaScript(SourceBox.Text, out result);
                        break;
                }

                // For an unknown type, result stays null. Null or empty output is not shown, so
                // ResultLiteral keeps its previous content.
                if (!string.IsNullOrEmpty(result)) ProcessResult(result);
            }
            catch (Exception ex) {
                ResultLiteral.Text = "<span class='statuserr'>" + ex.Message + "</span>";
            }
        }
        #endregion

        #region HELPERS
        #region COMMON
        private void ProcessResult(string result)
        {
            // Ampersands are escaped before "<" so that each new "&lt;" is not escaped a second
            // time.
            result = result.Replace("&", "&amp;").Replace("<", "&lt;");
            ResultLiteral.Text = "<h2>Optimized Code</h2><pre class='brush: html; wrap-lines: true;'>\r\n" + result + "\r\n</pre>";
        }
        #endregion

        #region HTML
        /*
        * Optimize (x)html
        * 
        * @param {string} result  The final optimized document
        * @return {bool}          Whether this process is successful or not
        */
        public bool OptimizeHTML(string html, out string result)
        {
            result = html;
            // A tag containing one of these prefixes turns ifPC off, and any other tag turns it
            // on. This decides whether the text that follows may vanish when it is only
            // whitespace.
            string[] ifPre = new string[] {"<html", "<!doctype", "<head", "<meta", "<title", "<link", "<table", "</div"};
            // regOnOf joins the list into one alternation, "(<html|<!doctype|...|</div)", which is
            // matched anywhere in the squeezed tag.
            string regHTML = regOnOf(ifPre);

            // match HTML like <[^>]*> or <script[^>]*>[\s\S]*?</script[^>]*> or <!--*[\s\S]*?-->
            Regex reg = new Regex(@"((?<script><script[^<>]*>(?<jsBody>([\s\S]|([""']{1}^[""']*?</script[^<>]*>.*?[""']{1}))*?)</script[^<>]*>(?![^\s<]))|(?<style><\s*style[^>]*>(?<styleBody>[\s\S]*?)</\s*style\s*>)|(?<comm><!--[\s\S]*?-->))|(?<tag><[^>]*>)|[^<>]*", RegexOptions.IgnoreCase);

            // Each match is one of the following: a whole script element with its body in jsBody,
            // a style element with its body in styleBody, a comment, a single tag, or a run of
            // text without angle brackets. Empty text matches add nothing.
            string resultStr = "";
            bool ifP = false;  // mark if current text is in <pre>XXXX</pre>
            bool ifPC = false;  // mark if current text is in <p>XXXXX</p>, means PreserveCarriageReturn

            // The two flags carry state from match to match, so the kind of the last tag decides
            // how the next text run is handled.
            foreach (Match m in reg.Matches(result)) {
                string tmp = "";
                if (m.Groups["script"].Success) {                    // for <script>XXXXX</script>
                    tmp = m.Value;
                    // Body offsets are relative to the whole match. For "<script>x</script>",
                    // jsBody starts at 8, so only "x" is replaced and both tags stay intact.
                    int startIndex = m.Groups["jsBody"].Index - m.Groups["script"].Index;
                    int valueLength = m.Groups["jsBody"].Length;
                    tmp = tmp.Substring(0, startIndex) + optimizeJavaScript(m.Groups["jsBody"].Value) + tmp.Substring(startIndex + valueLength);
                }
                else if (m.Groups["style"].Success) {       // for <style>XXXXX</style>
                    tmp = m.Value;
                    // This is the same splice as for scripts, with styleBody handed to the CSS
                    // minifier.
                    int startIndex = m.Groups["styleBody"].Index - m.Groups["style"].Index;
                    int valueLength = m.Groups["styleBody"].Length;
                    tmp = tmp.Substring(0, startIndex) + optimizeCSS(m.Groups["styleBody"].Value) + tmp.Substring(startIndex + valueLength);                        
                }
                else if (m.Groups["comm"].Success) {                // <!-- XXXXX -->
                    // Comments are removed entirely, including conditional ones, because
                    // "<!--...-->" covers them.
                    tmp = "";
                }
                else if (m.Groups["tag"].Success) {                 // <...> or </...>
                    // removeSpace strips whitespace on both sides of its marker, so "< a href =
                    // 'x' >" becomes "< a href='x'>" after these calls.
                    tmp = removeSpace(m.Value, "=");  // remove space around =
                    tmp = removeSpace(tmp, ">");        // remove space after >
                    tmp = removeSpace(tmp, "</");      // remove space after </
                    tmp = Regex.Replace(tmp, @"\s+", " "); // more than one space to one space
                    // Only double-quoted style values are minified; single-quoted ones are left as
                    // they are.
                    tmp = Regex.Replace(tmp, @"(?<=style\s*="")[^""]*(?="")", mtch => optimizeCSS(mtch.Value), RegexOptions.IgnoreCase);  // in tag, may have style attribute.

                    // if premark
                    if (Regex.Match(tmp, @"^<(pre|listing|textarea)", RegexOptions.IgnoreCase).Success) {
                        // An opening pre, listing or textarea turns ifP on, so text up to the
                        // matching close tag is copied untouched. These tags are checked before
                        // the block list, so ifPC keeps its value.
                        ifP = true;
                    }
                    else if (Regex.Match(tmp, @"^</(pre|listing|textarea)", RegexOptions.IgnoreCase).Success) {
                        ifP = false;
                    }
                    else if (Regex.Match(tmp, regHTML, RegexOptions.IgnoreCase).Success) {
                        // A block-level tag such as <table> lets the following whitespace-only
                        // text be dropped.
                        ifPC = false;
                    }
                    else {
                        // Any other tag, for example <span>, keeps whitespace-only text that
                        // follows it as a single space.
                        ifPC = true;
                    }
                }
                else {                      // for XXXXX
                    tmp = m.Value;
                    if (!ifP) {
                        // With ifPC false, the "\n  " between "<table>" and "<tr>" vanishes. With
                        // ifPC true, the two replacements below turn it into one space.
                        if (!ifPC) tmp = Regex.Replace(tmp, @"^[\s]+$", "");  // remove space which has no \n
                        tmp = Regex.Replace(tmp, @"[\s]", " ");  // \n or %20 to space;
                        tmp = Regex.Replace(tmp, @" +", " ");   // more than one space to one space
                    }
                }
                resultStr += tmp;
            }
            result = resultStr;
            return true;
        }

        private string regOnOf(string[] strs)
        {
            // strs must hold at least one entry, because strs[0] opens the group. The only caller
            // passes eight.
            string regMark = "(" + strs[0];
            for (int i = 1; i < strs.Length; i++) {
                regMark = regMark + "|" + strs[i];
            }
            return regMark + ")";
        }
        #endregion

        #region CSS
        /*
        * Optimize CSS
        * 
        * @param {string} result  The final optimized document
        * @return {bool}          Whether this process is successful or not
        */
        public bool OptimizeCSS(string css, out string result)
        {
            // Reports true for any non-null result. A null css would make the first Regex.Replace
            // throw.
            result = optimizeCSS(css);
            return result != null;
        }

        private string optimizeCSS(string css)
        {
            // special char. Maybe more...
            string[] specialChar = new string[] {"{", "}", "<", "!", ">", ";", ":"};
            string result = css;
            result = Regex.Replace(result, @"^\s+", "");  // trim left
            result = Regex.Replace(result, @"\s+$", "");  // trim right

            // Each character is handled in turn, whitespace before it and then after it, so "a {
            // color : red ; }" becomes "a{color:red;}".
            foreach (string spec in specialChar) {
                result = Regex.Replace(result, @"\s+" + spec, spec);   // remove space before special char
                result = Regex.Replace(result, spec + @"\s+", spec);  // remove space after special char
            }

            // special char connected like this: (), whose inner spaces are removed; a space before "(", after ")"
            // or before "." (and (max-width:1px), :not(.a) .b, 0 .5em) separates words and stays
            result = Regex.Replace(result, @"\(\s+", "(");   // remove space after (
            result = Regex.Replace(result, @"\s+\)", ")");   // remove space before )
            return result;
        }
        #endregion

        #region JAVASCRIPT
        private string optimizeJavaScript(string js)
        {
            string result = js;
            string doubleQuo = "\\\"";
            string qoute = "\\'";

            // mark strings which don't need being removed. including "(([^"\012]|(\\["\012]))*)"
            string backSlash = "\\\\";
            // reqoute matches a double- or single-quoted literal up to its closing quote. It
            // allows a backslash before a quote or line break and does not cross an unescaped line
            // break. Every later pattern puts it first as the requoted alternative, so a string is
            // consumed whole and written back unchanged.
            string reqoute = doubleQuo + @"(?:[^" + doubleQuo + @"\012]*" + backSlash
                + @"[" + doubleQuo + @"\012])*[^" + doubleQuo + @"\012]*?" + doubleQuo
                + @"|" + qoute + @"(?:[^" + qoute + @"\012]*" + backSlash
                + @"[" + qoute + @"\012])*[^" + qoute + @"\012]*?" + qoute;
            reqoute = "(?<requoted>" + reqoute + ")";

            // this match rule is in "localRandomization" of original js optimizer.
            string specMat = @"(//[^\012]*(?=\-\->))|//[^\012]*";
            string cCommMat = @"/\*[\s\S]*?\*/";
            string regMat = reqoute + "|" + specMat + "|" + cCommMat;

            // remove comments
            result = Regex.Replace(result, regMat, m => m.Groups["requoted"].Success ? m.Value : "");

            // Spaces next to these characters are dropped outside strings, so "a = b ;" becomes
            // "a=b;".
            string[] special = new string[] {"{", "}", "<", "!", ">", "-", "=", ";", ",", "&", ";", "/", ":"};
            result = Regex.Replace(result, @"^\s+", "");  // trim left
            result = Regex.Replace(result, @"\s+$", "");  // trim right

            // find space which is before special and after special except strings and remove them,
            // but not next to a + or - sign (a - -b is no a--b)
            // remove space which is before special
            foreach (string spec in special) {
                // For "a - -b", the first space goes and gives "a- -b". The space between the two
                // minus signs stays, because the lookbehind here and the lookahead below both
                // refuse it.
                result = Regex.Replace(result, string.Format(@"({0})|(?<![-+])\s+{1}", reqoute, spec),
                    m => m.Groups["requoted"].Success ? m.Value : spec);

                // Trailing whitespace goes through LineBreakAfter, which keeps one newline after
                // "}", ")" or "]" when the removed run held one.
                result = Regex.Replace(result, string.Format(@"({0})|{1}\s+(?![-+])", reqoute, spec),
                    m => m.Groups["requoted"].Success ? m.Value : LineBreakAfter(spec, m.Value));
            }

            // special mark needs escape
            string[] specArr = new string[] { ".", "(", ")", "[", "]", "?", "|", @"\", "+" };

            // These are regex metacharacters, so each is backslash-escaped in the pattern. Here
            // the space after each one is removed first, then the space before.
            foreach (string spec in specArr) {
                result = Regex.Replace(result, 
                    string.Format(@"({0})|\{1}\s+(?![-+])", reqoute, spec),
                    m => m.Groups["requoted"].Success ? m.Value : LineBreakAfter(spec, m.Value));

                result = Regex.Replace(result,
                    string.Format(@"({0})|(?<![-+])\s+\{1}", reqoute, spec),
                    m => m.Groups["requoted"].Success ? m.Value : spec);
            }

            return result;
        }

        // a line break after a closing bracket may end a statement (f()\nvar a), so one stays
        private string LineBreakAfter(string spec, string space)
        {
            // spec ")" with the space "\n  " returns ")\n", while spec ";" always returns ";".
            return "})]".Contains(spec) && space.Contains("\n") ? spec + "\n" : spec;
        }

        private string removeSpace(string sOutput, string spec)
        {
            // The backslash escapes the marker's first character, which is enough for "=", ">" and
            // "</". Whitespace on both sides goes, so "a = b" becomes "a=b".
            sOutput = Regex.Replace(sOutput, @"\s+\" + spec, spec);
            sOutput = Regex.Replace(sOutput, @"\" + spec + @"\s+", spec);
            return sOutput;
        }

        /*
         * Optimize JavaScript
         * 
         * @param {string} result  The final optimized document
         * @return {bool}          Whether this process is successful or not
         */
        public bool OptimizeJavaScript(string javaScript, out string result)
        {
            // Like OptimizeCSS, this reports true whenever a string comes back.
            result = optimizeJavaScript(javaScript);
            return result != null;
        }
        #endregion
        #endregion
    }
}
