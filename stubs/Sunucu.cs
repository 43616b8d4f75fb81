// Stand-in server, not part of the program. It replaces the outside servers that can't be reached
// here: the web search engine, the documents' web servers and the update server. One HttpListener
// on 127.0.0.1 answers from the sample files in a folder:
//   /ara?q=SUBJECT&tur=TYPE&adet=COUNT&bas=FIRST  an HTML page of links (text: the title) to the
//       files of that type whose name or text holds every word of the subject, COUNT of them from
//       the FIRST (counted from 1);
//   /belgeler/NAME  a file, for GET and HEAD, with Content-Length, Content-Type (from the file's
//       first bytes), Server and Accept-Ranges, and "Range: bytes=a-b" answered with 206;
//   /surum  the newest version and the address of its file, from surum.txt (two lines).
// Usage: mono stub.exe PORT SAMPLE_FOLDER [DELAY_MS_PER_4KB]
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

namespace melsario.stubs
{
    public class Sunucu
    {
        readonly HttpListener dinleyici = new HttpListener();
        readonly string klasor;
        readonly int gecikme;

        public Sunucu(int port, string klasor, int gecikme)
        {
            this.klasor = klasor;
            this.gecikme = gecikme;
            dinleyici.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public static void Main(string[] args)
        {
            new Sunucu(int.Parse(args[0]), args[1], args.Length > 2 ? int.Parse(args[2]) : 0).Baslat();
            Thread.Sleep(Timeout.Infinite);
        }

        public void Baslat()
        {
            dinleyici.Start();
            new Thread(() =>
            {
                while (dinleyici.IsListening)
                {
                    HttpListenerContext c = dinleyici.GetContext();
                    new Thread(() => Cevapla(c)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        void Cevapla(HttpListenerContext c)
        {
            try
            {
                c.Response.Headers["Server"] = "stub-sunucu";
                string yol = c.Request.Url.AbsolutePath;
                string kok = "http://" + c.Request.Url.Authority;
                if (yol == "/ara") Yaz(c, "text/html; charset=utf-8", Ara(c.Request, kok));
                else if (yol == "/surum")
                {
                    string[] s = File.ReadAllLines(Path.Combine(klasor, "..", "surum.txt"));
                    Yaz(c, "text/plain", s[0].Trim() + "\n" + kok + "/belgeler/" + Uri.EscapeDataString(s[1].Trim()));
                }
                else if (yol.StartsWith("/belgeler/")) Dosya(c, Path.Combine(klasor, Path.GetFileName(Uri.UnescapeDataString(yol.Substring(10)))));
                else c.Response.StatusCode = 404;
            }
            catch (Exception ex)
            {
                try { c.Response.StatusCode = ex is FileNotFoundException ? 404 : 500; }
                catch { }
            }
            try { c.Response.Close(); }
            catch { }
        }

        string Ara(HttpListenerRequest r, string kok)
        {
            string[] kelimeler = (r.QueryString["q"] ?? "").ToLowerInvariant().Split(new[] { ' ', '+' }, StringSplitOptions.RemoveEmptyEntries);
            string tur = (r.QueryString["tur"] ?? "").ToLowerInvariant();
            int adet = int.Parse(r.QueryString["adet"] ?? "10"), bas = int.Parse(r.QueryString["bas"] ?? "1");
            var bulunan = Directory.GetFiles(klasor).OrderBy(f => f, StringComparer.Ordinal)
                .Where(f => Path.GetExtension(f).TrimStart('.').ToLowerInvariant() == tur)
                .Where(f =>
                {
                    string metin = (Path.GetFileName(f) + " " + Metin(f)).ToLowerInvariant();
                    return kelimeler.Length > 0 && kelimeler.All(metin.Contains);
                }).ToList();
            StringBuilder sb = new StringBuilder("<html><head><title>Arama</title></head><body>\n");
            foreach (string f in bulunan.Skip(bas - 1).Take(adet))
                sb.AppendFormat("<p><a href=\"{0}/belgeler/{1}\">{2}</a></p>\n", kok, Uri.EscapeDataString(Path.GetFileName(f)), HttpUtility.HtmlEncode(Baslik(f)));
            if (bas - 1 + adet < bulunan.Count)
                sb.AppendFormat("<a href=\"/ara?q={0}&amp;tur={1}&amp;adet={2}&amp;bas={3}\">Sonraki</a>\n", HttpUtility.UrlEncode(r.QueryString["q"]), tur, adet, bas + adet);
            return sb.Append("</body></html>").ToString();
        }

        static string Metin(string f)
        {
            return Encoding.UTF8.GetString(File.ReadAllBytes(f));
        }

        /// <summary>The HTML title, the PDF /Title entry, or else the file's name.</summary>
        static string Baslik(string f)
        {
            Match m = Regex.Match(Metin(f), @"<title>(.+?)</title>|/Title\s*\((.+?)\)", RegexOptions.IgnoreCase);
            return m.Success ? (m.Groups[1].Value + m.Groups[2].Value).Trim() : Path.GetFileNameWithoutExtension(f);
        }

        /// <summary>The type a web server would send, told from the file's first bytes.</summary>
        static string Tur(string f, byte[] b)
        {
            string bas = Encoding.ASCII.GetString(b, 0, Math.Min(b.Length, 512));
            if (bas.StartsWith("%PDF")) return "application/pdf";
            if (bas.StartsWith("{\\rtf")) return "application/rtf";
            if (b.Length > 4 && b[0] == 0xD0 && b[1] == 0xCF && b[2] == 0x11 && b[3] == 0xE0)
            {
                switch (Path.GetExtension(f).ToLowerInvariant())
                {
                    case ".doc": return "application/msword";
                    case ".ppt": return "application/vnd.ms-powerpoint";
                    case ".xls": return "application/vnd.ms-excel";
                }
                return "application/octet-stream";
            }
            if (bas.IndexOf("<html", StringComparison.OrdinalIgnoreCase) >= 0) return "text/html";
            return "text/plain";
        }

        void Dosya(HttpListenerContext c, string f)
        {
            byte[] b = File.ReadAllBytes(f);
            long ilk = 0, son = b.Length - 1;
            c.Response.ContentType = Tur(f, b);
            c.Response.Headers["Accept-Ranges"] = "bytes";
            Match m = Regex.Match(c.Request.Headers["Range"] ?? "", @"bytes=(\d+)-(\d*)");
            if (m.Success)
            {
                ilk = long.Parse(m.Groups[1].Value);
                if (m.Groups[2].Value != "") son = Math.Min(son, long.Parse(m.Groups[2].Value));
                if (ilk > son)
                {
                    c.Response.StatusCode = 416;
                    return;
                }
                c.Response.StatusCode = 206;
                c.Response.Headers["Content-Range"] = "bytes " + ilk + "-" + son + "/" + b.Length;
            }
            c.Response.ContentLength64 = son - ilk + 1;
            if (c.Request.HttpMethod == "HEAD") return;
            for (long i = ilk; i <= son; i += 4096)
            {
                c.Response.OutputStream.Write(b, (int)i, (int)Math.Min(4096, son - i + 1));
                if (gecikme > 0) Thread.Sleep(gecikme);
            }
        }

        void Yaz(HttpListenerContext c, string tur, string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s);
            c.Response.ContentType = tur;
            c.Response.ContentLength64 = b.Length;
            c.Response.OutputStream.Write(b, 0, b.Length);
        }
    }
}
