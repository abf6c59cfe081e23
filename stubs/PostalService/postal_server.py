#!/usr/bin/env python3
# Stand-in for the public postal code web service (openapi.epost.go.kr road-name address search),
# which these machines can't reach. Run it as an HTTP proxy: http_proxy=http://127.0.0.1:8089
# Usage: python3 postal_server.py [port]   (default 8089, binds 127.0.0.1 only)
# Answers rows of addresses.tsv whose road-name address (lnmAdres) contains srchwrd, at most
# countPerPage, in the service's XML shape; no match gives the cmmMsgHeader alone.
import os, sys, datetime
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit, parse_qs
from xml.sax.saxutils import escape

DATA = os.path.join(os.path.dirname(os.path.abspath(__file__)), 'addresses.tsv')


def load_rows():
    rows = []
    with open(DATA, encoding='utf-8') as f:
        for line in f:
            if line.strip() and not line.startswith('#'):
                zip_no, lnm, rn = line.rstrip('\r\n').split('\t')[:3]
                rows.append((zip_no, lnm, rn))
    return rows


def to_int(value, default):
    try:
        return max(1, int(value))
    except (TypeError, ValueError):
        return default


def build_xml(word, per_page, page):
    matches = [r for r in load_rows() if word and word in r[1]]
    total = len(matches)
    shown = matches[(page - 1) * per_page:page * per_page]
    now = datetime.datetime.now().strftime('%Y%m%d%H%M%S')
    head = dict(requestMsgId='', responseMsgId='', responseTime=now, successYN='Y',
                returnCode='00', errMsg='', totalCount=total, countPerPage=per_page,
                totalPage=(total + per_page - 1) // per_page, currentPage=page)
    out = ['<?xml version="1.0" encoding="UTF-8" standalone="yes"?>', '<NewAddressListResponse>',
           '<cmmMsgHeader>' + ''.join('<%s>%s</%s>' % (k, escape(str(v)), k) for k, v in head.items())
           + '</cmmMsgHeader>']
    for zip_no, lnm, rn in shown:
        out.append('<newAddressListAreaCdSearchAll><zipNo>%s</zipNo><lnmAdres>%s</lnmAdres>'
                   '<rnAdres>%s</rnAdres></newAddressListAreaCdSearchAll>'
                   % (escape(zip_no), escape(lnm), escape(rn)))
    out.append('</NewAddressListResponse>')
    return '\n'.join(out).encode('utf-8')


class Handler(BaseHTTPRequestHandler):
    protocol_version = 'HTTP/1.1'

    def do_GET(self):
        # Proxy requests carry an absolute URI; direct ones a plain path. urlsplit handles both.
        query = parse_qs(urlsplit(self.path).query, encoding='utf-8')
        get = lambda k: query.get(k, [''])[0]
        body = build_xml(get('srchwrd').strip(), to_int(get('countPerPage'), 10),
                         to_int(get('currentPage'), 1))
        self.send_response(200)
        self.send_header('Content-Type', 'text/xml; charset=UTF-8')
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == '__main__':
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8089
    server = ThreadingHTTPServer(('127.0.0.1', port), Handler)
    print('Postal service stand-in on http://127.0.0.1:%d' % port, flush=True)
    server.serve_forever()
