<%@ WebHandler Language="C#" Class="EvleTra.Web.admin.AkamaiVideoToCompass" %>
