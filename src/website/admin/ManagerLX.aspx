<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ManagerLX.aspx.cs" Inherits="WebSite.admin.ManagerLX" ValidateRequest="false" %>
<%@ Register Src="webLogin.ascx" TagName="webLogin" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>联系方式</title>
</head>
<body>
    <uc1:webLogin ID="webLogin1" runat="server" />
    <p><a href="main.html">返回管理菜单</a></p>
    <form id="form1" runat="server">
    <textarea id="editor" rows="15" cols="80"></textarea>
    <input type="hidden" id="source" runat="server" />
    <p><input type="submit" value="保存" /></p>
    <script>
        var source = document.getElementById("source"), editor = document.getElementById("editor");
        editor.value = source.value;
        document.getElementById("form1").onsubmit = function () { source.value = editor.value; };
    </script>
    </form>
</body>
</html>
