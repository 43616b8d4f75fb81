/*
 * Reads and writes application settings as registry values under AppCore.anahtar and applies some
 * of them to the running program. Every read swallows failures and falls back: booleans to true,
 * integers to a per-name default table, and strings to a folder the user picks, which is then
 * written back. Integers are stored as decimal text, which ReadInt parses back.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Globalization;
using Microsoft.Win32;

namespace melsario
{
    public static class Ayar
    {
        public static bool okuBool(string _Ayar)
        {
            // Any value other than the text "0" counts as true; a missing value throws on ToString
            // and also yields true.
            try
            { return (Registry.GetValue(AppCore.anahtar, _Ayar, null).ToString() != "0"); }
            catch
            { return true; }
        }

        public static int ReadInt(string _Ayar)
        {
            try
            {
                // A missing value, or text that is not a valid Int32, lands in the catch and uses
                // the default below.
                return Convert.ToInt32(Registry.GetValue(AppCore.anahtar, _Ayar, null).ToString());
            }
            catch
            {
                int _SonucVarsayilan = 0;

                // Names not listed here default to 0.
                switch (_Ayar)
                {
                    case "ASonucMiktar": _SonucVarsayilan = 10; break;
                    case "ATur": _SonucVarsayilan = 1; break;
                    case "DMiktar": _SonucVarsayilan = 5; break;
                    case "DParcaSayi": _SonucVarsayilan = 3; break;
                    case "GDil":
                        // Gives 1 when the installed UI culture name contains "tr", otherwise 0.
                        try { _SonucVarsayilan = CultureInfo.InstalledUICulture.Name.ToLower().Contains("tr") ? 1 : 0; }
                        catch { _SonucVarsayilan = 0; }
                        break;
                    case "ITur": _SonucVarsayilan = 1; break;
                    case "OGoruntuleyici": _SonucVarsayilan = 0; break;
                    case "PBufferBoyut": _SonucVarsayilan = 16384; break;
                    case "TDosyaAd": _SonucVarsayilan = 5000; break;
                    case "TDosyaArama": _SonucVarsayilan = 25000; break;
                    case "TDosyaAramaTum": _SonucVarsayilan = 0; break;
                    case "TDosyaBilgi": _SonucVarsayilan = 10000; break;
                    case "TDosyaBilgiTum": _SonucVarsayilan = 0; break;
                    case "TDosyaBoyut": _SonucVarsayilan = 5000; break;
                    case "TDosyaSunucu": _SonucVarsayilan = 5000; break;
                    case "TIndirBilinmeyen": _SonucVarsayilan = 50000; break;
                    case "TIndirKB": _SonucVarsayilan = 5000; break;
                }
                return _SonucVarsayilan;
            }
        }

        public static string okuString(string _Ayar)
        {
            string _Sonuc;
            try
            {
                _Sonuc = Registry.GetValue(AppCore.anahtar, _Ayar, null).ToString();
                // An empty or whitespace-only value is treated like a missing one, so the user is
                // asked for a folder.
                if (_Sonuc == null || _Sonuc.Trim() == "")
                    throw new Exception();
                return _Sonuc;
            }
            catch
            {
                // Asks the user for a folder, starting at the documents folder, and saves the
                // choice so later reads find it stored.
                _Sonuc = AppCore.girisKlasor("Belgeindir'e hoş geldiniz, lütfen kütüphaneniz için geçerli bir klasör seçin", AppCore.klasorBelgeler(), false);
                WriteSetting(_Ayar, _Sonuc);
                return _Sonuc;
            }
        }

        /// <summary>
        /// Reacts to a changed setting. The language and several general options restart the app,
        /// and the library folder first refreshes the button text. Process priority switches
        /// between High and Normal. Unlisted names do nothing, and any failure is ignored.
        /// </summary>
        public static void ApplySetting(string _Ayar)
        {
            try
            {
                switch (_Ayar)
                {
                    case "ATur":
                        AppCore.FileTypeBox.SelectedIndex = Ayar.ReadInt(_Ayar);
                        break;
                    case "GDil":
                    case "GTBKucult":
                    case "GYaziGizle":
                    case "GYeniSurum":
                        AppCore.yenidenBaslat();
                        break;
                    case "GKlasor":
                        AppCore.LibraryFolderButton.Text = Ayar.okuString(_Ayar);
                        AppCore.yenidenBaslat();
                        break;
                    case "PYuksekOncelik":
                        Process.GetCurrentProcess().PriorityClass = Ayar.okuBool(_Ayar)
                            ? ProcessPriorityClass.High
                            : ProcessPriorityClass.Normal;
                        break;
                }
            }
            catch
            { }
        }

        public static void WriteSetting(string _Ayar, int _Deger)
        {
            try
            { Registry.SetValue(AppCore.anahtar, _Ayar, _Deger.ToString()); }
            catch
            { }
        }

        public static void WriteSetting(string _Ayar, string _Deger)
        {
            try
            { Registry.SetValue(AppCore.anahtar, _Ayar, _Deger); }
            catch
            { }
        }
    }
}
