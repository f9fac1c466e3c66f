<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="webLogin.ascx.cs" Inherits="WebSite.admin.webLogin" %>
