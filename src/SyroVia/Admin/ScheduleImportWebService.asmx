<%@ WebService Language="C#" Class="SyroVia.Admin.ScheduleImportWebService" %>
