<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ManagerCardOP.aspx.cs" Inherits="WebSite.admin.ManagerCardOP" %>
<%@ Register Src="webLogin.ascx" TagName="webLogin" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>企业荣誉</title>
</head>
<body>
    <uc1:webLogin ID="webLogin1" runat="server" />
    <p><a href="main.html">返回管理菜单</a></p>
    <form id="form1" runat="server">
    <p>标题：<asp:TextBox ID="txtTitle" runat="server"></asp:TextBox></p>
    <p>内容：<asp:TextBox ID="txtContent" runat="server" TextMode="MultiLine" Rows="8" Columns="60"></asp:TextBox></p>
    <p><asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" /></p>
    </form>
</body>
</html>
