#!/usr/bin/env python3
"""Stand-in for the CyneDor storage device (not the device's software), Python 3 standard library only.

It plays the device the client talks to: the SADP discovery answer (stubs/native/Sadp.c), the Kod web
file manager the client and its browser use, and the device's own API, over a real storage folder.

    python3 stubs/device/device.py --storage DIR [--ip 127.0.0.1] [--http-port 80] [--sadp-port 37020]
        [--serial SN] [--desc DESC] [--type N] [--activated 1] [--uuid UUID] [--no-sadp]
        [--pub-addr ADDR] [--pub-http-port N] [--pub-https-port N]

UDP  ip:sadp-port  "SADP_INQUIRY" -> key=value lines (serial, mac, ipv4, ..., desc, httpport, activated).
HTTP ip:http-port  (device paths are "/"-separated; "/" is the storage folder, shown as "我的文档")
  GET  /explorer/                      page with a <title>; sets cookies kodUserLanguage, kodUserID, KOD_SESSION_ID
  GET  /?user/accessToken              {"code":true,"data":TOKEN} for the session cookie, "data":"" without one
  Kod API, GET or POST (form), each with &accessToken=TOKEN:
  /?explorer/treeList&type=init        tree: the "我的文档" node with its sub-folders
  /?explorer/pathList&path=P           folderList/fileList/pathReadWrite/userSpace/thisPath
  /?explorer/pathInfo&dataArr=[{"type":"file"|"folder","path":P}]
  /?explorer/mkdir&path=P              parents made as needed; an existing path fails
  /?explorer/mkfile&path=P             empty file
  /?explorer/pathRname&path=P&rnameTo=Q
  /?explorer/pathDelete&dataArr=[{"type":..,"path":P}, ...]
  /?explorer/fileUpload&upload_to=DIR  multipart name,size,chunk,chunks,file; chunks joined on the last one
                                       (size=0 without a file part makes an empty file)
  Device API: GET /api/dev_info, GET /api/access_method, POST /api/login (user=admin&password=admin)
Kod replies are {"code":true|false,"data":...}; all keys are ordered for the client's substring parser.
"""
import argparse
import hashlib
import json
import os
import secrets
import shutil
import socket
import tempfile
import threading
import time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

ARGS = None
SESSIONS = {}  # session id -> token
LOCK = threading.Lock()


def dumps(obj):
    return json.dumps(obj, ensure_ascii=False, separators=(",", ":"))


def real_path(path):
    """Device path -> path in the storage folder (None when outside it)."""
    root = os.path.abspath(ARGS.storage)
    full = os.path.abspath(os.path.join(root, (path or "").replace("\\", "/").lstrip("/")))
    return full if full == root or full.startswith(root + os.sep) else None


def dev_path(full, folder=False):
    rel = os.path.relpath(full, os.path.abspath(ARGS.storage)).replace(os.sep, "/")
    p = "/" if rel == "." else "/" + rel
    return p + "/" if folder and not p.endswith("/") else p


def entry(full, folder):
    st = os.stat(full)
    e = {} if folder else {"ext": os.path.splitext(full)[1].lstrip(".").lower()}
    e.update(type="folder" if folder else "file", mode="rwx", atime=int(st.st_atime), ctime=int(st.st_ctime),
             mtime=int(st.st_mtime), isReadable=1, isWriteable=1, size=0 if folder else st.st_size,
             isParent=False)
    e.update(name=os.path.basename(full), path=dev_path(full, folder))
    return e


def path_list(full):
    names = sorted(os.listdir(full))
    folders = [entry(os.path.join(full, n), True) for n in names if os.path.isdir(os.path.join(full, n))]
    files = [entry(os.path.join(full, n), False) for n in names if os.path.isfile(os.path.join(full, n))]
    used = sum(os.path.getsize(os.path.join(d, f)) for d, _, fs in os.walk(ARGS.storage) for f in fs)
    return {"folderList": folders, "fileList": files, "pathReadWrite": "writeable",
            "userSpace": {"sizeMax": 1024 ** 4, "sizeUse": used}, "thisPath": dev_path(full, True)}


def path_info(full):
    if os.path.isdir(full):
        count = [0, 0, 0]
        for d, ds, fs in os.walk(full):
            count[0] += len(fs)
            count[1] += len(ds)
            count[2] += sum(os.path.getsize(os.path.join(d, f)) for f in fs)
        info = {"fileCount": count[0], "folderCount": count[1], "size": count[2]}
        e = entry(full, True)
        e.pop("size")
        info.update(e)
        return info
    e = entry(full, False)
    with open(full, "rb") as f:
        md5 = hashlib.md5(f.read()).hexdigest()
    name, path = e.pop("name"), e.pop("path")
    e.update(fileMd5=md5, name=name, path=path, downloadPath="/?explorer/fileDownload&path=" + path)
    return e


