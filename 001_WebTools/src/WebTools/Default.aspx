<%@ Page Title="Web Tools" Language="C#" MasterPageFile="~/WebTools/Site.Master" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="WebTools.Default" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <ul>
        <li><a href="../PrileZo/com/Base64EncodeDecode.aspx">Base64 Encode / Decode</a></li>
        <li><a href="../PrileZo/com/URLEncodeDecode.aspx">URL Encode / Decode</a></li>
        <li><a href="../PrileZo/com/ViewBrowserHeaders.aspx">View Browser Headers</a></li>
        <li><a href="../PrileZo/com/ViewHttpHeaders.aspx">View HTTP Headers</a></li>
        <li><a href="../PrileZo/com/ViewstateDecoder.aspx">ViewState Decoder</a></li>
        <li><a href="../PrileZo/com/WebOptimizer.aspx">Web Optimizer</a></li>
    </ul>
</asp:Content>
