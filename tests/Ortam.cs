/*
 * Starts the program once for the whole test run and gives tests a way to reach it. The static
 * constructor prepares a temporary library folder and a local Sunucu, then on a new STA thread
 * points AppCore at a test registry key and the local server, replaces its message and input
 * prompts, and runs the form, waiting until it is shown. Tests run code on that thread through Ui,
 * poll with Bekle, and look up recorded messages and log lines. ProgramKoleksiyonu touches Ortam
 * so this setup runs before the collection's tests, and it calls Kapat when they end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using melsario;
using Xunit;

namespace belgeindir.Tests
{
    /// <summary>
    /// The program started once for all tests: its own form on a thread of its own, a test
    /// registry key, a library folder, and the stand-in server on a free port.
    /// </summary>
    public class Ortam
    {
        /// <summary>
        /// A new GUID for each run gives a library folder that no other run shares.
        /// </summary>
        public static readonly string Kutuphane = Path.Combine(Path.GetTempPath(), "belgeindir-test-" + Guid.NewGuid().ToString("N"));
        public static readonly string Ornekler = OrnekKlasoru();
        /// <summary>
        /// Mesajlar is written from the program's thread and read from test threads, so every
        /// access locks it.
        /// </summary>
        public static readonly List<string> Mesajlar = new List<string>();
        /// <summary>
        /// Inputs are handed out in order, and once the queue is empty the prompt returns an empty
        /// string.
        /// </summary>
        public static readonly Queue<string> Girisler = new Queue<string>();
        // Answers every question yes, except the restart, which would end the test run.
        public static Func<string, DialogResult> Cevap = s => s.StartsWith("Değişiklerin") ? DialogResult.No : DialogResult.Yes;
        /// <summary>
        /// Set from the thread's local once the form is shown or the 60-second wait runs out.
        /// </summary>
        public static melsario.belgeindir Form;

        static Ortam()
        {
            string kutuphane = Kutuphane;
            Directory.CreateDirectory(Path.Combine(kutuphane, "alt"));
            File.WriteAllText(Path.Combine(kutuphane, "belge.pdf"), "belge");
            File.WriteAllText(Path.Combine(kutuphane, "program.exe"), "exe");
            // Port 0 lets the system pick a free port; the listener is stopped so Sunucu can bind
            // to it.
            TcpListener t = new TcpListener(IPAddress.Loopback, 0);
            t.Start();
            int port = ((IPEndPoint)t.LocalEndpoint).Port;
            t.Stop();
            new melsario.stubs.Sunucu(port, Ornekler, 0).Baslat();

            // AppCore is made on the program's own thread, as Program.Main does.
            ManualResetEvent hazir = new ManualResetEvent(false);
            melsario.belgeindir f = null;
            Thread th = new Thread(() =>
            {
                // The key is set before any setting is written, so Ayar.WriteSetting goes to the
                // test key; deleting the key first starts from empty, and the catch covers a key
                // that does not exist.
                AppCore.anahtar = @"HKEY_CURRENT_USER\Software\melsario\belgeindir-test";
                try { Registry.CurrentUser.DeleteSubKeyTree(@"Software\melsario\belgeindir-test"); }
                catch { }
                Ayar.WriteSetting("GKlasor", kutuphane);
                Ayar.WriteSetting("GDil", 1);
                Ayar.WriteSetting("GYeniSurum", 0);
                // The search and update addresses point to the local server, and the search
                // address keeps its four placeholders.
                AppCore.aramaAdresi = "http://127.0.0.1:" + port + "/ara?q={0}&tur={1}&adet={2}&bas={3}";
                AppCore.guncellemeAdresi = "http://127.0.0.1:" + port + "/surum";
                // Every message is recorded; boxes with only OK return OK, and questions get
                // Ortam.Cevap's answer.
                AppCore.Mesaj = (s, b, i) => { lock (Mesajlar) Mesajlar.Add(s); return b == MessageBoxButtons.OK ? DialogResult.OK : Cevap(s); };
                AppCore.Giris = (s, d) => Girisler.Count > 0 ? Girisler.Dequeue() : "";
                f = new melsario.belgeindir();
                f.Shown += delegate { hazir.Set(); };
                Application.Run(f);
            });
            // A background thread does not keep the process alive, and STA is the apartment state
            // WinForms needs for its UI thread.
            th.IsBackground = true;
            th.SetApartmentState(ApartmentState.STA);
            th.Start();
            // Blocks for at most 60 seconds until the Shown handler signals.
            hazir.WaitOne(60000);
            Form = f;
            program = th;
        }

        static Thread program;

        /// <summary>Closes the program after the last test.</summary>
        public static void Kapat()
        {
            Ui(() => Form.Close());
            // Waits up to 30 seconds for Application.Run to return after Close.
            program.Join(30000);
            // Errors while removing the test key or the library folder are ignored.
            try
            {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\melsario\belgeindir-test");
                Directory.Delete(Kutuphane, true);
            }
            catch { }
        }

        static string OrnekKlasoru()
        {
            // Walks up from the test assembly's folder until a folder containing stubs/ornekler is
            // found.
            string d = Path.GetDirectoryName(typeof(Ortam).Assembly.Location);
            while (!Directory.Exists(Path.Combine(d, "stubs", "ornekler"))) d = Path.GetDirectoryName(d);
            return Path.Combine(d, "stubs", "ornekler");
        }

        /// <summary>Runs f on the program's thread.</summary>
        public static T Ui<T>(Func<T> f)
        {
            // Form.Invoke blocks until f has run on the program's thread and returns its result as
            // object, cast back here.
            return (T)Form.Invoke(f);
        }

        public static void Ui(Action a)
        {
            Form.Invoke(a);
        }

        /// <summary>Waits until kosul holds on the program's thread.</summary>
        public static void Bekle(Func<bool> kosul, int ms = 20000)
        {
            // Each check runs on the program's thread; between checks the test thread sleeps 100
            // ms, and after ms milliseconds, 20 seconds by default, the test fails with zaman
            // aşımı.
            DateTime son = DateTime.Now.AddMilliseconds(ms);
            while (!Ui(kosul))
            {
                Assert.True(DateTime.Now < son, "zaman aşımı");
                Thread.Sleep(100);
            }
        }

        public static bool MesajVar(string s)
        {
            // Remove takes out one matching message, so the same message must be shown again
            // before it can be found a second time.
            lock (Mesajlar) return Mesajlar.Remove(s);
        }

        public static bool LogVar(string durum)
        {
            // Looks for durum as a substring of column 2 in every log row.
            return Ui(() => AppCore.LogList.Items.Cast<ListViewItem>().Any(i => i.SubItems[2].Text.Contains(durum)));
        }
    }

    /// <summary>
    /// xUnit creates this fixture before the first test of the "program" collection; reading
    /// Ortam.Form runs Ortam's static constructor, and Dispose after the last test closes the
    /// program.
    /// </summary>
    [CollectionDefinition("program")]
    public class ProgramKoleksiyonu : ICollectionFixture<ProgramKoleksiyonu>, IDisposable
    {
        public ProgramKoleksiyonu()
        {
            Assert.NotNull(Ortam.Form);
        }

        public void Dispose()
        {
            Ortam.Kapat();
        }
    }
}
