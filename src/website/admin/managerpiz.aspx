<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="managerpiz.aspx.cs" Inherits="WebSite.admin.ManagerPicAdd" %>
<%@ Register Src="webLogin.ascx" TagName="webLogin" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>添加图片</title>
</head>
<body>
    <uc1:webLogin ID="webLogin1" runat="server" />
    <p><a href="main.html">返回管理菜单</a></p>
    <form id="form1" runat="server">
    <p>类别：<asp:DropDownList ID="DropDownList1" runat="server"></asp:DropDownList></p>
    <p>标题：<input type="text" name="title" /></p>
    <p>图片：<input type="text" id="path" name="path" /></p>
    <iframe src="picupload.html" width="400" height="40" frameborder="0"></iframe>
    <p><input type="submit" value="保存" /></p>
    </form>
</body>
</html>
