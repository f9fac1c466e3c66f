<%@ Page Title="" Language="C#" MasterPageFile="~/webMain.Master" AutoEventWireup="true" CodeBehind="PicDetails.aspx.cs" Inherits="WebSite.PicDetails" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Master" runat="server">
    <img id="myImg" runat="server" alt="" />
</asp:Content>
