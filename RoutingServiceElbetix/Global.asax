<%@ Application Codebehind="Global.asax.cs" Inherits="RoutingServiceElbetix.Global" Language="C#" %>
