<%@ Control Language="C#" AutoEventWireup="true" Inherits="DashEndpoint.WidgetComponents.WidgetGauge" %>
<div class="widget" id="widget<%= WidgetID %>">
    <h3><%: WidgetTitle %></h3>
    <p><%: WidgetSubTitle %></p>
    <div class="widgetData"></div>
    <script>mqDashWidget('widget<%= WidgetID %>', 'GetPercentage', { TotalProjectName: 'VIEWID<%= WidgetViewID %>', TotalQueryID: '<%= WidgetQueryID %>', SubsetProjectName: 'VIEWID<%= WidgetViewID %>', SubsetQueryID: '<%= WidgetSecondaryQueryID %>' }, '%');</script>
</div>
