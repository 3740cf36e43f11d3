<%@ Page Language="C#" %>
<%@ Register TagPrefix="mc" Namespace="MultiConnectConsumerWebPart" Assembly="MultiConnectConsumerWebPart" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Multi-connect consumer web parts</title></head>
<body>
<form id="form1" runat="server">
  <asp:WebPartManager ID="Manager" runat="server">
    <StaticConnections>
      <asp:WebPartConnection ID="ToDisplay1" ProviderID="Input" ConsumerID="Display1" />
      <asp:WebPartConnection ID="ToDisplay2" ProviderID="Input" ConsumerID="Display2" />
    </StaticConnections>
  </asp:WebPartManager>
  <asp:WebPartZone ID="Zone" runat="server">
    <ZoneTemplate>
      <mc:InputWebPart ID="Input" runat="server" />
      <mc:DisplayWebPart ID="Display1" runat="server" />
      <mc:DisplayWebPart ID="Display2" runat="server" />
      <mc:DisplayWebPart ID="Display3" runat="server" />
    </ZoneTemplate>
  </asp:WebPartZone>
</form>
</body>
</html>
