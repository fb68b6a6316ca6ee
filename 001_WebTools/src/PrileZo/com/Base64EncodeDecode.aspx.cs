/*
 * Converts the trimmed text in SourceBox to Base64 or back, showing the output in ResultBox.
 * Page_Load first runs the NoBot check and redirects requests that fail it to another site. Each
 * handler hides ResultBox and ErrorLabel before it starts, so a click shows a fresh result, a
 * fresh error or, for empty input, nothing.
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
using AjaxControlToolkit;
#endregion

namespace PrileZo.com
{
    public partial class Base64EncodeDecode : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // no-bot check (for ajax)
            NoBotState state;
            if (!NoBot1.IsValid(out state)) Response.Redirect("http://www.webtools.example/");
        }

        /// <summary>
        /// Base64 Encodes the data in source textbox.
        /// </summary>
        protected void EncodeBtn_Click(object sender, EventArgs e)
        {
            ResultBox.Visible = false;
            ErrorLabel.Visible = false;

            string s = SourceBox.Text.Trim();
            if (s.Length == 0) return;

            try {
                // The text is read as UTF-8, so "é" becomes the two bytes C3 A9 and encodes to
                // "w6k=".
                byte[] StrBytes = System.Text.Encoding.UTF8.GetBytes(s);
                ResultBox.Text = System.Convert.ToBase64String(StrBytes);
                ResultBox.Visible = true;
            }
            catch {
                ErrorLabel.Text = "Error occurred while encoding to Base64.";
                ErrorLabel.Visible = true;
            }
        }

        /// <summary>
        /// Base 64 Decodes the data in source textbox.
        /// </summary>
        protected void DecodeBtn_Click(object sender, EventArgs e)
        {
            ResultBox.Visible = false;
            ErrorLabel.Visible = false;

            string s = SourceBox.Text.Trim();
            if (s.Length == 0) return;

            try {
                // FromBase64String throws on input whose length or characters are not valid
                // Base64, and the catch turns that into the error label. Bytes that are not valid
                // UTF-8 do not throw; they decode to replacement characters.
                byte[] StrBytes = System.Convert.FromBase64String(s);
                ResultBox.Text = System.Text.Encoding.UTF8.GetString(StrBytes);
                ResultBox.Visible = true;
            }
            catch {
                ErrorLabel.Text = "Error occurred while decoding from Base64.";
                ErrorLabel.Visible = true;
            }
        }
    }
}
