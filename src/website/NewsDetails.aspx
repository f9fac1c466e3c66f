<%@ Page Title="" Language="C#" MasterPageFile="~/webMain.Master" AutoEventWireup="true" CodeBehind="NewsDetails.aspx.cs" Inherits="WebSite.NewsDetails" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Master" runat="server">
    <h2><asp:Label ID="LabTitle" runat="server"></asp:Label></h2>
    <asp:Literal ID="LitContent" runat="server"></asp:Literal>
</asp:Content>
