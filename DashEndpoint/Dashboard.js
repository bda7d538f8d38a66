// Calls a Dashboard.asmx method by HTTP POST and hands the <Data> answer on.
function mqDashCall(method, args, done) {
    fetch('Dashboard.asmx/' + method, { method: 'POST', credentials: 'same-origin', body: new URLSearchParams(args) })
        .then(function (r) { return r.text(); })
        .then(function (text) { done(new DOMParser().parseFromString(text, 'text/xml')); });
}

// Shows a widget's data: one line per Item, "Field: Value" or the value alone.
function mqDashWidget(id, method, args, suffix) {
    args.Provider = 'Census';
    mqDashCall(method, args, function (xml) {
        var lines = [];
        xml.querySelectorAll('Item').forEach(function (item) {
            var field = item.querySelector('Field');
            lines.push((field ? field.textContent + ': ' : '') + item.querySelector('Value').textContent + (suffix || ''));
        });
        document.querySelector('#' + id + ' .widgetData').innerText = lines.join('\n');
    });
}

// The Add/Remove buttons of the widget library.
function mqDashUpdate(button, status) {
    if (status === 'Required') return;
    var id = button.id.replace('ControlWidget', '');
    mqDashCall('UpdateWidgets', { AddWidgetIDs: status === 'Add' ? id : '', RemoveWidgetIDs: status === 'Remove' ? id : '' }, function () { location.reload(); });
}
