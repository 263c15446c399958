<%@ Application Codebehind="src/Global.asax.cs" Inherits="FENREVIA.Ofertas.Services.WebApiApplication" Language="C#" %>
