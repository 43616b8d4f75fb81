using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;

namespace melsario
{
    public static partial class AppCore
    {
        /// <summary>Asks, then starts the program again (with an argument) and closes this one.</summary>
        public static void yenidenBaslat()
        {
            if (!soru("Değişiklerin geçerli olması için uygulamayı yeniden başlatmak istiyor musunuz?")) return;
            try
            {
                string exe = "\"" + Application.ExecutablePath + "\" yenidenbaslat";
                if (Type.GetType("Mono.Runtime") != null) Process.Start("mono", exe);
                else Process.Start(Application.ExecutablePath, "yenidenbaslat");
                // Exits from the main loop: Mono does not end it when Exit is called from within a
                // control's event, such as a settings box's change.
                MainTabs.BeginInvoke(new MethodInvoker(Application.Exit));
            }
            catch
            {
                ShowWarning("Uygulama yeniden başlatılamadı");
            }
        }

        static string altAnahtar
        {
            get { return anahtar.Substring(anahtar.IndexOf('\\') + 1); }
        }

        public static void ayarDis()
        {
            regDosyasi(new SaveFileDialog(), "Lütfen ayarların kaydedileceği dosyayı seçin", ayarYaz);
        }

        public static void ayarIc()
        {
            if (regDosyasi(new OpenFileDialog(), "Lütfen ayarların okunacağı dosyayı seçin", ayarOku)) yenidenBaslat();
        }

        /// <summary>Asks for a .reg file with d and runs islem on it; false when cancelled or failed.</summary>
        static bool regDosyasi(FileDialog d, string baslik, Action<string> islem)
        {
            using (d)
            {
                d.Title = StringTranslator.Translate(baslik);
                d.Filter = StringTranslator.Translate("Reg dosyası") + " (*.reg)|*.reg";
                if (d.ShowDialog() != DialogResult.OK) return false;
                try
                {
                    islem(d.FileName);
                    return true;
                }
                catch (Exception ex)
                {
                    ShowWarning(ex.Message);
                    return false;
                }
            }
        }

        /// <summary>Writes every value of the settings key to a .reg file.</summary>
        public static void ayarYaz(string dosya)
        {
            StringBuilder sb = new StringBuilder("Windows Registry Editor Version 5.00\r\n\r\n[" + anahtar + "]\r\n");
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(altAnahtar))
                if (k != null)
                    foreach (string n in k.GetValueNames()) sb.Append(regYazi(n) + "=" + regYazi(k.GetValue(n).ToString()) + "\r\n");
            File.WriteAllText(dosya, sb.ToString(), Encoding.Unicode);
        }

        static string regYazi(string s)
        {
            return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }

        /// <summary>Reads the "name"="value" lines of a .reg file into the settings key.</summary>
        public static void ayarOku(string dosya)
        {
            foreach (Match m in Regex.Matches(File.ReadAllText(dosya), "^\"((?:[^\"\\\\]|\\\\.)*)\"=\"((?:[^\"\\\\]|\\\\.)*)\"", RegexOptions.Multiline))
                Registry.SetValue(anahtar, Regex.Replace(m.Groups[1].Value, @"\\(.)", "$1"), Regex.Replace(m.Groups[2].Value, @"\\(.)", "$1"));
        }

        public static void ayarSifirla()
        {
            if (!soru("Ayarlar sıfırlansın mı?")) return;
            try
            {
                Registry.CurrentUser.DeleteSubKeyTree(altAnahtar);
                Mesaj(StringTranslator.Translate("Ayarlar sıfırlandı"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch
            {
                ShowWarning("Ayarlar sıfırlanamadı");
            }
            yenidenBaslat();
        }

        /// <summary>
        /// Asks the update address for the newest version and its address (two lines) and offers
        /// to download a newer one.
        /// </summary>
        public static void kontrolGuncelleme()
        {
            Islem p = new Islem("Yeni sürüm kontrolü", guncellemeAdresi, 0, DownloadTab);
            p.DoWork += delegate
            {
                string[] s = arkada(() => metinGetir(guncellemeAdresi)).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                if (yeniMi(s[0]) && soru("Programın yeni sürümünü indirmek ister misiniz?")) indir(null, new ListViewItem(s[1].Trim()));
            };
            p.Basla();
        }

        public static bool yeniMi(string surumYazi)
        {
            return new Version(surumYazi.Trim()) > surum();
        }
    }
}
