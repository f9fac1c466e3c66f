<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="managerCfg.aspx.cs" Inherits="WebSite.admin.ManagerCfg" %>
<%@ Register Src="webLogin.ascx" TagName="webLogin" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>网站设置</title>
</head>
<body>
    <uc1:webLogin ID="webLogin1" runat="server" />
    <p><a href="main.html">返回管理菜单</a></p>
    <form id="form1" runat="server">
    <p>网站标题：<asp:TextBox ID="TxtTitle" runat="server"></asp:TextBox></p>
    <p>公司名称：<asp:TextBox ID="TxtName" runat="server"></asp:TextBox></p>
    <p>地址：<asp:TextBox ID="TxtAddr" runat="server"></asp:TextBox></p>
    <p>电话：<asp:TextBox ID="TxtPhone" runat="server"></asp:TextBox></p>
    <p>邮箱：<asp:TextBox ID="TxtMail" runat="server"></asp:TextBox></p>
    <p>传真：<asp:TextBox ID="TxtFax" runat="server"></asp:TextBox></p>
    <p><asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" /></p>
    </form>
</body>
</html>
