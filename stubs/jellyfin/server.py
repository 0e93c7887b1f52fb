#!/usr/bin/env python3
"""Stand-in for a Jellyfin media server, serving only what JellyfinRPC calls.

    python3 stubs/jellyfin/server.py PORT [DATA_FILE]

It listens on 127.0.0.1:PORT. DATA_FILE (data.json beside this file when not given) holds the
users, the API keys, whether Quick Connect is on and the sessions now playing; it is read again
on each request, so what plays can be changed while it runs. Access tokens and Quick Connect
requests are kept in memory."""
import json
import os
import random
import re
import secrets
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

DATA_FILE = sys.argv[2] if len(sys.argv) > 2 else os.path.join(os.path.dirname(os.path.abspath(__file__)), "data.json")
tokens = set()
quick_connect = {}  # secret -> {"Code", "Secret", "Authenticated", "UserId"}


def load():
    with open(DATA_FILE, encoding="utf-8") as f:
        return json.load(f)


class Handler(BaseHTTPRequestHandler):
    def log_message(self, *args):
        pass

    def reply(self, status, body=None):
        data = json.dumps(body).encode() if body is not None else b""
        self.send_response(status)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def body(self):
        raw = self.rfile.read(int(self.headers.get("Content-Length") or 0))
        return {k.lower(): v for k, v in json.loads(raw or b"{}").items()}

    def signed_in(self, data, user):
        token = secrets.token_hex(16)
        tokens.add(token)
        return 200, {"User": {"Id": user["Id"], "Name": user["Name"], "ServerId": data["ServerId"]},
                     "AccessToken": token, "ServerId": data["ServerId"]}

    def do_GET(self):
        self.reply(*self.route("GET"))

    def do_POST(self):
        self.reply(*self.route("POST"))

    def route(self, method):
        url = urlparse(self.path)
        path = (method, url.path.rstrip("/").lower())
        query = {k.lower(): v[0] for k, v in parse_qs(url.query).items()}
        data = load()
        users = {u["Id"]: u for u in data["Users"]}

        if path in (("GET", "/sessions"), ("GET", "/system/info")):
            if query.get("api_key") not in set(data["ApiKeys"]) | tokens:
                return 401, None
            if path[1] == "/sessions":
                return 200, data["Sessions"]
            info = {"ServerName": data["ServerName"], "Id": data["ServerId"], "Version": data["Version"]}
            if data.get("LogoUrl"):
                info["LogoUrl"] = data["LogoUrl"]
            return 200, info

        if path == ("POST", "/users/authenticatebyname"):
            auth = self.headers.get("Authorization", "")
            if not auth.startswith("MediaBrowser ") or not re.search(r'DeviceId="[^"]+"', auth):
                return 400, None
            body = self.body()
            for user in users.values():
                if user["Name"] == body.get("username") and user["Password"] == body.get("pw"):
                    return self.signed_in(data, user)
            return 401, None

        if path == ("GET", "/quickconnect/initiate"):
            if not data["QuickConnect"]:
                return 401, None
            request = {"Code": "%06d" % random.randrange(10 ** 6), "Secret": secrets.token_hex(32),
                       "Authenticated": False}
            quick_connect[request["Secret"]] = request
            return 200, request

        if path == ("GET", "/quickconnect/connect"):
            request = quick_connect.get(query.get("secret"))
            return (200, request) if request else (404, None)

        if path == ("POST", "/quickconnect/authorize"):
            for request in quick_connect.values():
                if request["Code"] == query.get("code") and query.get("userid") in users:
                    request.update(Authenticated=True, UserId=query["userid"])
                    return 200, True
            return 404, None

        if path == ("POST", "/users/authenticatewithquickconnect"):
            request = quick_connect.get(self.body().get("accesstoken"))
            if not request or not request["Authenticated"]:
                return 401, None
            del quick_connect[request["Secret"]]
            return self.signed_in(data, users[request["UserId"]])

        return 404, None


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
