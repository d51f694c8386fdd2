# Stand-in for the LANTELIX transfer and update server, which cannot be had here.
# python3 stubs/server.py PORT VERSION UPDATE_FILE
import email, os, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

port, version, update = int(sys.argv[1]), sys.argv[2], sys.argv[3]
base = 'http://localhost:%d/' % port
download = 'updates/' + os.path.basename(update)
files = {'/' + download: open(update, 'rb').read()}


class Handler(BaseHTTPRequestHandler):
    def answer(self, code, body=b''):
        self.send_response(code)
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_GET(self):
        if self.path == '/getLANTELIX.FileTransfer.Definition.ini':
            self.answer(200, ('%supload|%s|%s%s' % (base, version, base, download)).encode())
        else:
            self.answer(200, files[self.path]) if self.path in files else self.answer(404)

    def do_POST(self):
        body = self.rfile.read(int(self.headers['Content-Length'] or 0))
        message = email.message_from_bytes(b'Content-Type: %s\r\n\r\n%s' % (self.headers['Content-Type'].encode(), body))
        parts = [part for part in message.walk() if part.get_filename()]
        if self.path != '/upload' or not parts:
            return self.answer(400)
        path = 'files/%d' % len(files)
        files['/' + path] = parts[0].get_payload(decode=True)
        self.answer(200, (base + path).encode())


ThreadingHTTPServer(('localhost', port), Handler).serve_forever()
