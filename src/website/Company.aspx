<%@ Page Title="" Language="C#" MasterPageFile="~/webMain.Master" AutoEventWireup="true" CodeBehind="Company.aspx.cs" Inherits="WebSite.Company" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Master" runat="server">
    <asp:Literal ID="Lit" runat="server"></asp:Literal>
</asp:Content>
