<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ManagerNewsClsOP.aspx.cs" Inherits="WebSite.admin.ManagerNewsClsOP" %>
<%@ Register Src="webLogin.ascx" TagName="webLogin" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>新闻类别</title>
</head>
<body>
    <uc1:webLogin ID="webLogin1" runat="server" />
    <p><a href="main.html">返回管理菜单</a></p>
    <form id="form1" runat="server">
    <p>类别：<asp:TextBox ID="txtcls" runat="server"></asp:TextBox></p>
    <p><asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" /></p>
    </form>
</body>
</html>
