<%@ Page Title="" Language="C#" MasterPageFile="~/webMain.Master" AutoEventWireup="true" CodeBehind="message.aspx.cs" Inherits="WebSite.message" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Master" runat="server">
    <input type="hidden" name="action" value="send" />
    <p>标题：<input type="text" name="title" /></p>
    <p>QQ：<input type="text" name="qq" /></p>
    <p>姓名：<input type="text" name="name" /></p>
    <p>电话：<input type="text" name="phone" /></p>
    <p>Email：<input type="text" name="Email" /></p>
    <p>内容：<textarea name="content" rows="6" cols="50"></textarea></p>
    <p><input type="submit" value="提交留言" /></p>
</asp:Content>
