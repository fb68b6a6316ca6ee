namespace PrileZo.com {
    
    
    public partial class Base64EncodeDecode {
        protected global::AjaxControlToolkit.ToolkitScriptManager ToolkitScriptManager1;
        protected global::AjaxControlToolkit.NoBot NoBot1;
        protected global::System.Web.UI.WebControls.TextBox SourceBox;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender1;
        protected global::System.Web.UI.WebControls.TextBox ResultBox;
        protected global::System.Web.UI.WebControls.Button EncodeBtn;
        protected global::System.Web.UI.WebControls.Button DecodeBtn;
        protected global::System.Web.UI.WebControls.Label ErrorLabel;
    }
}
