#!/usr/bin/env python3
"""Stand-in for the vendor's web setup service, its file host and the internet check page.

It serves, on 127.0.0.1 only, what the web setup client calls:
  GET  /                             200: the internet check
  GET  /web_setup/login.php          200: the "is the server up" check
  POST /web_setup/login.php          sign in with act=<codes> or u=<sha1 user>&p=<sha1 password>
  POST /web_setup/save_log_dwl.php   records a downloaded file of a client
  GET  /web_setup/startpage.php, /web_setup/download_page.php?img=NAME   small HTML pages
  GET  /files/NAME                   the files, honouring Range: bytes=N- (on --files-port, where given)
The accounts come from a JSON data file; the files from a folder.
"""
import argparse
import datetime
import hashlib
import html
import json
import os
import threading
import time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, quote, unquote, urlsplit

MESSAGES = {
    'refused': ('Codici cliente o credenziali non validi.', 'Invalid client codes or credentials.'),
    'locked': ('Indirizzo IP bloccato: troppi tentativi errati oggi.', 'IP address locked: too many failed attempts today.'),
}
LOCK_FROM_FAILURE = 3
CHUNK = 64 * 1024


def sha1_hex(text):
    return hashlib.sha1(text.encode('utf-8')).hexdigest()


class Service:
    def __init__(self, accounts_file, files_dir, files_host, log_file, rate):
        with open(accounts_file, encoding='utf-8') as f:
            data = json.load(f)
        self.accounts = data['accounts']
        self.showreel = data['showreel']
        self.files_dir = files_dir
        self.files_host = files_host
        self.log_file = log_file
        self.rate = rate
        self.failures = {}
        self.lock = threading.Lock()

    def find_account(self, form):
        for account in self.accounts:
            if 'act' in form and form['act'] == ''.join(account['codes']):
                return account
            if 'u' in form and form['u'] == sha1_hex(account['user']) and form.get('p') == sha1_hex(account['password']):
                return account
        return None

    def login(self, form, caller):
        lang = 0 if form.get('lang') == '0' else 1
        key = (caller, datetime.date.today())
        with self.lock:
            failures = self.failures.get(key, 0)
            account = None if failures >= LOCK_FROM_FAILURE else self.find_account(form)
            if account is None:
                failures += 1
                self.failures[key] = failures
        answer = {'IpCli': caller, 'NumDayErr': failures, 'IpLock': 1 if failures >= LOCK_FROM_FAILURE else 0}
        if account is None:
            reason = 'locked' if answer['IpLock'] else 'refused'
            answer.update(ReqResult='ERR', MessageReturn=MESSAGES[reason][lang])
            return [answer]
        answer.update(
            ReqResult='OK',
            MessageReturn='',
            CheckLocalFile=account['check_local_file'],
            IdCli=account['id'],
            Dvdfiles=['http://%s/files/%s' % (self.files_host, quote(name)) for name in account['files']],
            Bytefiles=[os.path.getsize(os.path.join(self.files_dir, name)) for name in account['files']],
            DvdVersion=account['version'],
            ShowReelImg=self.showreel,
        )
        return [answer]

    def save_log(self, form):
        if not any(account['id'] == form.get('idcli') for account in self.accounts):
            return 'ERR unknown client'
        with self.lock, open(self.log_file, 'a', encoding='utf-8') as log:
            log.write('%s\t%s\n' % (form['idcli'], form.get('f', '')))
        return 'OK'


class Handler(BaseHTTPRequestHandler):
    service = None

    def send_text(self, status, body, content_type='text/html; charset=utf-8'):
        data = body.encode('utf-8')
        self.send_response(status)
        self.send_header('Content-Type', content_type)
        self.send_header('Content-Length', str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        url = urlsplit(self.path)
        query = {k: v[0] for k, v in parse_qs(url.query).items()}
        if url.path == '/':
            self.send_text(200, '<html><body>online</body></html>')
        elif url.path == '/web_setup/login.php':
            self.send_text(200, '<html><body>web setup</body></html>')
        elif url.path == '/web_setup/startpage.php':
            self.send_text(200, '<html><body><h1>Web Setup</h1></body></html>')
        elif url.path == '/web_setup/download_page.php':
            img = html.escape(query.get('img', ''))
            self.send_text(200, '<html><body><img src="/showreel/%s" alt="%s"></body></html>' % (img, img))
        elif url.path.startswith('/files/'):
            self.send_file(unquote(url.path[len('/files/'):]))
        else:
            self.send_text(404, 'not found')

    def do_POST(self):
        length = int(self.headers.get('Content-Length', 0))
        form = {k: v[0] for k, v in parse_qs(self.rfile.read(length).decode('utf-8')).items()}
        path = urlsplit(self.path).path
        if path == '/web_setup/login.php':
            answer = self.service.login(form, self.client_address[0])
            self.send_text(200, json.dumps(answer), 'application/json')
        elif path == '/web_setup/save_log_dwl.php':
            self.send_text(200, self.service.save_log(form), 'text/plain')
        else:
            self.send_text(404, 'not found')

    def send_file(self, name):
        path = os.path.join(self.service.files_dir, os.path.basename(name))
        if not os.path.isfile(path):
            self.send_text(404, 'not found')
            return
        size = os.path.getsize(path)
        start = 0
        wanted = self.headers.get('Range', '')
        if wanted.startswith('bytes='):
            start = int(wanted[len('bytes='):].split('-')[0] or 0)
            if start >= size:
                self.send_response(416)
                self.send_header('Content-Range', 'bytes */%d' % size)
                self.send_header('Content-Length', '0')
                self.end_headers()
                return
            self.send_response(206)
            self.send_header('Content-Range', 'bytes %d-%d/%d' % (start, size - 1, size))
        else:
            self.send_response(200)
        self.send_header('Content-Type', 'application/octet-stream')
        self.send_header('Content-Length', str(size - start))
        self.end_headers()
        with open(path, 'rb') as f:
            f.seek(start)
            try:
                while True:
                    chunk = f.read(CHUNK)
                    if not chunk:
                        break
                    self.wfile.write(chunk)
                    if self.service.rate:
                        time.sleep(len(chunk) / self.service.rate)
            except (BrokenPipeError, ConnectionResetError):
                pass

    def log_message(self, fmt, *args):
        pass


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument('--port', type=int, default=8931)
    parser.add_argument('--accounts', default=os.path.join(os.path.dirname(os.path.abspath(__file__)), 'accounts.json'))
    parser.add_argument('--files', required=True, help='folder of the files to download')
    parser.add_argument('--log', required=True, help='file that records each logged download')
    parser.add_argument('--files-port', type=int, default=0, help='port of the file host, as the files have a host of their own (0: --port)')
    parser.add_argument('--rate', type=int, default=0, help='bytes per second for the files (0: no limit)')
    args = parser.parse_args()
    files_port = args.files_port or args.port
    Handler.service = Service(args.accounts, args.files, '127.0.0.1:%d' % files_port, args.log, args.rate)
    servers = [ThreadingHTTPServer(('127.0.0.1', port), Handler) for port in sorted({args.port, files_port})]
    for server in servers:
        server.daemon_threads = True
        threading.Thread(target=server.serve_forever, daemon=True).start()
    threading.Event().wait()


if __name__ == '__main__':
    main()
