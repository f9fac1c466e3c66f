<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ManagerNews.aspx.cs" Inherits="WebSite.admin.ManagerNews" %>
<%@ Register Src="webLogin.ascx" TagName="webLogin" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>新闻</title>
</head>
<body>
    <uc1:webLogin ID="webLogin1" runat="server" />
    <p><a href="main.html">返回管理菜单</a></p>
    <form id="form1" runat="server">
    <p><a href="ManagerNewsOP.aspx">添加</a></p>
    <table>
        <tr><th>标题</th><th>时间</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate><tr><td><%# Eval("title") %></td><td><%# Eval("pubTime") %></td><td><a href='ManagerNewsOP.aspx?action=edit&amp;id=<%# Eval("ID") %>'>编辑</a> <a href='ManagerNews.aspx?action=del&amp;ID=<%# Eval("ID") %>'>删除</a></td></tr></ItemTemplate>
        </asp:Repeater>
    </table>
    <asp:LinkButton ID="LinkP" runat="server" OnClick="LinkP_Click">上一页</asp:LinkButton>
    第<asp:Label ID="LabNo" runat="server" Text="1"></asp:Label>页
    <asp:LinkButton ID="LinkN" runat="server" OnClick="LinkN_Click">下一页</asp:LinkButton>
    </form>
</body>
</html>
