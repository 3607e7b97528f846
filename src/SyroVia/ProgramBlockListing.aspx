<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.ProgramBlockListing" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="leaderboard" runat="server" />
<uc:AdControl ID="adpos_rightb" runat="server" />
<asp:Panel ID="mondayPanel" runat="server">
  <asp:Repeater ID="ProgramBlocksRepeaterMonday" runat="server"><ItemTemplate>
    <%# Eval("Headline") %>
  </ItemTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="tuesdayPanel" runat="server">
  <asp:Repeater ID="ProgramBlocksRepeaterTuesday" runat="server"><ItemTemplate>
    <%# Eval("Headline") %>
  </ItemTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="wednesdayPanel" runat="server">
  <asp:Repeater ID="ProgramBlocksRepeaterWednesday" runat="server"><ItemTemplate>
    <%# Eval("Headline") %>
  </ItemTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="thursdayPanel" runat="server">
  <asp:Repeater ID="ProgramBlocksRepeaterThursday" runat="server"><ItemTemplate>
    <%# Eval("Headline") %>
  </ItemTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="fridayPanel" runat="server">
  <asp:Repeater ID="ProgramBlocksRepeaterFriday" runat="server"><ItemTemplate>
    <%# Eval("Headline") %>
  </ItemTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="saturdayPanel" runat="server">
  <asp:Repeater ID="ProgramBlocksRepeaterSaturday" runat="server"><ItemTemplate>
    <%# Eval("Headline") %>
  </ItemTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="sundayPanel" runat="server">
  <asp:Repeater ID="ProgramBlocksRepeaterSunday" runat="server"><ItemTemplate>
    <%# Eval("Headline") %>
  </ItemTemplate></asp:Repeater>
</asp:Panel>
<uc:AdControl ID="leaderboard2" runat="server" />
</asp:Content>
