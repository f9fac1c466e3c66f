<%@ Page Title="" Language="C#" MasterPageFile="~/webMain.Master" AutoEventWireup="true" CodeBehind="Card.aspx.cs" Inherits="WebSite.Card" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Master" runat="server">
    <h2><asp:Label ID="LabT" runat="server"></asp:Label></h2>
    <asp:Label ID="LabC" runat="server"></asp:Label>
</asp:Content>
