<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.Personalities" MasterPageFile="~/SiteMaster_Magazine.Master" %>
<%@ Register TagPrefix="uc" TagName="AdControl" Src="~/Controls/AdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="MainNavigation" Src="~/Controls/MainNavigation.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:AdControl ID="headerscript" runat="server" />
<uc:MainNavigation ID="MainNavigationControl" runat="server" />
<uc:AdControl ID="adpos_top" runat="server" />
<uc:AdControl ID="adpos_rightb" runat="server" />
<asp:Panel ID="ProsPanel" runat="server">
  <asp:Repeater ID="ProsRepeater" runat="server" OnItemCreated="ProsRepeater_ItemCreated"><ItemTemplate>
    <%# Eval("display_name_headline") %>
  </ItemTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="PersonalitiesPanel" runat="server">
  <asp:Repeater ID="OtherRepeater" runat="server" OnItemCreated="OtherRepeater_ItemCreated"><ItemTemplate>
    <%# Eval("display_name_headline") %>
  </ItemTemplate></asp:Repeater>
</asp:Panel>
<uc:AdControl ID="adpos_bottom" runat="server" />
</asp:Content>
