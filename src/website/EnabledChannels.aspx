<%@ Page Title="Enabled Channels" Language="C#" MasterPageFile="~/Default.Master" AutoEventWireup="true" CodeBehind="EnabledChannels.aspx.cs" Inherits="Website.EnabledChannels" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1>Enabled Channels</h1>
    <p>Untick the channels whose history is not to be shown.</p>
    <asp:CheckBoxList ID="chkListDisabledChannels" runat="server"></asp:CheckBoxList>
    <asp:Button ID="Button1" runat="server" Text="Save" OnClick="Button1_Click" />
</asp:Content>
