<%@ Page Title="Base64 Encode / Decode" Language="C#" MasterPageFile="~/WebTools/Site.Master" AutoEventWireup="true" CodeBehind="Base64EncodeDecode.aspx.cs" Inherits="PrileZo.com.Base64EncodeDecode" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <ajaxToolkit:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
    <ajaxToolkit:NoBot ID="NoBot1" runat="server" />
    <h2>Base64 Encode / Decode</h2>
    <asp:TextBox ID="SourceBox" runat="server" TextMode="MultiLine" Rows="8" />
    <ajaxToolkit:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender1" runat="server" TargetControlID="SourceBox" WatermarkText="Text to encode or decode" />
    <br />
    <asp:Button ID="EncodeBtn" runat="server" Text="Encode" OnClick="EncodeBtn_Click" />
    <asp:Button ID="DecodeBtn" runat="server" Text="Decode" OnClick="DecodeBtn_Click" />
    <br />
    <asp:Label ID="ErrorLabel" runat="server" CssClass="statuserr" Visible="false" />
    <asp:TextBox ID="ResultBox" runat="server" TextMode="MultiLine" Rows="8" ReadOnly="true" Visible="false" />
</asp:Content>
