<%@ WebService Language="C#" CodeBehind="MonitorDataService/MonitorDataReteiever.cs" Class="Website.MonitorDataService.MonitorDataReteiever" %>
