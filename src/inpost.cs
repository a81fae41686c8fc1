/*
 * Wraps a parcel-locker web API in one COM+ serviced component. Each public method builds either a
 * GET URL or a form-encoded POST against the configured HTTP or HTTPS base address, sends it
 * synchronously, and pulls the values it needs out of the XML reply by finding tag text with
 * IndexOf and cutting with Remove rather than by parsing XML. Read-only lookups share the
 * WebClient field, while account operations open their own HttpWebRequest that carries the login
 * and password as form fields. Results come back as Polish messages or as values joined by commas
 * or semicolons, and two methods write PDF files to the working directory and open them. Apart
 * from the client and the two base addresses, no state is kept between calls; uruchom_www and
 * pokaz_cennik reuse pobierz_linki and pobierz_cennik.
 */
using System;
using System.EnterpriseServices;
using System.IO;
using System.Net;
using System.Text;
using System.Data;
using System.Security;
using Ionic.Zip;
using System.Diagnostics;
using System.Configuration;

namespace wow
{
    //klasa odpowiedzialna za operacje na paczkomatach i inpo (pobieranie, wymiana, tworzenie wydruków i wysyłek)
    public class inpost : ServicedComponent
    {
        //konstruktory standardowe
        public inpost()
        {

        }
        /// <summary>
        /// Downloads the whole machine list as XML and stores it as lista_paczkomat.xml in the
        /// folder given by lokalizacja. The folder is joined with a backslash, so the argument
        /// should be a directory path with no trailing separator. The method returns 1 on success
        /// and 0 when anything in the try block throws, including network errors and a missing or
        /// invalid folder, so the caller gets no exception detail.
        /// </summary>
        public int pobraniepaczkomatu(string lokalizacja)
        {
           

            int wynik = 0;
            try
            {
                String site = api_http + "?do=listmachines_xml&paymentavailable=";
                // Set on the shared client before every download so the reply bytes are decoded as
                // UTF-8, whatever encoding the client used last.
                client.Encoding = Encoding.UTF8;
                string odpowiedz = client.DownloadString(site);

                // A StreamWriter opened on a path overwrites any existing file and writes UTF-8.
                // WriteLine adds a line break after the downloaded text.
                StreamWriter plik = new StreamWriter(lokalizacja +"\\lista_paczkomat.xml");
               
              plik.WriteLine(odpowiedz);

              plik.Close();
                wynik=1;
            }
            catch
            {
                wynik = 0;
            }
            return wynik;
        }
        /// <summary>
        /// A single WebClient serves the GET-based methods pobraniepaczkomatu, status,
        /// znajdz_paczkomaty, pobierz_linki and paczkomat_preferowany. WebClient does not allow
        /// overlapping operations, so calls on one instance must not run concurrently.
        /// </summary>
        private WebClient client = new WebClient();
        //adresy api paczkomatów z konfiguracji programu wywołującego (appSettings), domyślnie serwery inpost
        private string api_http = ConfigurationManager.AppSettings["inpost_api_http"] ?? "http://api.paczkomaty.pl/";
        /// <summary>
        /// Both addresses are read when each instance is created. Methods append "?do=..." directly
        /// to them, so a configured value needs the same form as the default, ending in a slash.
        /// </summary>
        private string api_https = ConfigurationManager.AppSettings["inpost_api_https"] ?? "https://api.paczkomaty.pl/";
        /// <summary>
        /// Posts the login, password and package code to the sticker function and buffers the whole
        /// reply. It saves the reply as etykieta_&lt;paczka&gt;.pdf in the current working
        /// directory, replacing any file of that name, and then opens it. The body is written as
        /// received, whatever its content, and network or HTTP errors reach the caller as
        /// WebException.
        /// </summary>
        public void wydrukpdf(string login, string haslo, string paczka)
        {
            // This is a process-wide setting. It stops requests from sending an Expect:
            // 100-continue header and waiting for the server's interim reply before the body, and
            // it affects every later request in the process.
            ServicePointManager.Expect100Continue = false;
            //adres funkcji do pobrania wydruku z paczkomatów
            Uri uri = new Uri(api_https + "?do=getsticker");

            HttpWebRequest request = WebRequest.Create(uri) as HttpWebRequest;
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";

            //zawartość zapytania
            StringBuilder sb = new StringBuilder();
            sb.Append("email=" + WebUtility.UrlEncode(login));
            sb.Append("&password=" + WebUtility.UrlEncode(haslo));
            sb.Append("&packcode=" + paczka);
            sb.Append("&labelType=");

            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
            // ContentLength must equal the byte count of the UTF-8 body and must be set before
            // GetRequestStream, because the headers go out before any body bytes.
            request.ContentLength = bytes.Length;

            using (Stream requestStream = request.GetRequestStream())
            {
                requestStream.Write(bytes, 0, bytes.Length);
            }
            // The 4096-byte array serves only as a read chunk. After the loop it is replaced by
            // the complete body copied out of the MemoryStream.
            byte[] resultBytes = new byte[4096];
            using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
            {
            using (Stream responseStream = response.GetResponseStream())
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    int count = 0;
                    //zapisanie wydruku pdf na dysk komputera i wyświetlenie go
                    do
                    {
                        // Read may return fewer bytes than requested, so only count bytes are
                        // copied. A return of 0 marks the end of the stream and ends the loop, and
                        // the final Write of 0 bytes adds nothing.
                        count = responseStream.Read(resultBytes, 0, resultBytes.Length);
                        memoryStream.Write(resultBytes, 0, count);
                    }
                    while (count != 0);
                    resultBytes = memoryStream.ToArray();
                }
            }
            }
            FileStream stream = new FileStream("etykieta_" + paczka + ".pdf", FileMode.Create);
            stream.Write(resultBytes, 0, resultBytes.Length);
            stream.Close();
            // Under the .NET Framework default of shell execution, starting a .pdf file name opens
            // it in the associated viewer. On Unix the file name is instead passed as the argument
            // to xdg-open.
            Process p = new Process();
            p.StartInfo.FileName = "etykieta_" + paczka + ".pdf";
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                //pod Mono dokument otwiera xdg-open
                p.StartInfo.Arguments = p.StartInfo.FileName;
                p.StartInfo.FileName = "xdg-open";
            }
            p.Start();
        }
        /// <summary>
        /// Requests the confirmation printout for one package. The XML content carries rodzaj as
        /// the testprintout value together with the package code, and the whole XML is URL-encoded
        /// into the content field. The reply is saved under a name built from today's date and
        /// opened as in wydrukpdf, so a second confirmation on the same day overwrites the first
        /// file.
        /// </summary>
        public void pobierzpotwierdzenie(string login, string haslo, string rodzaj, string paczka)
        {
            ServicePointManager.Expect100Continue = false;
            //adres funkcji pobierającej potwierdzenie nadania
            Uri uri = new Uri(api_https + "?do=getconfirmprintout");

            HttpWebRequest request = WebRequest.Create(uri) as HttpWebRequest;
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";

            //tworzenie zapytania przejścia na stronę z potwierdzenie nadania
            string req = "<paczkomaty><testprintout>" + rodzaj + "</testprintout><pack><packcode>" + paczka + "</packcode></pack></paczkomaty>";
            StringBuilder sb = new StringBuilder();
            sb.Append("email=" + WebUtility.UrlEncode(login));
            sb.Append("&password=" + WebUtility.UrlEncode(haslo));
            sb.Append("&content=" + WebUtility.UrlEncode(req));

            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
            request.ContentLength = bytes.Length;

            using (Stream requestStream = request.GetRequestStream())
            {
                requestStream.Write(bytes, 0, bytes.Length);
            }

            byte[] resultBytes = new byte[4096];
            //zapisanie wyniku (dokument pdf) na dysk i wyświetlenie go
            using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
            {
            using (Stream responseStream = response.GetResponseStream())
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    int count = 0;
                    do
                    {
                        count = responseStream.Read(resultBytes, 0, resultBytes.Length);
                        memoryStream.Write(resultBytes, 0, count);
                    }
                    while (count != 0);
                    resultBytes = memoryStream.ToArray();
                }
            }

            }
            // ToShortDateString follows the current culture. Replacing '/' keeps the date from
            // being read as directory separators, while other separators such as '.' or '-' pass
            // through unchanged.
            FileStream stream = new FileStream("potwierdzenie_" + DateTime.Today.ToShortDateString().Replace('/', '-') + ".pdf", FileMode.Create);
            stream.Write(resultBytes, 0, resultBytes.Length);
            stream.Close();
            Process p = new Process();
            // Recomputes the same file name as the one written above so the viewer opens that
            // file.
            p.StartInfo.FileName = "potwierdzenie_" + DateTime.Today.ToShortDateString().Replace('/', '-') + ".pdf";
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                //pod Mono dokument otwiera xdg-open
                p.StartInfo.Arguments = p.StartInfo.FileName;
                p.StartInfo.FileName = "xdg-open";
            }
            p.Start();
        }
        /// <summary>
        /// Looks up one package's status over plain HTTP and turns the English status word into a
        /// Polish message. The package number is placed in the query string exactly as given. A
        /// reply with no closing status tag returns the not-found message instead.
        /// </summary>
        public string status(string numer)
        {
            
            String odp = "";
            //wykorzystanie API paczkomatów do sprawdzenia statusu danej paczki i przetworzenie danych na polskie wyrażenia
            String site = api_http + "?do=getpackstatus&packcode=" + numer;
            client.Encoding = Encoding.UTF8;
            string info = client.DownloadString(site);
            
            int cutoff;

            cutoff = info.IndexOf("</status>");
            if (cutoff < 0)
            {
                //odpowiedź z błędem zamiast statusu, np. nieznany numer paczki
                return "Nie odnaleziono paczki o podanym numerze.";
            }
            // Keeps only the text before the first closing tag, so the opening tag found next is
            // the one for that status.
            info = info.Remove(cutoff);
            cutoff = info.IndexOf("<status>");
            // The value 8 is the length of "<status>". Example: the reply
            // "<p><status>Sent</status></p>" is first cut to "<p><status>Sent". "<status>" is
            // found at index 3, and removing 3+8 characters leaves "Sent", which maps to
            // "Przesyłka nadana".
            info = info.Remove(0, cutoff + 8);
            // Comparisons are exact and case-sensitive. The listed words all differ, so at most
            // one branch sets odp, and any status not listed returns an empty string.
            if (info == "Created")
            {
                odp = "Oczekuje na wysyłkę";
            }
            if (info == "Prepared")
            {
                odp = "Gotowa do wysyłki";
            }
            if (info == "Sent")
            {
                odp = "Przesyłka nadana";
            }
            if (info == "InTransit")
            {
                odp = "Przesyłka w drodze";
            }
            if (info == "Stored")
            {
                odp = "Oczekuje na odbiór";
            }
            if (info == "Avizo")
            {
                odp = "Ponowne avizo";
            }
            if (info == "Expired")
            {
                odp = "Nie odebrana";
            }
            if (info == "Delivered")
            {
                odp = "Dostarczona";
            }
            if (info == "ReturnedToAgency")
            {
                odp = "Przekazana do oddziału";
            }
            if (info == "Cancelled")
            {
                odp = "Anulowana";
            }
            if (info == "Claimed")
            {
                odp = "Przyjęto zgłoszenie reklamacyjne";
            }
            if (info == "ClaimProcessed")
            {
                odp = "Rozpatrzono zgłoszenie reklamacyjne";
            }
            return odp;
        }

        /// <summary>
        /// Creates one delivery pack by building the createdeliverypacks XML, posting it with the
        /// credentials, and returning the package code the server assigns. The login also serves as
        /// senderEmail, and the sender address and alternative machine elements are sent empty.
        /// Free-text fields pass through SecurityElement.Escape. autoLabels, selfSend, the machine
        /// name, pack type, insurance and cash-on-delivery amounts are inserted verbatim, so they
        /// must already be valid XML text in the form the API expects.
        /// </summary>
        public string tworzeniepaczki(string login, string haslo, string autoLabels, string selfSend, string numer_wlasny, string email_odbiorca, string telefon_odbiorca, string paczkomat, string typ_paczki, string ubezpieczenie, string pobranie, string uwagi)
        {
            ServicePointManager.Expect100Continue = false;
            string wynik_zwrocony;

            //adres funkcji tscej w systemie inpost do dodawania wysyłek
            Uri uri = new Uri(api_https + "?do=createdeliverypacks");

            HttpWebRequest request = WebRequest.Create(uri) as HttpWebRequest;
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";

            //generowanie zapytania na podstawie danych wysyłki (w tym wysyłki)
            string req= "<paczkomaty><autoLabels>" + autoLabels + "</autoLabels><selfSend>" + selfSend
                + "</selfSend><pack><id>" + SecurityElement.Escape(numer_wlasny) + "</id><adreseeEmail>" + SecurityElement.Escape(email_odbiorca)
                + "</adreseeEmail><senderEmail>" + SecurityElement.Escape(login)
                + "</senderEmail><phoneNum>" + SecurityElement.Escape(telefon_odbiorca) + "</phoneNum><boxMachineName>" + paczkomat
                + "</boxMachineName><alternativeBoxMachineName></alternativeBoxMachineName>" 
                + "<senderBoxMachineName></senderBoxMachineName>" 
                + "<packType>" + typ_paczki + "</packType>"
                + "<insuranceAmount>" + ubezpieczenie + "</insuranceAmount><onDeliveryAmount>" + pobranie
                + "</onDeliveryAmount><customerRef>" + SecurityElement.Escape(uwagi)
                + "</customerRef>"
                + "<senderAdress><name></name><surName></surName>" 
                + "<email></email><phoneNum></phoneNum>" 
                + "<street></street><buildingNo></buildingNo>" 
                + "<flatNo></flatNo><town></town><zipCode></zipCode><province></province>" 
                + "</senderAdress></pack></paczkomaty>";

            //wysłanie zapytania i przetworzenie zwrotki
            StringBuilder sb = new StringBuilder();
            sb.Append("email=" + WebUtility.UrlEncode(login));
            sb.Append("&password=" + WebUtility.UrlEncode(haslo));
            sb.Append("&content=" + WebUtility.UrlEncode(req));

            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
            request.ContentLength = bytes.Length;

            using (Stream requestStream = request.GetRequestStream())
            {
                requestStream.Write(bytes, 0, bytes.Length);
            }
            using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
            {
                StreamReader sr = new StreamReader(response.GetResponseStream());
                wynik_zwrocony = sr.ReadToEnd();

            }
            // Returns the text between the first <packcode> and </packcode>, where 10 is the
            // length of "<packcode>". Example: "...<packcode>X1</packcode>..." gives "X1". A reply
            // without </packcode> makes Remove(-1) throw ArgumentOutOfRangeException, and that
            // exception reaches the caller.
            int cutoff;
            cutoff = wynik_zwrocony.IndexOf("</packcode>");
            wynik_zwrocony = wynik_zwrocony.Remove(cutoff);
            cutoff = wynik_zwrocony.IndexOf("<packcode>");
            wynik_zwrocony = wynik_zwrocony.Remove(0, cutoff + 10);

            return wynik_zwrocony;
        }

        //zwraca kody dla 3 najbliższych paczkomatów danego kodu pocztowego
        public string znajdz_paczkomaty(string kod)
        {
            string site = api_http + "?do=findnearestmachines&postcode=" + kod + "&paymentavailable=dostepnosc_pobrania";
            client.Encoding = Encoding.UTF8;
            string info = client.DownloadString(site);
            int cutoff;

            cutoff = info.IndexOf("<name>");
            if (cutoff < 0)
            {
                //brak paczkomatów (np. błędny kod pocztowy)
                return "";
            }
            // Each name is taken as the six characters after a "<name>" tag, so a name of any
            // other length comes out truncated or with the following markup attached. Name 2 is
            // searched after the first "</machine>" (10 characters) and name 3 after the second,
            // so the reply must hold at least three machine elements in order. Example result:
            // "AAA001,BBB002,CCC003".
            string name1 = info.Remove(0, cutoff + 6);
            name1 = name1.Remove(6);
            cutoff = info.IndexOf("</machine>");
            string name2 = info.Remove(0, cutoff + 10);
            cutoff = name2.IndexOf("<name>");
            name2 = name2.Remove(0, cutoff + 6);
            name2 = name2.Remove(6);
            // Finds the first "</machine>" again in the unmodified reply, then skips one more
            // machine in the remaining text to reach the third.
            cutoff = info.IndexOf("</machine>");
            string name3 = info.Remove(0, cutoff + 10);
            cutoff = name3.IndexOf("</machine>");
            name3 = name3.Remove(0, cutoff + 10);
            cutoff = name3.IndexOf("<name>");
            name3 = name3.Remove(0, cutoff + 6);
            name3 = name3.Remove(6);
            info = name1 + "," + name2 + "," + name3;
            return info;
        }

        //metoda pobierająca ważne linki do regulaminu itp
        public string pobierz_linki()
        {
            // Fetches getparams and returns the logo, info, rules and register URLs joined by ';'
            // in that order. uruchom_www depends on that order and on the URLs containing no ';'.
            // Each value is cut from a fresh copy of the whole reply, using offsets equal to the
            // opening tag lengths: 10, 10, 11 and 14.
            client.Encoding = Encoding.UTF8;
            string dane;
            string site = api_http + "?do=getparams";
            string odpowiedz = client.DownloadString(site);
            string logo = odpowiedz;
            int cutoff;
            //przetworzenie odpowiedzi do pobrania logo
            cutoff = logo.IndexOf("<logo_url>");
            logo = logo.Remove(0, cutoff + 10);
            cutoff = logo.IndexOf("</logo_url>");
            logo = logo.Remove(cutoff);

            string info = odpowiedz;
            //docelowy adres utworzenia konta
            cutoff = info.IndexOf("<info_url>");
            info = info.Remove(0, cutoff + 10);
            cutoff = info.IndexOf("</info_url>");
            info = info.Remove(cutoff);

            string rules = odpowiedz;
            //link do regulaminu usług inpost
            cutoff = rules.IndexOf("<rules_url>");
            rules = rules.Remove(0, cutoff + 11);
            cutoff = rules.IndexOf("</rules_url>");
            rules = rules.Remove(cutoff);

            string register=odpowiedz;
            //link do rejestracji w inpost
            cutoff = register.IndexOf("<register_url>");
            register = register.Remove(0, cutoff + 14);
            cutoff = register.IndexOf("</register_url>");
            register = register.Remove(cutoff);

            dane = logo + ";" + info + ";" + rules + ";" + register;
            return dane;
        }
        //metoda odpowiedzialna za otwarcie okna z treścią pobraną z linków paczkomatów
        public void uruchom_www(string co)
        {
            // Every call downloads the link set again, even when co matches no branch. Any code
            // other than L, I, R or Z does nothing further.
            string linki = pobierz_linki();
            int cutoff;
            if (co == "L")
            {
                //pobranie logo z linku
                cutoff = linki.IndexOf(";");
                string logo = linki.Remove(cutoff);
                // This local WebClient hides the field. DownloadFile saves to a path relative to
                // the working directory, and the winp-sys/sys/inpost folders must already exist or
                // the call throws.
                WebClient client = new WebClient();
                client.DownloadFile(logo, "winp-sys/sys/inpost/logo.png");
            }
            if (co == "I")
            {
                //otwarcie strony tworzenia konta w inpost
                cutoff = linki.IndexOf(";");
                // The second field is found by skipping past the first ';' and cutting at the next
                // one.
                string info = linki.Remove(0, cutoff + 1);
                cutoff = info.IndexOf(";");
                info = info.Remove(cutoff);
                inpost_www www = new inpost_www(info);
                www.Show();
            }
            if (co == "R")
            {
                //otwarcie strony regulaminu
               
                cutoff = linki.IndexOf(";");
                // The third field is found by skipping two separators and cutting at the third.
                string rules = linki.Remove(0, cutoff + 1);
                cutoff = rules.IndexOf(";");
                rules = rules.Remove(0, cutoff + 1);
                cutoff = rules.IndexOf(";");
                rules = rules.Remove(cutoff);
                inpost_www www = new inpost_www(rules);
                www.Show();
            }
            if (co == "Z")
            {
                //otwarcie strony rejestracji w inpost
                cutoff = linki.IndexOf(";");
                string register = linki.Remove(0, cutoff + 1);
                cutoff = register.IndexOf(";");
                register = register.Remove(0, cutoff + 1);
                cutoff = register.IndexOf(";");
                register=register.Remove(0,cutoff+1);
                inpost_www www = new inpost_www(register);
                www.Show();
            }
            
        }

        //metoda pobierająca preferowane paczkomaty danego klienta na podstawie adresu email
        public string paczkomat_preferowany(string email_odbiorcy)
        {
            // Returns "preferred,alternative" machine names for a customer email, which is
            // URL-encoded into the query. It returns an empty string when the reply has no
            // preferred element. The values 24 and 27 are the opening tag lengths, and once a
            // preferred name is found the alternative element is expected as well.
            client.Encoding = Encoding.UTF8;
            string wynik;
            string site = api_http + "?do=findcustomer&email="+WebUtility.UrlEncode(email_odbiorcy);
            string info = client.DownloadString(site);
            string preferowany;
            int cutoff;
            cutoff = info.IndexOf("<preferedBoxMachineName>");
            if (cutoff < 0)
            {
                //klient nieznany w paczkomatach, brak preferowanych paczkomatów
                return "";
            }
            preferowany = info.Remove(0, cutoff + 24);
            cutoff = preferowany.IndexOf("</preferedBoxMachineName>");
            preferowany = preferowany.Remove(cutoff);
            cutoff = info.IndexOf("<alternativeBoxMachineName>");
            string alternatywny = info.Remove(0, cutoff + 27);
            cutoff = alternatywny.IndexOf("</alternativeBoxMachineName>");
            alternatywny = alternatywny.Remove(cutoff);
            wynik = preferowany + "," + alternatywny;

            return wynik;
        }

        //odpowiedzialna za pobranie cennika z paczkomatów i przetworzenie danych na cenny
        public string pobierz_cennik(string login, string haslo)
        {
            // Posts the credentials to pricelist and returns nine values joined by ';' in a fixed
            // order. The order is: cash-on-delivery fee, its percentage and its limit, then the
            // prices for sizes A, B and C, then the insurance prices for the 5000, 10000 and 20000
            // limits. pokaz_cennik hands this exact string to inpost_cennik.
            ServicePointManager.Expect100Continue = false;
            
            //adres funkcji api paczkomatów
            Uri uri = new Uri(api_https + "?do=pricelist");

            HttpWebRequest request = WebRequest.Create(uri) as HttpWebRequest;
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";

            StringBuilder sb = new StringBuilder();
            sb.Append("email=" + WebUtility.UrlEncode(login));
            sb.Append("&password=" + WebUtility.UrlEncode(haslo));
         
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
            request.ContentLength = bytes.Length;

            using (Stream requestStream = request.GetRequestStream())
            {
                requestStream.Write(bytes, 0, bytes.Length);
            }
            string resp;
            using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
            {
                StreamReader sr = new StreamReader(response.GetResponseStream());
                resp = sr.ReadToEnd();
               
            }
                int cutoff;
            //metoda słabo skonstruowana, ale używa metod Indexof i Remove do szukania znacznika i pobrania wartości (tak jest dla każdej wagi, gabarytu, prowizji inpost itp)
            cutoff = resp.IndexOf("<on_delivery_payment>");
            string opl = resp.Remove(0, cutoff + 21);
            cutoff = opl.IndexOf("</on_delivery_payment>");
            opl = opl.Remove(cutoff);

            cutoff = resp.IndexOf("<on_delivery_percentage>");
            string opl_proc = resp.Remove(0, cutoff + 24);
            cutoff = opl_proc.IndexOf("</on_delivery_percentage>");
            opl_proc = opl_proc.Remove(cutoff);
            
            cutoff = resp.IndexOf("<on_delivery_limit>");
            string opl_max = resp.Remove(0, cutoff + 19);
            cutoff = opl_max.IndexOf("</on_delivery_limit>");
            opl_max = opl_max.Remove(cutoff);

            // Each size is located by its "<type>X</type>" marker (14 characters), and the first
            // <price> after it is taken, so the price must follow the type inside the same entry.
            // Without the marker, IndexOf returns -1, the search starts near the beginning of the
            // reply, and it picks up whatever price comes first.
            cutoff = resp.IndexOf("<type>A</type>");
            string gab_a = resp.Remove(0, cutoff + 14);
            cutoff = gab_a.IndexOf("<price>");
            gab_a = gab_a.Remove(0, cutoff + 7);
            cutoff = gab_a.IndexOf("</price>");
            gab_a = gab_a.Remove(cutoff);

            cutoff = resp.IndexOf("<type>B</type>");
            string gab_b = resp.Remove(0, cutoff + 14);
            cutoff = gab_b.IndexOf("<price>");
            gab_b = gab_b.Remove(0, cutoff + 7);
            cutoff = gab_b.IndexOf("</price>");
            gab_b = gab_b.Remove(cutoff);

            cutoff = resp.IndexOf("<type>C</type>");
            string gab_c = resp.Remove(0, cutoff + 14);
            cutoff = gab_c.IndexOf("<price>");
            gab_c = gab_c.Remove(0, cutoff + 7);
            cutoff = gab_c.IndexOf("</price>");
            gab_c = gab_c.Remove(cutoff);

            // The insurance tiers are found the same way, keyed by the literal limit elements,
            // whose lengths are 19 and 20.
            cutoff = resp.IndexOf("<limit>5000</limit>");
            string ubezp5000 = resp.Remove(0, cutoff + 19);
            cutoff = ubezp5000.IndexOf("<price>");
            ubezp5000 = ubezp5000.Remove(0, cutoff + 7);
            cutoff = ubezp5000.IndexOf("</price>");
            ubezp5000 = ubezp5000.Remove(cutoff);

            cutoff = resp.IndexOf("<limit>10000</limit>");
            string ubezp10000 = resp.Remove(0, cutoff + 20);
            cutoff = ubezp10000.IndexOf("<price>");
            ubezp10000 = ubezp10000.Remove(0, cutoff + 7);
            cutoff = ubezp10000.IndexOf("</price>");
            ubezp10000 = ubezp10000.Remove(cutoff);

            cutoff = resp.IndexOf("<limit>20000</limit>");
            string ubezp20000 = resp.Remove(0, cutoff + 20);
            cutoff = ubezp20000.IndexOf("<price>");
            ubezp20000 = ubezp20000.Remove(0, cutoff + 7);
            cutoff = ubezp20000.IndexOf("</price>");
            ubezp20000 = ubezp20000.Remove(cutoff);

            resp = opl + ";" + opl_proc+";" + opl_max+";" + gab_a+";" + gab_b+";" + gab_c+";" + ubezp5000+";" + ubezp10000+";" + ubezp20000;

            return resp;
        }
        //metoda odpowiedzialna za otwarcie ceeny paczkomatow i pobranie treści z api
        public void pokaz_cennik(string login, string haslo)
        {
            // The price list is fetched before the window is built, so a network or parsing
            // exception reaches the caller and no window appears.
            inpost_cennik cennik = new inpost_cennik(this.pobierz_cennik(login, haslo));
            cennik.Show();
        }

        //metoda odpowiedzialna za zatwierdzenie przesyłki w inpost (po wysłaniu przesyłki)
        public string zatwierdz_przesylke(string login, string haslo, string paczka)
        {
            // Posts to payforpack for one package. A body of exactly "1" returns the Polish
            // confirmation; any other body returns the text of its first error element. Example:
            // "<x><error key=\"k\">msg</error></x>" is cut before "<error key=", then past the
            // first '>', then at "</error>", giving "msg". A non-"1" reply with no error element
            // makes Remove(0, -1) throw ArgumentOutOfRangeException.
            ServicePointManager.Expect100Continue = false;
            
            Uri uri = new Uri(api_https + "?do=payforpack");

            HttpWebRequest request = WebRequest.Create(uri) as HttpWebRequest;
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";

            //tworzenie zapytania
            StringBuilder sb = new StringBuilder();
            sb.Append("email=" + WebUtility.UrlEncode(login));
            sb.Append("&password=" + WebUtility.UrlEncode(haslo));
            sb.Append("&packcode=" + paczka);

            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
            request.ContentLength = bytes.Length;

            using (Stream requestStream = request.GetRequestStream())
            {
                requestStream.Write(bytes, 0, bytes.Length);
            }
            string resp;
            using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
            {
                StreamReader sr = new StreamReader(response.GetResponseStream());
                resp = sr.ReadToEnd();
             }
            //przetworzenie odpowiedzi
            if (resp == "1")
            {
                resp = "Zatwierdzono przesyłkę. Została pobrana opłata.";
              
                return resp;
            }
            else
            {
                int cutoff;
                cutoff = resp.IndexOf("<error key=");
                resp = resp.Remove(0, cutoff);
                cutoff = resp.IndexOf(">");
                resp = resp.Remove(0, cutoff + 1);
                cutoff = resp.IndexOf("</error>");
                resp = resp.Remove(cutoff);
               
                return resp;
            }
        }
        //metoda zmieniająca informację dodatkowe w przesyłce inpost
        public string zmien_informacje(string login, string haslo, string paczka, string tresc)
        {
            // Replaces a package's customer reference, with tresc URL-encoded. A status of "Set"
            // becomes a Polish confirmation, and any other status word is returned unchanged.
            ServicePointManager.Expect100Continue = false;
            
            byte[] bytes;

            Uri uri = new Uri(api_https + "?do=setcustomerref");

            HttpWebRequest request = WebRequest.Create(uri) as HttpWebRequest;
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            
            StringBuilder sb = new StringBuilder();
            sb.Append("email=" + WebUtility.UrlEncode(login));
            sb.Append("&password=" + WebUtility.UrlEncode(haslo));
            sb.Append("&packcode=" + paczka);
            sb.Append("&customerref=" + WebUtility.UrlEncode(tresc));
            bytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
            request.ContentLength = bytes.Length;

            using (Stream requestStream = request.GetRequestStream())
            {
                requestStream.Write(bytes, 0, bytes.Length);
            }
            string resp;
            using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
            {
                StreamReader sr = new StreamReader(response.GetResponseStream());
                resp = sr.ReadToEnd();
               
            }
            // If the reply lacks the closing status tag, one of the Remove calls throws and the
            // catch returns the not-found message. This catch covers only the parsing step, so
            // network errors above it still propagate.
            try
            {
                int cutoff;

                cutoff = resp.IndexOf("<status>");
                resp = resp.Remove(0, cutoff + 8);
                cutoff = resp.IndexOf("</status>");
                resp = resp.Remove(cutoff);
                if (resp == "Set")
                {
                    resp = "Zmieniono dodatkową informację.";
                }
            }
            catch
            {
                resp = "Nie odnaleziono paczki.";
            
            }
                return resp;
        }
       //metoda zmieniająca gabaryt paczki w inpost
        public string zmien_gabaryt(string login, string haslo, string paczka, string gabaryt)
        {
            // Changes a package's size. The reply passes through two tolerant parsing stages and a
            // final "1" check, and each stage keeps the previous text when it throws, so a success
            // body survives to the end.
            ServicePointManager.Expect100Continue = false;
          
            
            Uri uri = new Uri(api_https + "?do=change_packsize");

            HttpWebRequest request = WebRequest.Create(uri) as HttpWebRequest;
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";

            StringBuilder sb = new StringBuilder();
            sb.Append("email=" + WebUtility.UrlEncode(login));
            sb.Append("&password=" + WebUtility.UrlEncode(haslo));
            sb.Append("&packcode=" + paczka);
            sb.Append("&packsize=" + gabaryt);

            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
            request.ContentLength = bytes.Length;

            using (Stream requestStream = request.GetRequestStream())
            {
                requestStream.Write(bytes, 0, bytes.Length);
            }
            string resp;
            using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
            {
                StreamReader sr = new StreamReader(response.GetResponseStream());
                resp = sr.ReadToEnd();
               
            }
            try
            {
                int cutoff;

                // The offset 14 covers the ten characters of "<error key" plus four more, so the
                // kept text starts right after an attribute and bracket of that width. Each Remove
                // assigns resp, so a throw at the second step leaves the text already cut by the
                // first. For a plain "1" body the first Remove throws, and the empty catch leaves
                // "1" untouched.
                cutoff = resp.IndexOf("<error key");
                resp = resp.Remove(0, cutoff + 14);
                cutoff = resp.IndexOf("</error>");
                resp = resp.Remove(cutoff);
            }
            catch { }
            try{
            
                // Remove(11) keeps the first 11 characters, the length of "No delivery". Any
                // shorter text throws and the empty catch absorbs it, so "1" reaches the check
                // below unchanged.
                string niewyszukano = resp.Remove(11);
                if (niewyszukano == "No delivery")
                {
                    resp="Nie odnaleziono paczki o podanym numerze.";
                }
            }
            catch { }
            if (resp == "1")
            {
                // Success is reported only when the body was exactly "1", and the message repeats
                // the size that was requested.
                resp = "Zmieniono gabaryt paczki na  " + gabaryt;
            }
            return resp;
        }

       //metoda odpowiedzialna za anulowanie paczki w systemie inpost
        public string anuluj_paczke(string login, string haslo, string paczka)
        {
            // Cancels a package and parses the reply exactly as zmien_gabaryt does, with one extra
            // prefix test. "[143] Probl", which is also 11 characters, is reported as already
            // cancelled, and other error texts are returned as extracted.
            ServicePointManager.Expect100Continue = false;
        
            Uri uri = new Uri(api_https + "?do=cancelpack");

            HttpWebRequest request = WebRequest.Create(uri) as HttpWebRequest;
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";

            StringBuilder sb = new StringBuilder();
            sb.Append("email=" + WebUtility.UrlEncode(login));
            sb.Append("&password=" + WebUtility.UrlEncode(haslo));
            sb.Append("&packcode=" + paczka);

            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
            request.ContentLength = bytes.Length;

            using (Stream requestStream = request.GetRequestStream())
            {
                requestStream.Write(bytes, 0, bytes.Length);
            }
            string resp;
            using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
            {
                StreamReader sr = new StreamReader(response.GetResponseStream());
                resp = sr.ReadToEnd();
                
            }
            try
            {
                int cutoff;

                cutoff = resp.IndexOf("<error key");
                resp = resp.Remove(0, cutoff + 14);
                cutoff = resp.IndexOf("</error>");
                resp = resp.Remove(cutoff);
            }
            catch
            { }
            try
            {

                string niewyszukano = resp.Remove(11);
                if (niewyszukano == "No delivery")
                {
                    resp = "Nie odnaleziono paczki o podanym numerze.";
                }
                if (niewyszukano == "[143] Probl")
                {
                    resp = "Paczka została już anulowana.";
                }
            }
            catch 
            { }
            // This check runs last, after both error stages have left a "1" body intact.
            if (resp == "1")
            {
                resp = "Paczka została anulowana.";
            }
            return resp;
        }




    
    }
}
