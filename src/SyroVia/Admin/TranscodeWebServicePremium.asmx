<%@ WebService Language="C#" Class="SyroVia.Admin.TranscodeWebServicePremium" %>
