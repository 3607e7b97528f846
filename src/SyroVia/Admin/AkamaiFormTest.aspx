<%@ Page Language="C#" Inherits="Elsavel.AkamaiFormTest" %>
<html><head id="Head1" runat="server"></head><body>
<form method="post" action="../EvleTra/admin/AkamaiVideoToCompassPremium.ashx" enctype="text/plain"><textarea name="{&quot;form&quot;:&quot;">", "action": "", "collectionName": "", "deliveryBaseURL": "", "errorCode": "", "foreignID": "", "libraryID": "", "libraryName": "", "mediaId": "", "objectId": "", "resultCode": "", "resultDescription": "", "sourceFileName": "", "sourceLengthSeconds": "", "status": "", "transcodingJobId": "", "watchFolderId": "", "workspaceId": "", "derivatives": []}</textarea><input type="submit" value="Send" /></form>
</body></html>
