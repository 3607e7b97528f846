<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyroVia.Controls.ShowListingControl" %>
<asp:Literal ID="SubGenreSelectHTML" runat="server" />
<div id="All" runat="server">
</div>
<div id="A" runat="server">
</div>
<div id="B" runat="server">
</div>
<div id="C" runat="server">
</div>
<div id="D" runat="server">
</div>
<div id="E" runat="server">
</div>
<div id="F" runat="server">
</div>
<div id="G" runat="server">
</div>
<div id="H" runat="server">
</div>
<div id="I" runat="server">
</div>
<div id="J" runat="server">
</div>
<div id="K" runat="server">
</div>
<div id="L" runat="server">
</div>
<div id="M" runat="server">
</div>
<div id="N" runat="server">
</div>
<div id="O" runat="server">
</div>
<div id="P" runat="server">
</div>
<div id="Q" runat="server">
</div>
<div id="R" runat="server">
</div>
<div id="S" runat="server">
</div>
<div id="T" runat="server">
</div>
<div id="U" runat="server">
</div>
<div id="V" runat="server">
</div>
<div id="W" runat="server">
</div>
<div id="X" runat="server">
</div>
<div id="Y" runat="server">
</div>
<div id="Z" runat="server">
</div>
<asp:Literal ID="videoHtml" runat="server" />
<asp:Panel ID="panel_not_found" runat="server" Visible="false">
  <%= message %>
</asp:Panel>
<asp:Panel ID="LoadMorePanel" runat="server">
</asp:Panel>
