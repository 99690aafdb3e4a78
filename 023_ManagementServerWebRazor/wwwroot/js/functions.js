// The browser functions the Blazor UI calls through IJSRuntime.

// The browser's IANA time zone, e.g. "Europe/Berlin" (App, first sign-in).
window.BlazorGuessTimeZone = function () {
    return Intl.DateTimeFormat().resolvedOptions().timeZone || "UTC";
};

// The browser's culture, e.g. "en-US" (App, first sign-in).
window.BlazorDetectCulture = function () {
    return (navigator.languages && navigator.languages[0]) || navigator.language || "en-US";
};

window.BlazorGetDocumentReferrer = function () {
    return document.referrer;
};

window.BlazorSetTitle = function (title) {
    document.title = title;
};

// The backup client's own browser is Internet Explorer's engine (the user agents the web server also treats as
// the client's browser).
window.BlazorIsCustomBrowser = function () {
    return /MSIE|Trident/.test(navigator.userAgent);
};

// Lets the user resize the windows matching selector between the given heights.
window.BlazorSetResizable = function (selector, minimumHeight, maximumHeight) {
    document.querySelectorAll(selector).forEach(function (element) {
        element.style.resize = "vertical";
        element.style.overflow = "auto";
        element.style.minHeight = minimumHeight + "px";
        if (maximumHeight) { element.style.maxHeight = maximumHeight + "px"; }
    });
};

// Downloads an installer from api/BackupClientSetupInstallers({id})/Download, customized by the optional
// management server address and default group.
window.BlazorDownloadBackupClientSetupInstaller = function (baseUrl, backupClientSetupInstallerId, managementServerUrl, managementServerDefaultGroupId, useDefaultManagementServerUrl) {
    var query = [];
    if (managementServerUrl) { query.push("ManagementServerUrl=" + encodeURIComponent(managementServerUrl)); }
    if (managementServerDefaultGroupId !== null && managementServerDefaultGroupId !== undefined) { query.push("ManagementServerDefaultGroupId=" + encodeURIComponent(managementServerDefaultGroupId)); }
    if (useDefaultManagementServerUrl) { query.push("UseDefaultManagementServerUrl=true"); }
    var link = document.createElement("a");
    link.href = baseUrl.replace(/\/?$/, "/") + "api/BackupClientSetupInstallers(" + backupClientSetupInstallerId + ")/Download" + (query.length ? "?" + query.join("&") : "");
    link.download = "";
    document.body.appendChild(link);
    link.click();
    link.remove();
};
