<%@ Page Title="View Browser Headers" Language="C#" MasterPageFile="~/WebTools/Site.Master" AutoEventWireup="true" CodeBehind="ViewBrowserHeaders.aspx.cs" Inherits="PrileZo.com.ViewBrowserHeaders" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <ajaxToolkit:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
    <ajaxToolkit:NoBot ID="NoBot1" runat="server" />
    <h2>View Browser Headers</h2>
    <asp:Literal ID="RequestHeaders" runat="server" />
</asp:Content>
