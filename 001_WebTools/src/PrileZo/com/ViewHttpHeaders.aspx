<%@ Page Title="View HTTP Headers" Language="C#" MasterPageFile="~/WebTools/Site.Master" AutoEventWireup="true" CodeBehind="ViewHttpHeaders.aspx.cs" Inherits="PrileZo.com.ViewHttpHeaders" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <ajaxToolkit:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
    <ajaxToolkit:NoBot ID="NoBot1" runat="server" />
    <h2>View HTTP Headers</h2>
    <asp:Label ID="UrlLabel" runat="server" AssociatedControlID="UrlBox" Text="URL:" />
    <asp:TextBox ID="UrlBox" runat="server" Columns="60" />
    <ajaxToolkit:TextBoxWatermarkExtender ID="UrlBox_TextBoxWatermarkExtender" runat="server" TargetControlID="UrlBox" WatermarkText="http://www.example.com/" />
    <br />
    <asp:Label ID="ContentTypeLabel" runat="server" AssociatedControlID="ContentTypeBox" Text="Content type:" />
    <asp:TextBox ID="ContentTypeBox" runat="server" Columns="40" />
    <ajaxToolkit:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender1" runat="server" TargetControlID="ContentTypeBox" WatermarkText="application/x-www-form-urlencoded" />
    <br />
    <asp:Label ID="ContentDataLabel" runat="server" AssociatedControlID="ContentDataBox" Text="Content:" />
    <asp:TextBox ID="ContentDataBox" runat="server" TextMode="MultiLine" Rows="3" />
    <ajaxToolkit:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender2" runat="server" TargetControlID="ContentDataBox" WatermarkText="name=value&amp;other=value" />
    <br />
    <asp:Label ID="HeadersLabel" runat="server" AssociatedControlID="HeadersBox" Text="Custom headers:" />
    <asp:TextBox ID="HeadersBox" runat="server" TextMode="MultiLine" Rows="3" />
    <ajaxToolkit:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender3" runat="server" TargetControlID="HeadersBox" WatermarkText="Name: value, one a line" />
    <br />
    <asp:Label ID="RefererLabel" runat="server" AssociatedControlID="RefererBox" Text="Referer:" />
    <asp:TextBox ID="RefererBox" runat="server" Columns="60" />
    <ajaxToolkit:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender4" runat="server" TargetControlID="RefererBox" WatermarkText="http://www.example.com/" />
    <br />
    <asp:Label ID="AgentLabel" runat="server" AssociatedControlID="AgentList" Text="User agent:" />
    <asp:DropDownList ID="AgentList" runat="server" AutoPostBack="true">
        <asp:ListItem>Internet Explorer</asp:ListItem>
        <asp:ListItem>Mozilla Firefox</asp:ListItem>
        <asp:ListItem>Google Chrome</asp:ListItem>
        <asp:ListItem>Opera</asp:ListItem>
        <asp:ListItem>Googlebot</asp:ListItem>
        <asp:ListItem>Custom...</asp:ListItem>
    </asp:DropDownList>
    <asp:TextBox ID="AgentBox" runat="server" Columns="40" />
    <br />
    <asp:Label ID="VersionLabel" runat="server" AssociatedControlID="VersionsList" Text="HTTP version:" />
    <asp:RadioButtonList ID="VersionsList" runat="server" RepeatDirection="Horizontal">
        <asp:ListItem Selected="True">HTTP/1.1</asp:ListItem>
        <asp:ListItem>HTTP/1.0</asp:ListItem>
    </asp:RadioButtonList>
    <asp:Label ID="MethodLabel" runat="server" AssociatedControlID="MethodList" Text="Method:" />
    <asp:RadioButtonList ID="MethodList" runat="server" RepeatDirection="Horizontal">
        <asp:ListItem Selected="True">GET</asp:ListItem>
        <asp:ListItem>POST</asp:ListItem>
        <asp:ListItem>HEAD</asp:ListItem>
        <asp:ListItem>PUT</asp:ListItem>
        <asp:ListItem>DELETE</asp:ListItem>
        <asp:ListItem>OPTIONS</asp:ListItem>
        <asp:ListItem>TRACE</asp:ListItem>
    </asp:RadioButtonList>
    <asp:Button ID="SubmitBtn" runat="server" Text="Send" OnClick="SubmitBtn_Click" />
    <br />
    <asp:Literal ID="RequestHeaders" runat="server" Visible="false" />
    <asp:Literal ID="ResponseHeaders" runat="server" Visible="false" />
    <asp:Literal ID="ResultLiteral" runat="server" />
</asp:Content>
