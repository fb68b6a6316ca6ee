<%@ Page Title="URL Encode / Decode" Language="C#" MasterPageFile="~/WebTools/Site.Master" AutoEventWireup="true" CodeBehind="URLEncodeDecode.aspx.cs" Inherits="PrileZo.com.URLEncodeDecode" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <ajaxToolkit:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
    <ajaxToolkit:NoBot ID="NoBot1" runat="server" />
    <h2>URL Encode / Decode</h2>
    <asp:TextBox ID="SourceBox" runat="server" TextMode="MultiLine" Rows="8" />
    <ajaxToolkit:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender1" runat="server" TargetControlID="SourceBox" WatermarkText="URL or text" />
    <br />
    <asp:Button ID="EncodeBtn" runat="server" Text="Encode" OnClick="EncodeBtn_Click" />
    <asp:Button ID="DecodeBtn" runat="server" Text="Decode" OnClick="DecodeBtn_Click" />
    <asp:Button ID="EscapeBtn" runat="server" Text="Escape" OnClick="EscapeBtn_Click" />
    <asp:Button ID="UnescapeBtn" runat="server" Text="Unescape" OnClick="UnescapeBtn_Click" />
    <br />
    <asp:Label ID="ErrorLabel" runat="server" CssClass="statuserr" Visible="false" />
    <asp:TextBox ID="ResultBox" runat="server" TextMode="MultiLine" Rows="8" ReadOnly="true" Visible="false" />
</asp:Content>
