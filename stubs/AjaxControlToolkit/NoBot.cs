// Stand-in for NoBot of AjaxControlToolkit, which NuGet does not serve. It renders a hidden field whose value
// is made for that page and kept in the control's view state; a postback is valid only when the form brings
// the same value back.
using System;
using System.Web.UI;

namespace AjaxControlToolkit
{
    public enum NoBotState
    {
        Valid,
        InvalidBadResponse
    }

    public class NoBot : Control
    {
        private string Expected
        {
            get { return (string)ViewState["Expected"]; }
            set { ViewState["Expected"] = value; }
        }

        public bool IsValid(out NoBotState state)
        {
            bool valid = !Page.IsPostBack || (Expected != null && Expected == Page.Request.Form[UniqueID]);
            state = valid ? NoBotState.Valid : NoBotState.InvalidBadResponse;
            return valid;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Expected = Guid.NewGuid().ToString("N");
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, Expected);
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }
    }
}
