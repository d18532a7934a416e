#!/usr/bin/env python3
# Plain stand-in for the game's online high score server (hiscore/hiscores.php), which
# cannot be had here. Written from frmhiscores' two callers, IsEligible_Internet and
# SubmitInternetScore: it keeps a top-ten table per gameid for as long as it runs.
# Start: python3 stubs/scoreserver.py PORT   (listens on 127.0.0.1:PORT; the game reaches it
# through http_proxy=http://127.0.0.1:PORT)
import hashlib, sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import urlsplit, parse_qs

tables = {}  # gameid -> list of (name, score), highest first


def position(table, score):
    # the place (1-10) that score would take, as frmhiscores.IsEligible counts it, else 0
    for i, (name, old) in enumerate(table):
        if old < score:
            return i + 1
    return len(table) + 1 if len(table) < 10 else 0


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        args = {k: v[0] for k, v in parse_qs(url.query, keep_blank_values=True).items()}
        if not url.path.endswith("hiscore/hiscores.php"):
            return self.send_error(404)
        table = tables.setdefault(args.get("gameid", ""), [])
        try:
            score = int(args.get("score", ""))
        except ValueError:
            return self.answer(400, "bad score")
        if args.get("action") == "eligible":
            return self.answer(200, str(position(table, score)))
        if args.get("action") == "submit":
            name = args.get("name", "")
            expected = hashlib.md5((args.get("gameid", "") + name + str(score)).encode()).hexdigest()
            place = position(table, score)
            if args.get("hashvalue") != expected:
                return self.answer(403, "bad hash")
            if place:
                table.insert(place - 1, (name, score))
                del table[10:]
            print("gameid %s: %s" % (args.get("gameid"), table), flush=True)
            return self.answer(200, str(place))
        self.answer(400, "unknown action")

    def answer(self, code, text):
        body = text.encode()
        self.send_response(code)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
