// A small client for an ASP.NET Core SignalR hub (JSON protocol over WebSockets): negotiate,
// handshake, invoke a hub method and receive the hub's calls. The page's sign-in cookie goes with
// the requests.
(function (global) {
    "use strict";
    var RS = "\u001e";

    function HubConnection(url) {
        this.url = url;
        this.handlers = {};
        this.pending = {};
        this.nextId = 1;
        this.socket = null;
    }

    HubConnection.prototype.on = function (target, handler) {
        (this.handlers[target.toLowerCase()] = this.handlers[target.toLowerCase()] || []).push(handler);
    };

    HubConnection.prototype.start = function () {
        var self = this;
        return fetch(self.url + "/negotiate?negotiateVersion=1", { method: "POST", credentials: "same-origin", headers: { "X-Requested-With": "XMLHttpRequest" } })
            .then(function (response) {
                if (!response.ok) { throw new Error("Negotiation failed: " + response.status); }
                return response.json();
            })
            .then(function (negotiation) {
                var token = negotiation.connectionToken || negotiation.connectionId;
                var wsUrl = new URL(self.url, global.location.href);
                wsUrl.protocol = wsUrl.protocol === "https:" ? "wss:" : "ws:";
                wsUrl.search = "?id=" + encodeURIComponent(token);
                return new Promise(function (resolve, reject) {
                    var socket = new WebSocket(wsUrl.toString());
                    var handshaken = false;
                    self.socket = socket;
                    socket.onopen = function () {
                        socket.send(JSON.stringify({ protocol: "json", version: 1 }) + RS);
                    };
                    socket.onerror = function () { if (!handshaken) { reject(new Error("WebSocket error")); } };
                    socket.onclose = function () { if (self.onclose) { self.onclose(); } };
                    socket.onmessage = function (event) {
                        event.data.split(RS).forEach(function (frame) {
                            if (!frame) { return; }
                            var message = JSON.parse(frame);
                            if (!handshaken) {
                                handshaken = true;
                                if (message.error) { reject(new Error(message.error)); } else { resolve(); }
                                return;
                            }
                            self.receive(message);
                        });
                    };
                });
            });
    };

    HubConnection.prototype.receive = function (message) {
        if (message.type === 1) {          // the hub calls the page
            (this.handlers[message.target.toLowerCase()] || []).forEach(function (h) { h.apply(null, message.arguments); });
        } else if (message.type === 3) {   // completion of an invocation
            var call = this.pending[message.invocationId];
            delete this.pending[message.invocationId];
            if (call) { if (message.error) { call.reject(new Error(message.error)); } else { call.resolve(message.result); } }
        } else if (message.type === 6) {   // ping
            this.socket.send(JSON.stringify({ type: 6 }) + RS);
        } else if (message.type === 7) {   // close
            this.socket.close();
        }
    };

    HubConnection.prototype.invoke = function (target) {
        var self = this;
        var args = Array.prototype.slice.call(arguments, 1);
        var id = String(self.nextId++);
        return new Promise(function (resolve, reject) {
            self.pending[id] = { resolve: resolve, reject: reject };
            self.socket.send(JSON.stringify({ type: 1, invocationId: id, target: target, arguments: args }) + RS);
        });
    };

    global.ManagementHubConnection = HubConnection;
})(window);
