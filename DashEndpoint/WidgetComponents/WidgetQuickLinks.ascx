<%@ Control Language="C#" AutoEventWireup="true" Inherits="DashEndpoint.WidgetComponents.WidgetQuickLinks" %>
<div class="widget" id="widget<%= WidgetID %>">
    <h3><%: WidgetTitle %></h3>
    <p><%: WidgetSubTitle %></p>
    <div class="widgetData"></div>
    <script>mqDashWidget('widget<%= WidgetID %>', 'GetData', { ProjectName: 'VIEWID<%= WidgetViewID %>', QueryID: '<%= WidgetQueryID %>' });</script>
</div>
