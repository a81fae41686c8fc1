#!/usr/bin/env python3
# Zastępczy serwer API paczkomatów (stand-in, nie serwer InPost): na 127.0.0.1, dane w paczkomaty.json obok.
# Sprawdza konta, tworzy i zmienia paczki (w pamięci), buduje etykiety i potwierdzenia PDF z danych paczki.
# Uruchomienie: python3 stubs/paczkomaty.py [port]   (domyślnie 8765)
import json
import os
import struct
import sys
import zlib
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlsplit
from xml.sax.saxutils import escape

DANE = json.load(open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "paczkomaty.json"), encoding="utf-8"))
PACZKI = {}
STRONY = {"/info.html": "Informacje o paczkomatach", "/regulamin.html": "Regulamin usług", "/rejestracja.html": "Rejestracja konta"}


class Blad(Exception):
    def __init__(self, klucz, tekst):
        Exception.__init__(self, tekst)
        self.klucz = klucz


def xml(tresc):
    return "<?xml version=\"1.0\" encoding=\"UTF-8\"?><paczkomaty>" + tresc + "</paczkomaty>"


def znaczniki(slownik):
    return "".join("<%s>%s</%s>" % (k, escape(str(v)), k) for k, v in slownik.items())


def pdf(linie):
    # jednostronicowy PDF z liniami tekstu (Helvetica, bez kompresji)
    def tekst(s):
        return s.replace("\\", "\\\\").replace("(", "\\(").replace(")", "\\)")
    strumien = ("BT /F1 12 Tf 16 TL 50 800 Td " + " ".join("(%s) '" % tekst(l) for l in linie) + " ET").encode("cp1252", "replace")
    obiekty = [b"<< /Type /Catalog /Pages 2 0 R >>", b"<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
               b"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
               b"<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
               b"<< /Length %d >>\nstream\n" % len(strumien) + strumien + b"\nendstream"]
    wynik, pozycje = b"%PDF-1.4\n", []
    for i, o in enumerate(obiekty, 1):
        pozycje.append(len(wynik))
        wynik += b"%d 0 obj\n" % i + o + b"\nendobj\n"
    xref = len(wynik)
    wynik += b"xref\n0 %d\n0000000000 65535 f \n" % (len(obiekty) + 1) + b"".join(b"%010d 00000 n \n" % p for p in pozycje)
    return wynik + b"trailer\n<< /Size %d /Root 1 0 R >>\nstartxref\n%d\n%%%%EOF\n" % (len(obiekty) + 1, xref)


def png_puste():
    # biały obrazek 1x1 jako logo
    def blok(typ, dane):
        return struct.pack(">I", len(dane)) + typ + dane + struct.pack(">I", zlib.crc32(typ + dane))
    return (b"\x89PNG\r\n\x1a\n" + blok(b"IHDR", struct.pack(">IIBBBBB", 1, 1, 8, 2, 0, 0, 0))
            + blok(b"IDAT", zlib.compress(b"\x00\xff\xff\xff")) + blok(b"IEND", b""))


def kwota(wartosc, nazwa):
    try:
        return float(wartosc or "0")
    except ValueError:
        raise Blad("InvalidField", "Invalid value of " + nazwa + ": " + wartosc)


def paczka(p, konto):
    if p not in PACZKI or PACZKI[p]["nadawca"] != konto:
        raise Blad("PackNotFound", "No delivery pack with code " + p)
    return PACZKI[p]


def maszyny(platnosc):
    # nieznana wartość paymentavailable niczego nie odfiltrowuje
    return [m for m in DANE["paczkomaty"] if platnosc not in ("t", "f") or m["paymentavailable"] == platnosc]


def lista_maszyn(lista):
    return xml("".join("<machine>" + znaczniki(m) + "</machine>" for m in lista))


def najblizsze(kod, platnosc):
    # odległość liczona różnicą kodów pocztowych
    if len(kod) != 6 or kod[2] != "-" or not (kod[:2] + kod[3:]).isdigit():
        raise Blad("InvalidPostCode", "Invalid post code: " + kod)
    liczba = int(kod.replace("-", ""))
    return lista_maszyn(sorted(maszyny(platnosc), key=lambda m: abs(int(m["postcode"].replace("-", "")) - liczba))[:3])


