// Stands in for Telerik UI for Blazor's telerik-blazor.js: saves exported files, opens popups from their toggle
// element, and posts a chosen file to an upload's SaveUrl.
window.telerikBlazor = {
    saveFile: function (fileName, base64, mimeType) {
        var link = document.createElement("a");
        link.download = fileName;
        link.href = "data:" + mimeType + ";base64," + base64;
        document.body.appendChild(link);
        link.click();
        link.remove();
    },
    bindToggle: function (toggleSelector, popupId, dotNetRef) {
        var toggle = document.querySelector(toggleSelector);
        if (!toggle) { return; }
        toggle.addEventListener("click", function (e) {
            var popup = document.getElementById(popupId);
            if (popup && popup.contains(e.target)) { return; }
            dotNetRef.invokeMethodAsync("Toggle");
        });
    },
    bindUpload: function (inputId, dotNetRef) {
        var input = document.getElementById(inputId);
        input.addEventListener("change", async function () {
            var files = Array.prototype.map.call(input.files, function (f, i) {
                var dot = f.name.lastIndexOf(".");
                return { id: String(i), name: f.name, size: f.size, extension: dot < 0 ? "" : f.name.substring(dot) };
            });
            if (files.length === 0 || !(await dotNetRef.invokeMethodAsync("Select", files))) { input.value = ""; return; }
            var data = new FormData();
            Array.prototype.forEach.call(input.files, function (f) { data.append(input.dataset.saveField, f, f.name); });
            var request = new XMLHttpRequest();
            request.open("POST", input.dataset.saveUrl);
            request.withCredentials = true;
            request.onloadend = function () {
                input.value = "";
                dotNetRef.invokeMethodAsync("Done", files, {
                    status: request.status, statusText: request.statusText,
                    responseType: request.responseType, responseText: request.responseText
                });
            };
            request.send(data);
        });
    }
};
