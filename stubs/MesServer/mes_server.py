#!/usr/bin/env python3
"""Stand-in for the outside MES server that program A posts to (settings MesServer:*): it is not
served by any registry and cannot be reached here. Listens on 127.0.0.1 only.

POST <any path> with a JSON body and the token header -> {"code":200,"message":"ok","data":"<items>"}
  (the shape EcsAPI's Response and HttpPostWithBack read; data is the number of items received).
  A wrong or missing token -> code 401; a body that is not JSON -> code 400 (HTTP status is 200 either way).
GET /last?path=<path> -> the last JSON body posted to that path (null if none), so a caller can check it.
Start: python3 stubs/MesServer/mes_server.py [port] [token]   (defaults 5090 and env MES_TOKEN or "mes-token")
"""
import json, os, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlparse, parse_qs

PORT = int(sys.argv[1]) if len(sys.argv) > 1 else 5090
TOKEN = sys.argv[2] if len(sys.argv) > 2 else os.environ.get("MES_TOKEN", "mes-token")
last = {}


class Handler(BaseHTTPRequestHandler):
    def answer(self, obj):
        body = json.dumps(obj, ensure_ascii=False).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_POST(self):
        raw = self.rfile.read(int(self.headers.get("Content-Length") or 0))
        if self.headers.get("token") != TOKEN:
            return self.answer({"code": 401, "message": "token invalid", "data": None})
        try:
            data = json.loads(raw.decode("utf-8"))
        except ValueError:
            return self.answer({"code": 400, "message": "body is not JSON", "data": None})
        last[urlparse(self.path).path] = data
        items = data.get("assembleScanList", [data]) if isinstance(data, dict) else data
        self.answer({"code": 200, "message": "ok", "data": str(len(items))})

    def do_GET(self):
        url = urlparse(self.path)
        if url.path != "/last":
            return self.answer({"code": 404, "message": "not found", "data": None})
        self.answer(last.get(parse_qs(url.query).get("path", [""])[0]))

    def log_message(self, *args):
        pass


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
