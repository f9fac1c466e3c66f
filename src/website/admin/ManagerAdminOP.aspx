<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ManagerAdminOP.aspx.cs" Inherits="WebSite.admin.ManagerAdminOP" %>
<%@ Register Src="webLogin.ascx" TagName="webLogin" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>管理员</title>
</head>
<body>
    <uc1:webLogin ID="webLogin1" runat="server" />
    <p><a href="main.html">返回管理菜单</a></p>
    <form id="form1" runat="server">
    <p>用户名：<asp:TextBox ID="txtUserName" runat="server"></asp:TextBox></p>
    <p>密码：<asp:TextBox ID="txtPwd" runat="server"></asp:TextBox></p>
    <p><asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" /></p>
    </form>
</body>
</html>
