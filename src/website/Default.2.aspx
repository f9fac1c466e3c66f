<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.2.aspx.cs" Inherits="WebSite.WebForm1" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title></title>
</head>
<body>
    <form id="form1" runat="server">
    <div>
    </div>
    </form>
</body>
</html>
