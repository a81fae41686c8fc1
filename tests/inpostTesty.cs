using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace wow
{
    //uruchamia zastępczy serwer API ze stubs/ i xdg-open ze stubs/, w osobnym folderze roboczym
    public class Serwer : IDisposable
    {
        public string folder = Path.Combine(Path.GetTempPath(), "inpost_testy_" + Guid.NewGuid().ToString("N"));
        private Process proces;

        public Serwer()
        {
            string glowny = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(glowny, "stubs")))
            {
                glowny = Path.GetDirectoryName(glowny.TrimEnd('/'));
            }
            string stubs = Path.Combine(glowny, "stubs");
            Environment.SetEnvironmentVariable("PATH", stubs + ":" + Environment.GetEnvironmentVariable("PATH"));
            Environment.SetEnvironmentVariable("XDG_OPEN_LOG", Path.Combine(folder, "xdg-open.log"));
            //folder programu wywołującego, do którego uruchom_www L zapisuje logo
            Directory.CreateDirectory(Path.Combine(folder, "winp-sys/sys/inpost"));
            Environment.CurrentDirectory = folder;
            proces = Process.Start(new ProcessStartInfo("python3", Path.Combine(stubs, "paczkomaty.py") + " 8766") { UseShellExecute = false });
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", 8766).Close();
                    return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public void Dispose()
        {
            proces.Kill();
        }
    }

    public class inpostTesty : IClassFixture<Serwer>
    {
        private const string login = "sklep@example.pl", haslo = "tajne123";
        private inpost paczkomaty = new inpost();
        private Serwer serwer;

        public inpostTesty(Serwer serwer)
        {
            this.serwer = serwer;
        }

        private string nowa_paczka(string numer_wlasny)
        {
            return paczkomaty.tworzeniepaczki(login, haslo, "1", "0", numer_wlasny, "jan.kowalski@example.pl", "600100200", "KRA010", "B", "6000", "100", "pilne");
        }

        //plik PDF z kodem paczki, który xdg-open miał otworzyć
        private void sprawdz_pdf(string plik, string paczka)
        {
            string tresc = Encoding.ASCII.GetString(File.ReadAllBytes(Path.Combine(serwer.folder, plik)));
            Assert.StartsWith("%PDF", tresc);
            Assert.Contains(paczka, tresc);
            string otwarte = Path.Combine(serwer.folder, "xdg-open.log");
            for (int i = 0; i < 50 && !(File.Exists(otwarte) && File.ReadAllText(otwarte).Contains(plik)); i++)
            {
                Thread.Sleep(100);
            }
            Assert.Contains(plik, File.ReadAllLines(otwarte));
        }

        //treść etykiety paczki, na której serwer wypisuje jej dane
        private string etykieta(string paczka)
        {
            paczkomaty.wydrukpdf(login, haslo, paczka);
            return File.ReadAllText(Path.Combine(serwer.folder, "etykieta_" + paczka + ".pdf"));
        }

        [Fact]
        public void tworzeniepaczki_zwraca_kod_paczki_czekajacej_na_wysylke()
        {
            string paczka = nowa_paczka("ZAM-1");
            Assert.Matches("^[0-9]{22}$", paczka);
            Assert.Equal("Oczekuje na wysyłkę", paczkomaty.status(paczka));
            string tresc = etykieta(paczkomaty.tworzeniepaczki(login, haslo, "1", "0", "ZAM-1&2", "jan+1@example.pl", "600100200", "KRA010", "B", "6000", "100", "pilne & <kruche>"));
            Assert.Contains("Numer wlasny: ZAM-1&2", tresc);
            Assert.Contains("Odbiorca: jan+1@example.pl", tresc);
            Assert.Contains("Informacja: pilne & <kruche>", tresc);
        }

        [Fact]
        public void zatwierdz_przesylke_oplaca_paczke_a_zle_haslo_daje_tekst_serwera()
        {
            string paczka = nowa_paczka("ZAM-2");
            Assert.Equal("Invalid login or password", paczkomaty.zatwierdz_przesylke(login, "zle", paczka));
            Assert.Equal("Zatwierdzono przesyłkę. Została pobrana opłata.", paczkomaty.zatwierdz_przesylke(login, haslo, paczka));
            Assert.Equal("Gotowa do wysyłki", paczkomaty.status(paczka));
        }

        [Fact]
        public void zmien_informacje_ustawia_informacje()
        {
            string paczka = nowa_paczka("ZAM-3");
            Assert.Equal("Zmieniono dodatkową informację.", paczkomaty.zmien_informacje(login, haslo, paczka, "dzwonic & pukac"));
            Assert.Contains("Informacja: dzwonic & pukac", etykieta(paczka));
        }

        [Fact]
        public void zmien_gabaryt_zmienia_gabaryt()
        {
            Assert.Equal("Zmieniono gabaryt paczki na  C", paczkomaty.zmien_gabaryt(login, haslo, nowa_paczka("ZAM-4"), "C"));
        }

        [Fact]
        public void nieznana_paczka()
        {
            Assert.Equal("Nie odnaleziono paczki o podanym numerze.", paczkomaty.status("999"));
            Assert.Equal("Nie odnaleziono paczki.", paczkomaty.zmien_informacje(login, haslo, "999", "dzwonic"));
            Assert.Equal("Nie odnaleziono paczki o podanym numerze.", paczkomaty.zmien_gabaryt(login, haslo, "999", "C"));
            Assert.Equal("Nie odnaleziono paczki o podanym numerze.", paczkomaty.anuluj_paczke(login, haslo, "999"));
        }

        [Fact]
        public void anuluj_paczke_raz()
        {
            string paczka = nowa_paczka("ZAM-5");
            Assert.Equal("Paczka została anulowana.", paczkomaty.anuluj_paczke(login, haslo, paczka));
            Assert.Equal("Anulowana", paczkomaty.status(paczka));
            Assert.Equal("Paczka została już anulowana.", paczkomaty.anuluj_paczke(login, haslo, paczka));
        }

        [Fact]
        public void wydrukpdf_zapisuje_i_otwiera_etykiete()
        {
            string paczka = nowa_paczka("ZAM-6");
            paczkomaty.wydrukpdf(login, haslo, paczka);
            sprawdz_pdf("etykieta_" + paczka + ".pdf", paczka);
        }

        [Fact]
        public void pobierzpotwierdzenie_zapisuje_i_otwiera_potwierdzenie()
        {
            string paczka = nowa_paczka("ZAM-7");
            paczkomaty.pobierzpotwierdzenie(login, haslo, "0", paczka);
            sprawdz_pdf("potwierdzenie_" + DateTime.Today.ToShortDateString() + ".pdf", paczka);
        }

        [Fact]
        public void pobraniepaczkomatu_zapisuje_liste_lub_zwraca_0()
        {
            Assert.Equal(1, paczkomaty.pobraniepaczkomatu(serwer.folder));
            string lista = File.ReadAllText(Path.Combine(serwer.folder, "lista_paczkomat.xml"));
            Assert.Contains("<name>WAW022</name>", lista);
            Assert.Contains("<name>GDA005</name>", lista);
            Assert.Equal(0, paczkomaty.pobraniepaczkomatu(Path.Combine(serwer.folder, "brak")));
        }

        [Fact]
        public void znajdz_paczkomaty_podaje_trzy_najblizsze()
        {
            Assert.Equal("KRA019,KRA010,KRA103", paczkomaty.znajdz_paczkomaty("31-150"));
            Assert.Equal("", paczkomaty.znajdz_paczkomaty("31150"));
        }

        [Fact]
        public void paczkomat_preferowany_klienta()
        {
            Assert.Equal("KRA010,KRA103", paczkomaty.paczkomat_preferowany("jan.kowalski@example.pl"));
            Assert.Equal("GDA005,POZ011", paczkomaty.paczkomat_preferowany("ewa+sklep@example.pl"));
            Assert.Equal("", paczkomaty.paczkomat_preferowany("nikt@example.pl"));
        }

        [Fact]
        public void pobierz_linki_podaje_cztery_adresy()
        {
            Assert.Equal("http://127.0.0.1:8766/logo.png;http://127.0.0.1:8766/info.html;http://127.0.0.1:8766/regulamin.html;http://127.0.0.1:8766/rejestracja.html", paczkomaty.pobierz_linki());
        }

        [Fact]
        public void pobierz_cennik_podaje_dziewiec_wartosci()
        {
            Assert.Equal("3.50;1.50;5000.00;8.99;9.99;11.99;1.50;2.50;3.00", paczkomaty.pobierz_cennik(login, haslo));
            Assert.Equal("3.50;1.50;5000.00;8.99;9.99;11.99;1.50;2.50;3.00", paczkomaty.pobierz_cennik("magazyn+1@example.pl", "50%+&x"));
        }

        [Fact]
        public void uruchom_www_zapisuje_logo_i_otwiera_strony()
        {
            paczkomaty.uruchom_www("L");
            Assert.Equal(0x89, File.ReadAllBytes(Path.Combine(serwer.folder, "winp-sys/sys/inpost/logo.png"))[0]);
            string[] strony = { "I", "info.html", "R", "regulamin.html", "Z", "rejestracja.html" };
            for (int i = 0; i < strony.Length; i += 2)
            {
                paczkomaty.uruchom_www(strony[i]);
                Form okno = Application.OpenForms["inpost_www"];
                Assert.Equal("http://127.0.0.1:8766/" + strony[i + 1], okno.Text);
                okno.Close();
            }
        }

        [Fact]
        public void pokaz_cennik_pokazuje_dziewiec_wartosci()
        {
            paczkomaty.pokaz_cennik(login, haslo);
            Form okno = Application.OpenForms["inpost_cennik"];
            ListView lista = (ListView)okno.Controls[0];
            string[] wartosci = new string[lista.Items.Count];
            for (int i = 0; i < wartosci.Length; i++)
            {
                wartosci[i] = lista.Items[i].SubItems[1].Text;
            }
            okno.Close();
            Assert.Equal("3.50;1.50;5000.00;8.99;9.99;11.99;1.50;2.50;3.00", string.Join(";", wartosci));
        }
    }
}
