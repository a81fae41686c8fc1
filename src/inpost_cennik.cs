using System;
using System.Windows.Forms;

namespace wow
{
    //okno cennika paczkomatów: każda z dziewięciu wartości obok swojego opisu
    public partial class inpost_cennik : Form
    {
        private string[] opisy = { "Opłata za pobranie", "Prowizja od pobrania (%)", "Limit pobrania",
            "Gabaryt A", "Gabaryt B", "Gabaryt C",
            "Ubezpieczenie do 5000 zł", "Ubezpieczenie do 10000 zł", "Ubezpieczenie do 20000 zł" };

        public inpost_cennik(string cennik)
        {
            InitializeComponent();
            //wartości w kolejności z metody pobierz_cennik, rozdzielone średnikiem
            string[] wartosci = cennik.Split(';');
            for (int i = 0; i < opisy.Length; i++)
            {
                listView1.Items.Add(new ListViewItem(new string[] { opisy[i], wartosci[i] }));
            }
        }
    }
}
