<%@ Page Language="C#" Inherits="WelriVio.ResetScheduleRSS" %>
