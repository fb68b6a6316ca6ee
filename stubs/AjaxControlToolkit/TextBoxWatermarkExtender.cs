// Stand-in for TextBoxWatermarkExtender of AjaxControlToolkit, which NuGet does not serve: it shows
// WatermarkText in its empty target text box through the HTML placeholder attribute.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    public class TextBoxWatermarkExtender : Control
    {
        public string TargetControlID { get; set; }

        public string WatermarkText { get; set; }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            ((WebControl)NamingContainer.FindControl(TargetControlID)).Attributes["placeholder"] = WatermarkText;
        }
    }
}
