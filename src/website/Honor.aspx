<%@ Page Title="" Language="C#" MasterPageFile="~/webMain.Master" AutoEventWireup="true" CodeBehind="Honor.aspx.cs" Inherits="WebSite.Honor" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Master" runat="server">
    <asp:Label ID="Label1" runat="server"></asp:Label>
</asp:Content>
