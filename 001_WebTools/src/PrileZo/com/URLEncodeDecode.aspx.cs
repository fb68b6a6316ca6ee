/*
 * Offers four conversions of the trimmed text in SourceBox. Form-style URL encoding and decoding
 * go through the server utility, and URI escaping and unescaping go through System.Uri. Page_Load
 * sends requests that fail the NoBot check elsewhere. Each handler hides the previous result and
 * error, returns early on empty input and reports any exception through ErrorLabel, so an
 * exception never reaches the page.
 */
#region Imports...
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using AjaxControlToolkit;
#endregion

namespace PrileZo.com
{
    public partial class URLEncodeDecode : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // no-bot check (for ajax)
            NoBotState state;
            if (!NoBot1.IsValid(out state)) Response.Redirect("http://www.webtools.example/");
        }

        /// <summary>
        /// Url Encodes the data in source textbox.
        /// </summary>
        protected void EncodeBtn_Click(object sender, EventArgs e)
        {
            ResultBox.Visible = false;
            ErrorLabel.Visible = false;

            string s = SourceBox.Text.Trim();
            if (s.Length == 0) return;

            try {
                // Server.UrlEncode writes spaces as "+" and escapes reserved characters, so "a
                // b&c" becomes "a+b%26c".
                ResultBox.Text = Server.UrlEncode(s);
                ResultBox.Visible = true;
            }
            catch {
                ErrorLabel.Text = "Error occurred while encoding the URL.";
                ErrorLabel.Visible = true;
            }
        }
        
        /// <summary>
        /// Url Decodes the data in source textbox.
        /// </summary>
        protected void DecodeBtn_Click(object sender, EventArgs e)
        {
            ResultBox.Visible = false;
            ErrorLabel.Visible = false;

            string s = SourceBox.Text.Trim();
            if (s.Length == 0) return;

            try {
                // UrlDecode turns "+" back into a space, which the unescape handler below does not
                // do.
                ResultBox.Text = Server.UrlDecode(s);
                ResultBox.Visible = true;
            }
            catch {
                ErrorLabel.Text = "Error occurred while decoding the URL.";
                ErrorLabel.Visible = true;
            }
        }
        
        /// <summary>
        /// Url Escapes the data in source textbox.
        /// </summary>
        protected void EscapeBtn_Click(object sender, EventArgs e)
        {
            ResultBox.Visible = false;
            ErrorLabel.Visible = false;

            string s = SourceBox.Text.Trim();
            if (s.Length == 0) return;

            try {
                // EscapeUriString leaves reserved characters such as "&", "?" and "/" as they are,
                // so "a b&c" becomes "a%20b&c". This is where it differs from the encode handler.
                ResultBox.Text = Uri.EscapeUriString(s);
                ResultBox.Visible = true;
            }
            catch {
                ErrorLabel.Text = "Error occurred while escaping the URL.";
                ErrorLabel.Visible = true;
            }
        }
        
        /// <summary>
        /// Url Unescapes the data in source textbox.
        /// </summary>
        protected void UnescapeBtn_Click(object sender, EventArgs e)
        {
            ResultBox.Visible = false;
            ErrorLabel.Visible = false;

            string s = SourceBox.Text.Trim();
            if (s.Length == 0) return;

            try {
                // UnescapeDataString turns "%20" into a space but keeps "+" as a literal plus, so
                // "a+b%20c" gives "a+b c".
                ResultBox.Text = Uri.UnescapeDataString(s);
                ResultBox.Visible = true;
            }
            catch {
                ErrorLabel.Text = "Error occurred while unescaping the URL.";
                ErrorLabel.Visible = true;
            }
        }
    }
}
