<%@ Page Language="C#" AutoEventWireup="true" Inherits="Elsavel.video_listing" MasterPageFile="~/Admin/admin.master" %>
<%@ Register TagPrefix="uc" TagName="PagerControlAdmin" Src="~/Controls/PagerControlAdmin.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder" runat="server">
Keywords <asp:TextBox ID="keywords" runat="server" />
Compass ID <asp:TextBox ID="compassidtextbox" runat="server" />
Brightcove ID <asp:TextBox ID="brightcoveidtextbox" runat="server" />
Genre <asp:DropDownList ID="GenreListBox" runat="server" />
Sub genre <asp:DropDownList ID="SubGenreListBox" runat="server" />
Sub genre topic <asp:DropDownList ID="SubGenreTopicListBox" runat="server" />
<asp:CheckBox ID="IdentifiedCheckBox" runat="server" Text="Identified" />
<asp:CheckBox ID="TranscodedCheckBox" runat="server" Text="Transcoded" />
<asp:CheckBox ID="ErroredCheckBox" runat="server" Text="Errored" />
<asp:Button ID="Reset" runat="server" Text="Reset" OnClick="Reset_Click" />
<asp:Button ID="submit" runat="server" Text="Search" OnClick="submit_Click" />
<h1><%: VideoHeadline %></h1>
<asp:Literal ID="videoHtmlMag" runat="server" />
<uc:PagerControlAdmin ID="PagerControl" runat="server" />
</asp:Content>
