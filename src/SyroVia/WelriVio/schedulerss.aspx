<%@ Page Language="C#" Inherits="WelriVio.ScheduleRSS" %>
