<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="managerMSGOP.aspx.cs" Inherits="WebSite.admin.ManagerMSGOP" %>
<%@ Register Src="webLogin.ascx" TagName="webLogin" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>查看留言</title>
</head>
<body>
    <uc1:webLogin ID="webLogin1" runat="server" />
    <p><a href="main.html">返回管理菜单</a></p>
    <form id="form1" runat="server">
    <p>标题：<asp:TextBox ID="txtTitle" runat="server"></asp:TextBox></p>
    <p>姓名：<asp:TextBox ID="txtName" runat="server"></asp:TextBox></p>
    <p>QQ：<asp:TextBox ID="txtQQ" runat="server"></asp:TextBox></p>
    <p>Email：<asp:TextBox ID="txtMail" runat="server"></asp:TextBox></p>
    <p>电话：<asp:TextBox ID="txtPhone" runat="server"></asp:TextBox></p>
    <p>内容：<asp:TextBox ID="txtContent" runat="server" TextMode="MultiLine" Rows="6" Columns="60"></asp:TextBox></p>
    <p>时间：<asp:TextBox ID="txtTime" runat="server"></asp:TextBox></p>
    <p><asp:Button ID="Button1" runat="server" Text="返回" OnClick="Button1_Click" /></p>
    </form>
</body>
</html>
