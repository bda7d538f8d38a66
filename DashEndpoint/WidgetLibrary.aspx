<%@ Page Language="C#" AutoEventWireup="true" Inherits="DashEndpoint.WidgetLibrary" %>
<!DOCTYPE html>
<html>
<head>
    <title>Widget library</title>
    <link rel="stylesheet" href="Dashboard.css" />
    <script src="Dashboard.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Repeater ID="rptLibraryWidgets" runat="server">
            <ItemTemplate>
                <div class="libWidget">
                    <h3><%# Eval("Title") %></h3>
                    <p><%# Eval("Description") %></p>
                    <input type="button" id="<%# Eval("buttonID") %>" class="<%# Eval("buttonClass") %>" value="<%# Eval("buttonTitle") %>" onclick="mqDashUpdate(this, '<%# Eval("Status") %>')" />
                </div>
            </ItemTemplate>
        </asp:Repeater>
    </form>
    <a href="DashBoard.aspx">Dashboard</a>
</body>
</html>
