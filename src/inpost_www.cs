using System;
using System.Windows.Forms;

namespace wow
{
    //okno wyświetlające stronę z linków paczkomatów (informacje, regulamin, rejestracja)
    public partial class inpost_www : Form
    {
        public inpost_www(string adres)
        {
            InitializeComponent();
            this.Text = adres;
            webBrowser1.Navigate(adres);
        }
    }
}
