using System;
using System.Threading;
using System.Windows.Forms;

namespace melsario
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            bool ik;
            // The mutex is requested already owned. ik is false when another instance holds it.
            Mutex mutex = new Mutex(true, "MelsarioBelgeindir", out ik);
            // A second instance is still allowed to run when it is given command-line arguments.
            if (ik || (args != null && args.Length > 0))
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new belgeindir());
            }
            else
            {
                AppCore.ShowWarning("Uygulama zaten çalışıyor");
            }
            // The mutex is held until the program ends; unreferenced, it could be collected and
            // released while the first instance still runs.
            GC.KeepAlive(mutex);
        }
    }
}
