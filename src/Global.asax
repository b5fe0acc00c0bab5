<%@ Application Codebehind="b2c-portal/b2c-portal/Global.asax.cs" Inherits="B2CPortal.MvcApplication" Language="C#" %>
