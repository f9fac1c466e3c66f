<%@ Page Title="Error" Language="C#" MasterPageFile="~/Default.Master" AutoEventWireup="true" CodeBehind="Error.aspx.cs" Inherits="Website.Error" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1>Error</h1>
    <p>The power monitor is not set up correctly: the database could not be found or the product key is not valid.</p>
</asp:Content>
