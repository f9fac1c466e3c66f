<%@ Application Codebehind="Global.asax.cs" Inherits="OnlineFast_FoodShop.MvcApplication" Language="C#" %>
