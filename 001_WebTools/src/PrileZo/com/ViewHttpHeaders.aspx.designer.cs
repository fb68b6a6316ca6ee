namespace PrileZo.com {
    
    
    public partial class ViewHttpHeaders {
        protected global::AjaxControlToolkit.ToolkitScriptManager ToolkitScriptManager1;
        protected global::AjaxControlToolkit.NoBot NoBot1;
        protected global::System.Web.UI.WebControls.Label UrlLabel;
        protected global::System.Web.UI.WebControls.TextBox UrlBox;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender UrlBox_TextBoxWatermarkExtender;
        protected global::System.Web.UI.WebControls.Label ContentTypeLabel;
        protected global::System.Web.UI.WebControls.TextBox ContentTypeBox;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender1;
        protected global::System.Web.UI.WebControls.Label ContentDataLabel;
        protected global::System.Web.UI.WebControls.TextBox ContentDataBox;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender2;
        protected global::System.Web.UI.WebControls.Label HeadersLabel;
        protected global::System.Web.UI.WebControls.TextBox HeadersBox;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender3;
        protected global::System.Web.UI.WebControls.Label RefererLabel;
        protected global::System.Web.UI.WebControls.TextBox RefererBox;
        protected global::AjaxControlToolkit.TextBoxWatermarkExtender TextBoxWatermarkExtender4;
        protected global::System.Web.UI.WebControls.Label AgentLabel;
        protected global::System.Web.UI.WebControls.DropDownList AgentList;
        protected global::System.Web.UI.WebControls.TextBox AgentBox;
        protected global::System.Web.UI.WebControls.Label VersionLabel;
        protected global::System.Web.UI.WebControls.RadioButtonList VersionsList;
        protected global::System.Web.UI.WebControls.Label MethodLabel;
        protected global::System.Web.UI.WebControls.RadioButtonList MethodList;
        protected global::System.Web.UI.WebControls.Button SubmitBtn;
        protected global::System.Web.UI.WebControls.Literal RequestHeaders;
        protected global::System.Web.UI.WebControls.Literal ResponseHeaders;
        protected global::System.Web.UI.WebControls.Literal ResultLiteral;
    }
}
