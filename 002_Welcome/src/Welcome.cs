/*
 * Calls one remote SOAP method, ShowWelcome, over HTTP and returns its string reply, either by
 * blocking or through the Begin/End asynchronous pair. Each call goes through the base protocol
 * class, which sends an empty argument list and returns the reply's values as an object array
 * whose first element is the string.
 */
namespace Welcome {
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Web.Services.WebServiceBindingAttribute(Name="WelcomeSoap", Namespace="http://tempuri.org/")]
    public class Welcome : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public Welcome() {
            // The endpoint is fixed here, but callers can reassign Url before any call to reach
            // another server.
            this.Url = "http://192.168.0.10:7777/welcome.asmx";
        }
        
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ShowWelcome", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ShowWelcome() {
            object[] results = this.Invoke("ShowWelcome", new object[0]);
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginShowWelcome(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ShowWelcome", new object[0], callback, asyncState);
        }
        
        /// <summary>
        /// Pass the IAsyncResult that BeginShowWelcome returned.
        /// </summary>
        public string EndShowWelcome(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
    }
}
