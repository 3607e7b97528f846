<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.HomePageBestPlaces" %>
<asp:Panel ID="MagazineBestPlacesPromo_Panel" runat="server">
</asp:Panel>
