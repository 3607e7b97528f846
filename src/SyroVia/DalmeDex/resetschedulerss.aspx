<%@ Page Language="C#" Inherits="DalmeDex.ResetScheduleRSS" %>
