<%@ Page Title="Web Optimizer" Language="C#" MasterPageFile="~/WebTools/Site.Master" AutoEventWireup="true" ValidateRequest="false" CodeBehind="WebOptimizer.aspx.cs" Inherits="PrileZo.com.WebOptimizer" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <ajaxToolkit:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
    <ajaxToolkit:NoBot ID="NoBot1" runat="server" />
    <h2>Web Optimizer</h2>
    <asp:Label ID="CodeLabel" runat="server" AssociatedControlID="SourceBox" Text="Code:" />
    <br />
    <asp:TextBox ID="SourceBox" runat="server" TextMode="MultiLine" Rows="12" />
    <ajaxToolkit:TextBoxWatermarkExtender ID="TextBoxWatermarkExtender1" runat="server" TargetControlID="SourceBox" WatermarkText="HTML, CSS or JavaScript to optimize" />
    <br />
    <asp:Label ID="TypeLabel" runat="server" AssociatedControlID="TypeList" Text="Type:" />
    <asp:DropDownList ID="TypeList" runat="server">
        <asp:ListItem>HTML</asp:ListItem>
        <asp:ListItem>CSS</asp:ListItem>
        <asp:ListItem>JavaScript</asp:ListItem>
    </asp:DropDownList>
    <asp:Button ID="OptimizeBtn" runat="server" Text="Optimize" OnClick="OptimizeBtn_Click" />
    <br />
    <asp:Literal ID="ResultLiteral" runat="server" />
    <asp:TextBox ID="ResultBox" runat="server" TextMode="MultiLine" Rows="12" ReadOnly="true" Visible="false" />
</asp:Content>
