#!/usr/bin/env python3
# Stand-in for the maker's web server (www.app-site.example), which can't be had here.
# Listens on 127.0.0.1 at the port given as first argument; clients reach it as an HTTP proxy,
# so requests arrive with the full URL.
#   POST /log     prints the decoded form as one line
#   GET  /update  200 with the release file (second argument) when its version (third argument,
#                 "M.N") is newer than the versionmajor/versionminor asked, else 204
# Usage: app-site-server.py PORT [RELEASE_FILE M.N]
import json
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import urlsplit, parse_qs


class AppSite(BaseHTTPRequestHandler):
    def do_POST(self):
        if urlsplit(self.path).path != "/log":
            return self.send_error(404)
        body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8")
        form = {key: values[0] for key, values in parse_qs(body, keep_blank_values=True).items()}
        print("log: " + json.dumps(form), flush=True)
        self.send_response(200)
        self.send_header("Content-Length", "0")
        self.end_headers()

    def do_GET(self):
        url = urlsplit(self.path)
        if url.path != "/update":
            return self.send_error(404)
        query = parse_qs(url.query)
        try:
            asked = (int(query["versionmajor"][0]), int(query["versionminor"][0]))
        except (KeyError, ValueError):
            return self.send_error(400)
        if len(sys.argv) > 3 and tuple(int(n) for n in sys.argv[3].split(".")) > asked:
            with open(sys.argv[2], "rb") as release:
                data = release.read()
            self.send_response(200)
            self.send_header("Content-Type", "application/octet-stream")
            self.send_header("Content-Length", str(len(data)))
            self.end_headers()
            self.wfile.write(data)
        else:
            self.send_response(204)
            self.end_headers()


if __name__ == "__main__":
    HTTPServer(("127.0.0.1", int(sys.argv[1])), AppSite).serve_forever()
