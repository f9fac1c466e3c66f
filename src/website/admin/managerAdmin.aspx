<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="managerAdmin.aspx.cs" Inherits="WebSite.admin.ManagerAdmin" %>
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
    <p><a href="ManagerAdminOP.aspx">添加</a></p>
    <table>
        <tr><th>用户名</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate><tr><td><%# Eval("username") %></td><td><a href='ManagerAdminOP.aspx?action=edit&amp;id=<%# Eval("ID") %>'>编辑</a> <a href='managerAdmin.aspx?action=del&amp;ID=<%# Eval("ID") %>'>删除</a></td></tr></ItemTemplate>
        </asp:Repeater>
    </table>

    </form>
</body>
</html>
