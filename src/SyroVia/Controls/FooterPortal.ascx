<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.FooterPortal" %>
<%@ Register TagPrefix="uc" TagName="HomePageNewsletterSignup" Src="~/Controls/HomePageNewsletterSignup.ascx" %>
<%@ Register TagPrefix="uc" TagName="PopularShows" Src="~/Controls/PopularShows.ascx" %>
<uc:PopularShows ID="PopularShowsOnMOTV" runat="server" />
<uc:HomePageNewsletterSignup ID="NewsletterSignupControl" runat="server" />
<asp:Repeater ID="RepeaterMoreYouMayBeInterested" runat="server"><ItemTemplate>
  <a href="<%# Eval("url") %>"><%# Eval("display_name_headline") %></a>
</ItemTemplate></asp:Repeater>
