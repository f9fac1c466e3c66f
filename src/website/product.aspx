<%@ Page Title="" Language="C#" MasterPageFile="~/webMain.Master" AutoEventWireup="true" CodeBehind="product.aspx.cs" Inherits="WebSite.product" %>
<asp:Content ID="Content1" ContentPlaceHolderID="Master" runat="server">
    <div>
    <asp:Repeater ID="RepPic" runat="server">
        <ItemTemplate><a href='PicDetails.aspx?ID=<%# Eval("ID") %>'><img src='<%# Eval("path") %>' alt='<%# Eval("title") %>' width="160" /></a></ItemTemplate>
    </asp:Repeater>
    </div>
    <asp:LinkButton ID="LinkP" runat="server" OnClick="LinkP_Click">上一页</asp:LinkButton>
    第<asp:Label ID="LabNo" runat="server" Text="1"></asp:Label>页
    <asp:LinkButton ID="LinkN" runat="server" OnClick="LinkN_Click">下一页</asp:LinkButton>
</asp:Content>
