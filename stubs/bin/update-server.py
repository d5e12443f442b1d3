#!/usr/bin/env python3
# Stand-in for the update server: answers GET /version.txt with the version given (default 9.9.9.9)
# and logs each request. Usage: update-server.py [port (8765)] [version]
import http.server, os, sys

port = int(sys.argv[1]) if len(sys.argv) > 1 else 8765
version = sys.argv[2] if len(sys.argv) > 2 else "9.9.9.9"
log = os.environ.get("STUBS_LOG", "/tmp/audio-converter-stubs.log")


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        with open(log, "a") as f:
            f.write("update-server GET %s\n" % self.path)
        body = version.encode() if self.path == "/version.txt" else b""
        self.send_response(200 if body else 404)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


http.server.HTTPServer(("127.0.0.1", port), Handler).serve_forever()
