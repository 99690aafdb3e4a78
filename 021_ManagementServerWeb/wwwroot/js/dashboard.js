// The dashboard: totals and latest jobs read from the management hub, redrawn when the hub sends
// updates.
(function () {
    "use strict";
    var basePath = document.querySelector("base") ? document.querySelector("base").getAttribute("href") : "/";
    var hub = new ManagementHubConnection(basePath.replace(/\/$/, "") + "/signalr");
    var status = document.getElementById("hub-status");

    function fill(tableId, rows) {
        var body = document.querySelector("#" + tableId + " tbody");
        body.innerHTML = "";
        rows.forEach(function (cells) {
            var tr = document.createElement("tr");
            cells.forEach(function (cell) {
                var td = document.createElement("td");
                td.textContent = cell === null || cell === undefined ? "" : String(cell);
                tr.appendChild(td);
            });
            body.appendChild(tr);
        });
    }

    function groups(result) {
        // A data source result grouped by one field: [{ Value, Count | Items }] (Kendo form).
        var data = (result && (result.Groups || result.groups)) || [];
        return data.map(function (g) {
            var items = g.Items || g.items || [];
            var count = g.Count !== undefined ? g.Count : (g.count !== undefined ? g.count : items.length);
            return [g.Value !== undefined ? g.Value : g.value, count];
        });
    }

    function showAgents(data) {
        fill("agent-totals", (data || []).map(function (x) {
            var connected = x.Connected !== undefined ? x.Connected : x.connected;
            return [x.Status || x.status || (connected ? "Connected" : "Disconnected"), x.Total !== undefined ? x.Total : x.total];
        }));
    }

    function showJobs(result) {
        var data = (result && (result.Data || result.data)) || [];
        fill("latest-jobs", data.map(function (j) {
            return [j.JobName || j.jobName, j.Agent ? (j.Agent.FriendlyName || j.Agent.friendlyName) : "", j.StartDateTime || j.startDateTime, j.Status !== undefined ? j.Status : j.status];
        }));
    }

    var grouped = function (field) { return { Take: 0, Skip: 0, Group: [{ Field: field, Dir: "asc" }] }; };

    hub.on("AgentTotalsByConnectedStatusUpdated", showAgents);
    hub.on("JobTotalsByTypeUpdated", function (r) { fill("job-totals-by-type", groups(r)); });
    hub.on("JobTotalsByStatusUpdated", function (r) { fill("job-totals-by-status", groups(r)); });
    // A changed job (reported by the management service through the agent hub) comes as a one-row
    // result: the latest jobs are read again.
    function loadJobs() { return hub.invoke("GetJobs", { Take: 10, Skip: 0 }).then(showJobs); }
    hub.on("JobUpdated", function () { loadJobs(); });
    hub.on("JobDeleted", function () { loadJobs(); });
    hub.onclose = function () { status.textContent = "Disconnected from the management hub."; };

    hub.start()
        .then(function () {
            status.textContent = "Connected to the management hub.";
            return Promise.all([
                hub.invoke("GetAgentTotalsByConnectedStatus").then(showAgents),
                hub.invoke("GetJobTotalsByType", grouped("JobType")).then(function (r) { fill("job-totals-by-type", groups(r)); }),
                hub.invoke("GetJobTotalsByStatus", grouped("Status")).then(function (r) { fill("job-totals-by-status", groups(r)); }),
                loadJobs()
            ]);
        })
        .catch(function (error) { status.textContent = "The management hub could not be read: " + error.message; });
})();
