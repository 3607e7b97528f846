<%@ WebHandler Language="C#" Class="SyroVia.Admin.CopyCompassItem" %>
