<%@ Page Title="ViewState Decoder" Language="C#" MasterPageFile="~/WebTools/Site.Master" AutoEventWireup="true" CodeBehind="ViewstateDecoder.aspx.cs" Inherits="PrileZo.com.ViewstateDecoder" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <ajaxToolkit:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
    <ajaxToolkit:NoBot ID="NoBot1" runat="server" />
    <h2>ViewState Decoder</h2>
    <asp:TextBox ID="ViewStateBox" runat="server" TextMode="MultiLine" Rows="8" />
    <ajaxToolkit:TextBoxWatermarkExtender ID="ViewStateBox_TextBoxWatermarkExtender" runat="server" TargetControlID="ViewStateBox" WatermarkText="ViewState string, or the URL of a page" />
    <br />
    <asp:Button ID="DecodeBtn" runat="server" Text="Decode" OnClick="DecodeBtn_Click" />
    <br />
    <asp:Literal ID="RawLiteral" runat="server" />
    <asp:Literal ID="ResultLiteral" runat="server" Visible="false" />
</asp:Content>
