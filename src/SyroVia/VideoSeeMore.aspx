<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyroVia.VideoSeeMore" %>
<asp:Literal ID="videolistingLiteral" runat="server" />
<asp:Literal ID="LoadMorePopular" runat="server" />
