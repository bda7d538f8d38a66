<%@ Page Language="C#" AutoEventWireup="true" Inherits="DashEndpoint.DashBoard" %>
<!DOCTYPE html>
<html>
<head>
    <title>Dashboard</title>
    <link rel="stylesheet" href="Dashboard.css" />
    <script src="Dashboard.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div class="dashboard" style="width: <%= GetContainerWidth() %>px">
            <div class="column1"><asp:PlaceHolder ID="phColumn1" runat="server" /></div>
            <div class="column2"><asp:PlaceHolder ID="phColumn2" runat="server" /></div>
            <div class="column3"><asp:PlaceHolder ID="phColumn3" runat="server" /></div>
        </div>
    </form>
    <a href="WidgetLibrary.aspx">Widget library</a>
</body>
</html>