def multipart(body, ctype):
    """multipart/form-data -> {name: bytes}"""
    if "boundary=" not in ctype:
        return {}
    boundary = ctype.split("boundary=", 1)[1].split(";")[0].strip().strip('"').encode()
    fields = {}
    for part in body.split(b"--" + boundary)[1:]:
        if part.startswith(b"--"):
            break
        head, _, data = part.partition(b"\r\n\r\n")
        disp = [h for h in head.decode("utf-8", "replace").split("\r\n") if h.lower().startswith("content-disposition")]
        if disp and 'name="' in disp[0]:
            fields[disp[0].split('name="', 1)[1].split('"', 1)[0]] = data[:-2] if data.endswith(b"\r\n") else data
    return fields


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def log_message(self, fmt, *args):
        pass

    def reply(self, body, ctype="application/json; charset=utf-8", cookies=(), status=200, headers=()):
        data = body.encode("utf-8") if isinstance(body, str) else body
        self.send_response(status)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(data)))
        self.send_header("Connection", "close")
        for c in cookies:
            self.send_header("Set-Cookie", c + "; Path=/")
        for k, v in headers:
            self.send_header(k, v)
        self.end_headers()
        self.wfile.write(data)

    def json(self, code, data, **extra):
        obj = {"code": code, "data": data}
        obj.update(extra)
        self.reply(dumps(obj))

    def cookies(self):
        out = {}
        for c in (self.headers.get("Cookie") or "").split(";"):
            k, _, v = c.strip().partition("=")
            out[k] = v
        return out

    def do_GET(self):
        self.handle_request({}, {})

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0))
        ctype = self.headers.get("Content-Type") or ""
        if ctype.startswith("multipart/form-data"):
            self.handle_request({}, multipart(body, ctype))
        else:
            form = {k: v[0] for k, v in parse_qs(body.decode("utf-8", "replace"), keep_blank_values=True).items()}
            self.handle_request(form, {})

    def handle_request(self, form, files):
        url = urlsplit(self.path.encode("iso-8859-1").decode("utf-8", "replace"))
        route, _, rest = url.query.partition("&")
        if "=" in route:
            route, rest = "", url.query
        args = {k: v[0] for k, v in parse_qs(rest, keep_blank_values=True).items()}
        args.update(form)
        args.update({k: v.decode("utf-8", "replace") for k, v in files.items() if k != "file"})
        try:
            if url.path.startswith("/explorer"):
                return self.explorer_page()
            if url.path.startswith("/api/"):
                return self.device_api(url.path[5:], args)
            if url.path == "/" and route == "user/accessToken":
                token = SESSIONS.get(self.cookies().get("KOD_SESSION_ID"), "")
                return self.json(bool(token), token)
            if url.path == "/" and route.startswith("explorer/"):
                if args.get("accessToken") not in SESSIONS.values():
                    return self.json(False, "accessToken error")
                return self.kod(route[9:], args, files.get("file"))
            if url.path == "/" and not route:
                return self.reply("", "text/html", status=302, headers=[("Location", "/explorer/")])
            self.reply("not found", "text/plain", status=404)
        except OSError as ex:
            self.json(False, str(ex))

    def explorer_page(self):
        with LOCK:
            sid = self.cookies().get("KOD_SESSION_ID")
            if sid not in SESSIONS:
                sid = secrets.token_hex(16)
                SESSIONS[sid] = secrets.token_hex(20)
        page = "<html><head><title>我的文档 - Kod</title></head><body>Kod file manager (stand-in) %s</body></html>"
        self.reply(page % ARGS.serial, "text/html; charset=utf-8",
                   cookies=["kodUserLanguage=zh-CN", "kodUserID=1", "KOD_SESSION_ID=" + sid])

    def device_api(self, name, args):
        if name == "dev_info":
            self.reply(dumps({"Bios": "V1.0.0", "Serial_Number": ARGS.serial, "Model": ARGS.desc,
                                   "Version": "V2.0.2", "active": int(ARGS.activated), "uuid": ARGS.uuid,
                                   "uuid_type": 1}))
        elif name == "access_method":
            self.reply(dumps({"pub_reaccess_addr": ARGS.pub_addr, "port_map_http": ARGS.pub_http_port,
                                   "port_map_https": ARGS.pub_https_port, "port_reaccess_type": 0,
                                   "pub_reaccess_switch": 1 if ARGS.pub_addr else 0}))
        elif name == "login":
            ok = args.get("user") == "admin" and args.get("password") == "admin"
            self.reply(dumps({"code": 0, "user_id": 1, "role": "admin", "access_tokencode": secrets.token_hex(8),
                                   "time": int(time.time()), "remaining_time": 86400} if ok else {"code": -1}))
        else:
            self.reply("not found", "text/plain", status=404)

    def kod(self, action, args, data):
        full = real_path(args.get("path"))
        if action == "treeList":
            root = real_path("/")
            kids = [{"name": n, "type": "folder", "isParent": True, "path": dev_path(os.path.join(root, n), True)}
                    for n in sorted(os.listdir(root)) if os.path.isdir(os.path.join(root, n))]
            return self.json(True, [{"name": "我的文档", "type": "folder", "isParent": True, "path": "/", "children": kids}])
        if action == "pathList":
            return self.json(True, path_list(full)) if full and os.path.isdir(full) else self.json(False, "path not exists")
        if action == "pathInfo" or action == "pathDelete":
            items = [real_path(i.get("path")) for i in json.loads(args.get("dataArr") or "[]")]
            if not items or not all(p and os.path.exists(p) for p in items):
                return self.json(False, "path not exists")
            if action == "pathInfo":
                return self.json(True, path_info(items[0]))
            for p in items:
                shutil.rmtree(p) if os.path.isdir(p) else os.remove(p)
            return self.json(True, "删除成功")
        if action == "mkdir" or action == "mkfile":
            if not full or os.path.exists(full):
                return self.json(False, "已存在")
            if action == "mkdir":
                os.makedirs(full)
            else:
                os.makedirs(os.path.dirname(full), exist_ok=True)
                open(full, "wb").close()
            return self.json(True, "新建成功")
        if action == "pathRname":
            dest = real_path(args.get("rnameTo"))
            if not full or not dest or not os.path.exists(full) or os.path.exists(dest):
                return self.json(False, "重命名失败")
            os.rename(full, dest)
            return self.json(True, "重命名成功")
        if action == "fileUpload":
            return self.upload(args, data)
        self.json(False, "unknown action")

    def upload(self, args, data):
        folder = real_path(args.get("upload_to"))
        name = os.path.basename(args.get("name") or "")
        if not folder or not name:
            return self.json(False, "参数错误")
        os.makedirs(folder, exist_ok=True)
        dest = os.path.join(folder, name)
        chunk, chunks, size = int(args.get("chunk") or 0), int(args.get("chunks") or 1), int(args.get("size") or 0)
        if data is None:
            if size != 0:
                return self.json(False, "no file")
            data = b""
        tmp = os.path.join(tempfile.gettempdir(), "cynedor-part-" + hashlib.md5(dest.encode()).hexdigest())
        with open("%s.%d" % (tmp, chunk), "wb") as f:
            f.write(data)
        if chunk < chunks - 1:
            return self.json(True, "分片上传成功")
        parts = ["%s.%d" % (tmp, i) for i in range(chunks)]
        if not all(os.path.exists(p) for p in parts) or sum(os.path.getsize(p) for p in parts) != size:
            for p in parts:
                os.path.exists(p) and os.remove(p)
            return self.json(False, "分片不完整")
        with open(dest, "wb") as out:
            for p in parts:
                with open(p, "rb") as f:
                    shutil.copyfileobj(f, out)
                os.remove(p)
        self.json(True, "上传成功", info=dev_path(dest))


