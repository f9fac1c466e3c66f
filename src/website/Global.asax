<%@ Application Codebehind="Global.asax.cs" Inherits="website.MvcApplication" Language="C#" %>
