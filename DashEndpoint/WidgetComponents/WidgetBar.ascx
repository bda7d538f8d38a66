<%@ Control Language="C#" AutoEventWireup="true" Inherits="DashEndpoint.WidgetComponents.WidgetBar" %>
<div class="widget" id="widget<%= WidgetID %>">
    <h3><%: WidgetTitle %></h3>
    <p><%: WidgetSubTitle %></p>
    <div class="widgetData"></div>
    <script>mqDashWidget('widget<%= WidgetID %>', 'GetCountGroupByTop', { ProjectName: 'VIEWID<%= WidgetViewID %>', QueryID: '<%= WidgetQueryID %>', GroupByFieldID: '<%= WidgetFieldID %>', TopRecordsLimit: 2, ShowOtherColumn: true });</script>
</div>
