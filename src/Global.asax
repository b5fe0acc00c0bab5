<%@ Application Codebehind="Global.asax.cs" Inherits="B2CPortal.MvcApplication" Language="C#" %>
