<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.ShowListing" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="ShowListingControl" Src="~/Controls/ShowListingControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuControl" Src="~/Controls/SubMenuControl.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:AdControl ID="adpos_righta" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<asp:Panel ID="WatchBySubmenuPanel" runat="server">
</asp:Panel>
<uc:SubMenuControl ID="SubMenuControl" runat="server" />
<asp:Panel ID="carouselPromoPanel" runat="server">
</asp:Panel>
<asp:Repeater ID="PromoListingRepeater" runat="server"><ItemTemplate>
  <%# Eval("display_name_headline") %>
</ItemTemplate></asp:Repeater>
<uc:ShowListingControl ID="ShowListingControl" runat="server" />
<uc:AdControl ID="adpos_bottom" runat="server" />
</asp:Content>
