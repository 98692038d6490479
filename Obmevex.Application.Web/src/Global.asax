<%@ Application Codebehind="Global.asax.cs" Inherits="Obmevex.Application.Web.MvcApplication" Language="C#" %>
