<%@ Control Language="C#" AutoEventWireup="true" Inherits="DashEndpoint.WidgetComponents.WidgetTotal" %>
<div class="widget" id="widget<%= WidgetID %>">
    <h3><%: WidgetTitle %></h3>
    <p><%: WidgetSubTitle %></p>
    <div class="widgetData"></div>
    <script>mqDashWidget('widget<%= WidgetID %>', 'GetCount', { ProjectName: 'VIEWID<%= WidgetViewID %>', QueryID: '<%= WidgetQueryID %>' });</script>
</div>
