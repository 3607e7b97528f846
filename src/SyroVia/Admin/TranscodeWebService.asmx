<%@ WebService Language="C#" Class="SyroVia.Admin.TranscodeWebService" %>
