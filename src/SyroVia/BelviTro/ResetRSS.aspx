<%@ Page Language="C#" Inherits="BelviTro.ResetRSS" %>