def sadp_loop():
    sock = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
    sock.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    sock.bind((ARGS.ip, ARGS.sadp_port))
    answer = ("serial=%s\nmac=00:11:22:33:44:%02x\nipv4=%s\nmask=255.0.0.0\ngateway=%s\ntype=%d\nport=8000\n"
              "softver=V2.0.2\ndspver=V1.0\nboottime=2026-01-01 00:00:00\ndesc=%s\nhttpport=%d\nactivated=%s\n"
              % (ARGS.serial, int(ARGS.ip.split(".")[-1]) & 0xff, ARGS.ip, ARGS.ip, ARGS.type, ARGS.desc,
                 ARGS.http_port, ARGS.activated)).encode()
    while True:
        msg, peer = sock.recvfrom(2048)
        if msg.startswith(b"SADP_INQUIRY"):
            sock.sendto(answer, peer)


def main():
    global ARGS
    p = argparse.ArgumentParser(description="CyneDor storage device stand-in")
    p.add_argument("--storage", required=True, help="storage folder (the device's My Documents)")
    p.add_argument("--ip", default="127.0.0.1")
    p.add_argument("--http-port", type=int, default=80)
    p.add_argument("--sadp-port", type=int, default=37020)
    p.add_argument("--serial", default="CD202000000001")
    p.add_argument("--desc", default="CyneDor-H202", help='must contain "202" (or "304" with --type 12345)')
    p.add_argument("--type", type=int, default=12345)
    p.add_argument("--activated", default="1")
    p.add_argument("--uuid", default="")
    p.add_argument("--no-sadp", action="store_true")
    p.add_argument("--pub-addr", default="", help="pub_reaccess_addr of the access-method reply")
    p.add_argument("--pub-http-port", type=int, default=0)
    p.add_argument("--pub-https-port", type=int, default=0)
    ARGS = p.parse_args()
    ARGS.uuid = ARGS.uuid or "UUID-" + ARGS.serial
    os.makedirs(ARGS.storage, exist_ok=True)
    server = ThreadingHTTPServer((ARGS.ip, ARGS.http_port), Handler)
    if not ARGS.no_sadp:
        threading.Thread(target=sadp_loop, daemon=True).start()
    print("device %s on http://%s:%d/ (sadp %s) storage %s" % (ARGS.serial, ARGS.ip, ARGS.http_port,
          "off" if ARGS.no_sadp else ARGS.sadp_port, os.path.abspath(ARGS.storage)), flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
