#!/usr/bin/env python3
"""Stand-in for the licence server: answers the paths LicenseControl calls, on 127.0.0.1, and
always refuses. Usage: server.py PORT (0 picks a free port); prints the port it listens on."""
import json
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer

REFUSAL = {"status": False, "message": "Licenca recusada pelo servidor"}


class Handler(BaseHTTPRequestHandler):
    def answer(self, body):
        data = json.dumps(body).encode()
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        self.answer({"status": True, "message": "Servidor de licencas"})

    def do_POST(self):
        self.rfile.read(int(self.headers.get("Content-Length") or 0))
        self.answer(REFUSAL)

    def log_message(self, *args):
        pass


if __name__ == "__main__":
    server = HTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 0), Handler)
    print(server.server_address[1], flush=True)
    server.serve_forever()
