<%@ Application Codebehind="Global.asax.cs" Inherits="LINQ.MvcApplication" Language="C#" %>
