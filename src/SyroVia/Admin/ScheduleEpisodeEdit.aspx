<%@ Page Language="C#" AutoEventWireup="true" Inherits="Elsavel.ScheduleEpisodeEdit" %>
<html><head><title>Edit Episode</title></head><body>
<form id="ScheduleImporter" runat="server">
<h1><%= _websiteName %> <%= sch_id %></h1>
<asp:Literal ID="Message" runat="server" />
<asp:Literal ID="ErrorMessage" runat="server" />
<input type="hidden" id="isTemp" runat="server" />
<input type="text" id="schedID" runat="server" /> <input type="text" id="webID" runat="server" />
<asp:Panel ID="closePanel" runat="server" Visible="false"><input type="submit" id="closeWindow" runat="server" value="Close" onclick="window.close();return false;" /></asp:Panel>
<asp:Panel ID="fields" runat="server">
Channel <asp:TextBox ID="sch_channel" runat="server" />
Date <asp:TextBox ID="sch_date" runat="server" />
Start <asp:TextBox ID="sch_starttime" runat="server" />
Duration <asp:TextBox ID="sch_duration" runat="server" />
Show title <asp:TextBox ID="sch_showtitle" runat="server" />
Episode title <asp:TextBox ID="sch_episodetitle" runat="server" />
Description <textarea id="sch_description" runat="server"></textarea>
Season <asp:TextBox ID="sch_seasonnumber" runat="server" />
Episode <asp:TextBox ID="sch_episodenumber" runat="server" />
Year <asp:TextBox ID="sch_broadcastyear" runat="server" />
Premiere <input type="checkbox" id="sch_isnew" runat="server" />
Show <select id="sch_showselect" runat="server"></select>
<asp:Button ID="submitEditEpisode" runat="server" Text="Save" OnClick="submitEditEpisode_Click" />
<asp:Button ID="CancelButton" runat="server" Text="Cancel" OnClientClick="window.close();return false;" />
</asp:Panel>
</form>
</body></html>
