<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.ShowPhotos" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="PhotoGalleryListingControl" Src="~/Controls/PhotoGalleryListingControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuControl" Src="~/Controls/SubMenuControl.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="leaderboard" runat="server" />
<uc:SubMenuControl ID="SubMenuControl" runat="server" />
<uc:PhotoGalleryListingControl ID="PhotoGalleryListingControl" runat="server" />
<uc:AdControl ID="leaderboard2" runat="server" />
</asp:Content>
