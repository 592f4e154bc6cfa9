#!/usr/bin/env python3
"""Stand-in for the program's update server, which cannot be had here.

Serves the files of a folder over HTTP on 127.0.0.1, to plain requests and to requests in
proxy form (GET http://host:port/path) alike, so that the program is pointed at it with
http_proxy=http://127.0.0.1:PORT: a request for http://any.host/update/x.xml is answered
with FOLDER/update/x.xml.

Usage: update_server.py FOLDER [PORT]   (PORT unset or 0: a free port). Prints the port.
Started with a pipe as its standard input, it ends when that pipe closes.
"""
import functools
import http.server
import os
import stat
import sys
import threading
import urllib.parse


class Handler(http.server.SimpleHTTPRequestHandler):
    def translate_path(self, path):
        return super().translate_path(urllib.parse.urlsplit(path).path)


def main():
    folder = sys.argv[1]
    port = int(sys.argv[2]) if len(sys.argv) > 2 else 0
    server = http.server.ThreadingHTTPServer(("127.0.0.1", port), functools.partial(Handler, directory=folder))
    print(server.server_address[1], flush=True)
    if stat.S_ISFIFO(os.fstat(0).st_mode):
        threading.Thread(target=lambda: (sys.stdin.read(), os._exit(0)), daemon=True).start()
    server.serve_forever()


if __name__ == "__main__":
    main()
