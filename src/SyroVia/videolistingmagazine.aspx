<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.VideoListingMagazine" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="FourthLevelDropDownMenu" Src="~/Controls/FourthLevelDropDownMenu.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<%@ Register TagPrefix="uc" TagName="SubMenuBreadcrumb" Src="~/Controls/SubMenuBreadcrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="TertiaryMenuControl" Src="~/Controls/TertiaryMenuControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoListingAllSubGenreTopic" Src="~/Controls/VideoListingAllSubGenreTopic.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoListingControl" Src="~/Controls/VideoListingControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoListingLanding" Src="~/Controls/VideoListingLanding.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoListingOneSubGenreorSubTopic" Src="~/Controls/VideoListingOneSubGenreorSubTopic.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerJSControl" Src="~/Controls/VideoPlayerJSControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="VideoPlayerTop" Src="~/Controls/VideoPlayerTop.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:AdControl ID="rectangle1" runat="server" />
<uc:AdControl ID="rectangle2" runat="server" />
<uc:AdControl ID="rectangle3" runat="server" />
<uc:AdControl ID="rectangle4" runat="server" />
<uc:VideoPlayerTop ID="VideoPlayerTop" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<div id="magazine_listing_layout" runat="server">
</div>
<uc:SubMenuBreadcrumb ID="SubMenuBreadcrumbControl" runat="server" />
<uc:TertiaryMenuControl ID="TertiaryMenuControl" runat="server" />
<uc:FourthLevelDropDownMenu ID="FourthLevelDropDownMenuControl" runat="server" />
<asp:Literal ID="fourthMenu" runat="server" />
<asp:Panel ID="magazineVideoListingPanel" runat="server">
</asp:Panel>
<uc:VideoListingAllSubGenreTopic ID="VideoListingAllSubGenreTopic" runat="server" />
<uc:VideoListingOneSubGenreorSubTopic ID="VideoListingOneSubGenreorSubTopic" runat="server" />
<uc:VideoListingLanding ID="VideoListingLanding" runat="server" />
<uc:VideoListingControl ID="VideoListingControl" runat="server" />
<asp:Repeater ID="VideoLandingMagRepeater" runat="server" OnItemDataBound="VideoLandingMagRepeater_ItemDataBound"><ItemTemplate>
  <uc:VideoListingLanding ID="VideoListingLandingMag" runat="server" Visible="false" />
</ItemTemplate></asp:Repeater>
<div id="moreToWatchFromGenre" runat="server">
</div>
<asp:Literal ID="moretowatchHTML" runat="server" />
<asp:Panel ID="NoVideosPanel" runat="server">
</asp:Panel>
<asp:Literal ID="Message" runat="server" />
<uc:VideoPlayerJSControl ID="VideoPlayerJSControl" runat="server" />
</asp:Content>
