<%@ WebService Language="C#" Class="Welcome" %>
// Stand-in for the ShowWelcome SOAP service that the Welcome proxy (002_Welcome) calls: the real
// service's fixed address can't be reached here. Binding WelcomeSoap, namespace http://tempuri.org/.
using System;
using System.Web.Services;

[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(Name = "WelcomeSoap", Namespace = "http://tempuri.org/")]
public class Welcome : WebService
{
    [WebMethod]
    public string ShowWelcome()
    {
        return "Welcome! Server time is " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + ".";
    }
}
