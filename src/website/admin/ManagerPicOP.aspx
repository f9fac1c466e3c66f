<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ManagerPicOP.aspx.cs" Inherits="WebSite.admin.ManagerPicOP" %>
<%@ Register Src="webLogin.ascx" TagName="webLogin" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>编辑图片</title>
</head>
<body>
    <uc1:webLogin ID="webLogin1" runat="server" />
    <p><a href="main.html">返回管理菜单</a></p>
    <form id="form1" runat="server">
    <p>类别：<asp:DropDownList ID="DropDownList1" runat="server"></asp:DropDownList></p>
    <p>标题：<asp:TextBox ID="title" runat="server"></asp:TextBox></p>
    <p>图片：<asp:TextBox ID="path" runat="server"></asp:TextBox></p>
    <iframe src="picupload.html" width="400" height="40" frameborder="0"></iframe>
    <p>排序：<asp:TextBox ID="orders" runat="server"></asp:TextBox></p>
    <p><input type="submit" value="保存" /></p>
    </form>
</body>
</html>
