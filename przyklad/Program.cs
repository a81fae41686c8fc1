using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace wow
{
    //przykład programu wywołującego komponent inpost: metoda i jej argumenty z linii poleceń, wynik na ekran
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("użycie: przyklad.exe metoda [argumenty...]");
                return;
            }
            //folder programu wywołującego, do którego uruchom_www L zapisuje logo
            Directory.CreateDirectory("winp-sys/sys/inpost");
            inpost paczkomaty = new inpost();
            object[] argumenty = new object[args.Length - 1];
            Array.Copy(args, 1, argumenty, 0, argumenty.Length);
            try
            {
                Console.WriteLine(typeof(inpost).GetMethod(args[0]).Invoke(paczkomaty, argumenty));
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("błąd: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
                Environment.Exit(1);
            }
            //okno otwarte przez metodę działa, dopóki nie zostanie zamknięte
            if (Application.OpenForms.Count > 0)
            {
                Application.Run(Application.OpenForms[0]);
            }
        }
    }
}
