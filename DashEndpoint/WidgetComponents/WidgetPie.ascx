<%@ Control Language="C#" AutoEventWireup="true" Inherits="DashEndpoint.WidgetComponents.WidgetPie" %>
<div class="widget" id="widget<%= WidgetID %>">
    <h3><%: WidgetTitle %></h3>
    <p><%: WidgetSubTitle %></p>
    <div class="widgetData"></div>
    <script>mqDashWidget('widget<%= WidgetID %>', 'GetCountGroupBy', { ProjectName: 'VIEWID<%= WidgetViewID %>', QueryID: '<%= WidgetQueryID %>', GroupByFieldID: '<%= WidgetFieldID %>' });</script>
</div>
