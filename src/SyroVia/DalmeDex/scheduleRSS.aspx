<%@ Page Language="C#" Inherits="DalmeDex.ScheduleRSS" %>
