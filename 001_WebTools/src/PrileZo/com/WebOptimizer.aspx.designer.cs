namespace PrileZo.com {
    
    
    public partial class WebOptimizer {
        protected global::AjaxControlToolkit.ToolkitScriptManager ToolkitScriptManager1;
        protected global::AjaxControlToolkit.NoBot NoBot1;
        protected global::System.Web.UI.WebControls.Label CodeLabel;
        protected global::System.Web.UI.WebControls.TextBox SourceBox;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender1;
        protected global::System.Web.UI.WebControls.Label TypeLabel;
        protected global::System.Web.UI.WebControls.DropDownList TypeList;
        protected global::System.Web.UI.WebControls.Button OptimizeBtn;
        protected global::System.Web.UI.WebControls.Literal ResultLiteral;
        protected global::System.Web.UI.WebControls.TextBox ResultBox;
    }
}
