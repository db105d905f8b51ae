#!/usr/bin/env python3
"""Stand-in for the listings site: serves the pages from site.json beside it; given a user and
password, only to that Basic login. Usage: python3 stubs/site.py [port [user password]]"""
import base64, html, json, os, sys
from http.server import HTTPServer, BaseHTTPRequestHandler
from urllib.parse import urlparse, parse_qs

port, user, password = (sys.argv[1:] + ['8000', '', ''][len(sys.argv) - 1:])[:3]
data = json.load(open(os.path.join(os.path.dirname(os.path.abspath(__file__)), 'site.json')))
login = 'Basic ' + base64.b64encode(f'{user}:{password}'.encode()).decode()


class Site(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        page = int(parse_qs(url.query).get('page', ['1'])[0])
        found = [x for x in data if url.path == f'/listing/{x["id"]}']
        body = (''.join(f'<a href="/listing/{x["id"]}">{html.escape(x["title"])}</a>\n' for x in data[page * 3 - 3:page * 3])
                if url.path == '/listings' else
                ''.join(f'<p class="{k}">{html.escape(found[0][k])}</p>\n' for k in ('title', 'price', 'contact', 'phone')) if found else None)
        code = 401 if user and self.headers.get('Authorization') != login else 404 if body is None else 200
        self.send_response(code)
        self.send_header('Content-Type', 'text/html; charset=utf-8')
        self.end_headers()
        self.wfile.write(f'<html><body>{body if code == 200 else code}</body></html>'.encode())


HTTPServer(('127.0.0.1', int(port)), Site).serve_forever()
