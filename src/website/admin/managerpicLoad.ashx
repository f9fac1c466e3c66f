<%@ WebHandler Language="C#" CodeBehind="managerpicLoad.ashx.cs" Class="WebSite.admin.ManagerPicLoad" %>
