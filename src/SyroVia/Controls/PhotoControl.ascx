<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.PhotoControl" %>
<asp:Panel ID="PhotoControlPanel" runat="server">
</asp:Panel>
<asp:Panel ID="PanelPhotoNotFound" runat="server">
</asp:Panel>