def utworz(konto, tresc):
    wyniki = ""
    for p in tresc.findall("pack"):
        pole = {e.tag: (e.text or "").strip() for e in p}
        if pole.get("boxMachineName") not in [m["name"] for m in DANE["paczkomaty"]]:
            raise Blad("InvalidBoxMachineName", "Unknown box machine: " + pole.get("boxMachineName", ""))
        if pole.get("packType") not in DANE["cennik"]["packtype"]:
            raise Blad("InvalidPackType", "Invalid pack type: " + pole.get("packType", ""))
        if "@" not in pole.get("adreseeEmail", ""):
            raise Blad("InvalidAdreseeEmail", "Invalid adresee email: " + pole.get("adreseeEmail", ""))
        if len(pole.get("phoneNum", "")) != 9 or not pole["phoneNum"].isdigit():
            raise Blad("InvalidPhoneNum", "Invalid phone number: " + pole.get("phoneNum", ""))
        cennik = DANE["cennik"]
        ubezpieczenie, pobranie = kwota(pole.get("insuranceAmount"), "insuranceAmount"), kwota(pole.get("onDeliveryAmount"), "onDeliveryAmount")
        progi = [int(k) for k in cennik["insurance"] if int(k) >= ubezpieczenie]
        if not progi:
            raise Blad("InvalidInsuranceAmount", "Insurance amount over limit")
        if pobranie > float(cennik["on_delivery_limit"]):
            raise Blad("InvalidOnDeliveryAmount", "On delivery amount over limit")
        oplata = float(cennik["packtype"][pole["packType"]])
        if ubezpieczenie:
            oplata += float(cennik["insurance"][str(min(progi))])
        if pobranie:
            oplata += float(cennik["on_delivery_payment"]) + pobranie * float(cennik["on_delivery_percentage"]) / 100
        kod = "6" + str(len(PACZKI) + 1).zfill(21)
        PACZKI[kod] = {"nadawca": konto, "id": pole.get("id", ""), "odbiorca": pole["adreseeEmail"], "telefon": pole["phoneNum"],
                       "paczkomat": pole["boxMachineName"], "gabaryt": pole["packType"], "ubezpieczenie": ubezpieczenie,
                       "pobranie": pobranie, "informacja": pole.get("customerRef", ""), "status": "Created", "oplata": "%.2f" % oplata}
        wyniki += "<pack>" + znaczniki({"id": pole.get("id", ""), "packcode": kod, "calculatedchargeamount": "%.2f" % oplata}) + "</pack>"
    return xml(wyniki)


def opis(kod, p):
    return ["Paczka: " + kod, "Numer wlasny: " + p["id"], "Odbiorca: " + p["odbiorca"] + ", tel. " + p["telefon"],
            "Paczkomat: " + p["paczkomat"] + ", gabaryt " + p["gabaryt"], "Ubezpieczenie: %.2f, pobranie: %.2f" % (p["ubezpieczenie"], p["pobranie"]),
            "Informacja: " + p["informacja"], "Status: " + p["status"]]


def potwierdzenie(konto, tresc):
    linie = ["Potwierdzenie nadania", "Nadawca: " + konto]
    if (tresc.findtext("testprintout") or "").strip() in ("1", "t", "true"):
        linie.insert(0, "WYDRUK TESTOWY")
    for k in tresc.findall("pack/packcode"):
        kod = (k.text or "").strip()
        linie += [""] + opis(kod, paczka(kod, konto))
    return pdf(linie)


def zmien_gabaryt(konto, kod, gabaryt):
    p = paczka(kod, konto)
    if gabaryt not in DANE["cennik"]["packtype"]:
        raise Blad("", "Invalid pack size: " + gabaryt)
    if p["status"] not in ("Created", "Prepared"):
        raise Blad("", "Pack size can not be changed in status " + p["status"])
    p["gabaryt"] = gabaryt
    return "1"


def anuluj(konto, kod):
    p = paczka(kod, konto)
    if p["status"] not in ("Created", "Prepared"):
        raise Blad("", "[143] Problem with cancelling pack in status " + p["status"])
    p["status"] = "Cancelled"
    return "1"


def oplac(konto, kod):
    p = paczka(kod, konto)
    if p["status"] != "Created":
        raise Blad("PackNotCreated", "Pack can not be paid in status " + p["status"])
    p["status"] = "Prepared"
    return "1"


def cennik():
    c = DANE["cennik"]
    return xml(znaczniki({k: c[k] for k in ("on_delivery_payment", "on_delivery_percentage", "on_delivery_limit")})
               + "".join("<packtype><type>%s</type><price>%s</price></packtype>" % t for t in c["packtype"].items())
               + "".join("<insurance><limit>%s</limit><price>%s</price></insurance>" % t for t in c["insurance"].items()))


