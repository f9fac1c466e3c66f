<%@ Page Title="Setup" Language="C#" MasterPageFile="~/Default.Master" AutoEventWireup="true" CodeBehind="Setup.aspx.cs" Inherits="Website.Setup" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1>Setup</h1>
    <asp:Panel ID="pnlConfig" runat="server">
        <p>
            Product key:
            <asp:TextBox ID="txtKey" runat="server"></asp:TextBox>
            <asp:RequiredFieldValidator ID="rfvProductKey" runat="server" ControlToValidate="txtKey" ErrorMessage="Please enter the product key."></asp:RequiredFieldValidator>
            <asp:Label ID="lblProductKeyError" runat="server" Visible="false" Text="The product key is not valid."></asp:Label>
        </p>
        <p>
            <asp:Label ID="Label1" runat="server" Text="Database path:"></asp:Label>
            <asp:TextBox ID="txtDBPath" runat="server" Columns="60"></asp:TextBox>
            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtDBPath" ErrorMessage="Please enter the database path."></asp:RequiredFieldValidator>
            <asp:Label ID="lblDBError" runat="server" Visible="false"></asp:Label>
        </p>
        <p>
            <asp:Label ID="Label2" runat="server" Text="CO2 per KWH:"></asp:Label>
            <asp:TextBox ID="txtCO2Constant" runat="server"></asp:TextBox>
        </p>
        <asp:Button ID="Button1" runat="server" Text="Save" OnClick="Button1_Click" />
    </asp:Panel>
    <asp:Panel ID="pnlError" runat="server">
        <p>The setup can only be changed from the computer the monitor runs on.</p>
    </asp:Panel>
</asp:Content>
