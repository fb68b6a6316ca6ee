namespace PrileZo.com {
    
    
    public partial class ViewBrowserHeaders {
        protected global::AjaxControlToolkit.ToolkitScriptManager ToolkitScriptManager1;
        protected global::AjaxControlToolkit.NoBot NoBot1;
        protected global::System.Web.UI.WebControls.Literal RequestHeaders;
    }
}
