<%@ Page Title="Power Monitor" Language="C#" MasterPageFile="~/Default.Master" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="Website.Default" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1>Power Monitor</h1>
    <p>The monitor's data is served by <a href="MonitorDataService.asmx">MonitorDataService.asmx</a>.</p>
</asp:Content>
