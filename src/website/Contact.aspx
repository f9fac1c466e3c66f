<%@ Page Title="" Language="C#" MasterPageFile="~/webMain.Master" AutoEventWireup="true" CodeBehind="Contact.aspx.cs" Inherits="WebSite.Contact" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Master" runat="server">
    <%= WebSite.wDAL.ReturnStr("indexContact", "config", "") %>
</asp:Content>
