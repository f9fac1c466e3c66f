<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="managerpicCls.aspx.cs" Inherits="WebSite.admin.ManagerPicCls" %>
<%@ Register Src="webLogin.ascx" TagName="webLogin" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>图片类别</title>
</head>
<body>
    <uc1:webLogin ID="webLogin1" runat="server" />
    <p><a href="main.html">返回管理菜单</a></p>
    <form id="form1" runat="server">
    <p><a href="ManagerPicClsOP.aspx">添加</a></p>
    <table>
        <tr><th>类别</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate><tr><td><%# Eval("className") %></td><td><a href='ManagerPicClsOP.aspx?action=edit&amp;id=<%# Eval("ID") %>'>编辑</a> <a href='ManagerPicCls.aspx?action=del&amp;ID=<%# Eval("ID") %>'>删除</a></td></tr></ItemTemplate>
        </asp:Repeater>
    </table>
    <asp:LinkButton ID="LinkP" runat="server" OnClick="LinkP_Click">上一页</asp:LinkButton>
    第<asp:Label ID="LabNo" runat="server" Text="1"></asp:Label>页
    <asp:LinkButton ID="LinkN" runat="server" OnClick="LinkN_Click">下一页</asp:LinkButton>
    </form>
</body>
</html>