def obsluga(polecenie, dane, adres):
    d = lambda k: dane.get(k, [""])[0]
    if polecenie == "listmachines_xml":
        return lista_maszyn(maszyny(d("paymentavailable")))
    if polecenie == "findnearestmachines":
        return najblizsze(d("postcode"), d("paymentavailable"))
    if polecenie == "getpackstatus":
        if d("packcode") not in PACZKI:
            raise Blad("PackNotFound", "No delivery pack with code " + d("packcode"))
        return xml("<status>" + PACZKI[d("packcode")]["status"] + "</status>")
    if polecenie == "findcustomer":
        if d("email") not in DANE["klienci"]:
            raise Blad("CustomerNotFound", "Customer not found: " + d("email"))
        pref, alt = DANE["klienci"][d("email")]
        return xml("<customer>" + znaczniki({"email": d("email"), "preferedBoxMachineName": pref, "alternativeBoxMachineName": alt}) + "</customer>")
    if polecenie == "getparams":
        return xml("<params>" + znaczniki({"logo_url": adres + "/logo.png", "info_url": adres + "/info.html",
                                           "rules_url": adres + "/regulamin.html", "register_url": adres + "/rejestracja.html"}) + "</params>")
    # dalej polecenia tylko dla zalogowanych
    klucz = "" if polecenie in ("change_packsize", "cancelpack") else "LoginError"
    konto = d("email")
    if DANE["konta"].get(konto) != d("password"):
        raise Blad(klucz, "Invalid login or password")
    if polecenie in ("createdeliverypacks", "getconfirmprintout"):
        try:
            tresc = ET.fromstring(d("content"))
        except ET.ParseError as e:
            raise Blad("InvalidXml", "Invalid XML: " + str(e))
        return utworz(konto, tresc) if polecenie == "createdeliverypacks" else potwierdzenie(konto, tresc)
    if polecenie == "getsticker":
        p = paczka(d("packcode"), konto)
        if p["status"] == "Cancelled":
            raise Blad("PackCancelled", "Pack is cancelled")
        return pdf(["Etykieta paczkomatowa", ""] + opis(d("packcode"), p))
    if polecenie == "pricelist":
        return cennik()
    if polecenie == "payforpack":
        return oplac(konto, d("packcode"))
    if polecenie == "setcustomerref":
        paczka(d("packcode"), konto)["informacja"] = d("customerref")
        return xml("<pack><packcode>" + d("packcode") + "</packcode><status>Set</status></pack>")
    try:
        if polecenie == "change_packsize":
            return zmien_gabaryt(konto, d("packcode"), d("packsize"))
        if polecenie == "cancelpack":
            return anuluj(konto, d("packcode"))
    except Blad as b:
        raise Blad("", str(b))
    raise Blad("UnknownMethod", "Unknown method: " + polecenie)


class Serwer(BaseHTTPRequestHandler):
    def odpowiedz(self, tresc, typ):
        dane = tresc if isinstance(tresc, bytes) else tresc.encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", typ)
        self.send_header("Content-Length", str(len(dane)))
        self.end_headers()
        self.wfile.write(dane)

    def zapytanie(self, cialo):
        adres = urlsplit(self.path)
        if adres.path == "/logo.png":
            return self.odpowiedz(png_puste(), "image/png")
        if adres.path in STRONY:
            return self.odpowiedz("<html><head><meta charset=\"utf-8\"><title>%s</title></head><body><h1>%s</h1></body></html>"
                                  % ((STRONY[adres.path],) * 2), "text/html; charset=utf-8")
        dane = parse_qs(adres.query, keep_blank_values=True)
        dane.update(parse_qs(cialo, keep_blank_values=True))
        try:
            wynik = obsluga(dane.get("do", [""])[0], dane, "http://" + self.headers.get("Host", "127.0.0.1"))
        except Blad as b:
            wynik = xml("<error key=\"%s\">%s</error>" % (b.klucz, escape(str(b))))
        self.odpowiedz(wynik, "application/pdf" if isinstance(wynik, bytes) else "text/xml; charset=utf-8")

    def do_GET(self):
        self.zapytanie("")

    def do_POST(self):
        self.zapytanie(self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8"))

    def log_message(self, *args):
        pass


if __name__ == "__main__":
    HTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 8765), Serwer).serve_forever()
