<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="index.aspx.cs" Inherits="WebSite.admin.index" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>后台登录</title>
</head>
<body>
    <form id="form1" runat="server">
    <p>用户名：<input type="text" name="username" /></p>
    <p>密码：<input type="password" name="pwd" /></p>
    <p><input type="submit" value="登录" /></p>
    </form>
</body>
</html>
