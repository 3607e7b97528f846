<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Admin.reports.VideoReport" %>
<html><head><title>Video Report</title></head><body>
<form id="form1" runat="server">
<p><%= totalvideos %> videos</p>
<asp:Button ID="Run" runat="server" Text="Run" OnClick="Run_Click" />
<asp:Button ID="Export" runat="server" Text="Export CSV" OnClick="Export_Click" />
<asp:Literal ID="results" runat="server" />
</form>
</body></html>
