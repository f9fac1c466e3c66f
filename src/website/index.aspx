<%@ Page Title="" Language="C#" MasterPageFile="~/webMain.Master" AutoEventWireup="true" CodeBehind="index.aspx.cs" Inherits="WebSite.index" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Master" runat="server">
    <asp:Literal ID="Lit" runat="server"></asp:Literal>
    <div>
    <asp:Repeater ID="RepPic" runat="server">
        <ItemTemplate><a href='PicDetails.aspx?ID=<%# Eval("ID") %>'><img src='<%# Eval("path") %>' alt='<%# Eval("title") %>' width="160" /></a></ItemTemplate>
    </asp:Repeater>
    </div>
</asp:Content>
