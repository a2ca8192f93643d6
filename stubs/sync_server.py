#!/usr/bin/env python3
"""Stand-in for the car service's sync.php, which cannot be had here.

Start: python3 stubs/sync_server.py PORT DATAFILE  (listens on 127.0.0.1; the program reaches it
through http_proxy=http://127.0.0.1:PORT). DATAFILE holds the service's users, their cars and the
refuellings received from them. A POST with usr, pwd (upper-case hex MD5 of the password's UTF-8 bytes)
and a <synchro_data> body stores the posted refuellings and answers the user's cars as <cars>;
anything else gets a short plain-text error, with status 200 as the program expects.
"""
import hashlib
import sys
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlsplit


class SyncHandler(BaseHTTPRequestHandler):
    def do_POST(self):
        query = parse_qs(urlsplit(self.path).query)
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        self.answer(self.sync(query.get("usr", [""])[0], query.get("pwd", [""])[0], body))

    def sync(self, login, pwd, body):
        tree = ET.parse(self.server.datafile)
        user = next((u for u in tree.getroot().iter("user") if u.findtext("login") == login), None)
        if user is None or hashlib.md5(user.findtext("password", "").encode("utf-8")).hexdigest().upper() != pwd:
            return "Błędny użytkownik lub hasło"
        try:
            posted = ET.fromstring(body)
        except ET.ParseError:
            posted = None
        if posted is None or posted.tag != "synchro_data":
            return "Błędne dane synchronizacji"
        stored = user.find("tankowania")
        if stored is None:
            stored = ET.SubElement(user, "tankowania")
        for entry in posted.iter("tankowanie"):
            old = next((t for t in stored if t.findtext("id") == entry.findtext("id")), None)
            if old is not None:
                stored.remove(old)
            stored.append(entry)
        tree.write(self.server.datafile, encoding="utf-8", xml_declaration=True)
        cars = ET.Element("cars")
        for car in user.iter("car"):
            reply = ET.SubElement(cars, "car")
            ET.SubElement(reply, "id").text = car.findtext("id")
            ET.SubElement(reply, "name").text = car.findtext("name")
            if car.find("del") is not None:
                ET.SubElement(reply, "del").text = "true"
        return ET.tostring(cars, encoding="unicode")

    def answer(self, text):
        data = text.encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/xml; charset=utf-8" if text.startswith("<") else "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    server = HTTPServer(("127.0.0.1", int(sys.argv[1])), SyncHandler)
    server.datafile = sys.argv[2]
    server.serve_forever()
