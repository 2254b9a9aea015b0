/*
 * Drives an ASP.NET WebForms site over HTTP the way a browser would. Site sends every request
 * through one HttpClient, whose cookie container carries the session, and wraps each response in
 * an Answer. To post a page back, Fields scrapes the values a browser would send from the page's
 * HTML. PostBack then resolves short control IDs against the page's names, chooses either the
 * submit-button route or the __EVENTTARGET route, overlays the caller's fields and posts. Attrs
 * and Get parse and read tag attributes for all of these, and requests block on their async calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;

namespace ConsepTests
{
    /// <summary>An HTTP answer: final address, status, content type, body (Html for pages, Bytes for downloads).</summary>
    public class Answer
    {
        public HttpStatusCode Status; public string Url, ContentType, FileName; public byte[] Bytes;
        /// <summary>
        /// Bytes are decoded as UTF-8 whatever ContentType says.
        /// </summary>
        public string Html => Encoding.UTF8.GetString(Bytes);
    }

    /// <summary>A browser stand-in for page tests: keeps cookies (the session), GETs pages, posts back their forms.</summary>
    public class Site
    {
        /// <summary>
        /// The host is fixed to loopback and only the port comes from CONSEP_WEB_PORT, so relative
        /// paths such as "Login.aspx" resolve against this address.
        /// </summary>
        public static readonly string BaseUrl = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("CONSEP_WEB_PORT") ?? "8080") + "/";
        /// <summary>
        /// Each Site owns one client, so its cookie container keeps the session across calls, and
        /// separate Site instances are separate sessions.
        /// </summary>
        readonly HttpClient http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
        { BaseAddress = new Uri(BaseUrl), Timeout = TimeSpan.FromMinutes(3) };

        /// <summary>Logs in through the login page; returns the page reached (the menu's first page on success).</summary>
        public Answer Login(string user, string password) =>
            PostBack(Get("Login.aspx"), "Login.aspx", "btnIngresar", "", new Dictionary<string, string> { { "txtUsuario", user }, { "txtClave", password } });

        public string Get(string path) => GetAnswer(path).Html;
        public Answer GetAnswer(string path) => Send(new HttpRequestMessage(HttpMethod.Get, path));

        /// <summary>Posts the page's form back as a browser would: every input of the page (hidden, text, checked boxes,
        /// selected options, text areas) with __EVENTTARGET/__EVENTARGUMENT, then <paramref name="fields"/> on top.
        /// Names (target and field keys) may be short IDs: they are matched against the page's names ending in "$" + ID.</summary>
        public Answer PostBack(string html, string path, string eventTarget, string eventArgument = "", IDictionary<string, string> fields = null)
        {
            var form = Fields(html);
            // Besides the scraped keys, this collects every name attribute and every __doPostBack
            // target in the HTML, so targets that appear only in links or scripts can still be
            // resolved.
            var names = new HashSet<string>(form.Keys.Concat(Regex.Matches(html, @"name=""([^""]+)""|__doPostBack\(['""]([^'""]+)['""]")
                .Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value))));
            // An exact name wins. Otherwise the first name found ending in "$" + ID is used, e.g.
            // "btnIngresar" becomes "ctl00$Main$btnIngresar", and an unknown ID is posted
            // unchanged.
            Func<string, string> full = n => names.Contains(n) ? n : names.FirstOrDefault(x => x.EndsWith("$" + n)) ?? n;
            // Fields leaves submit buttons out. When the target resolves to a submit input, that
            // button's name=value is posted as the clicked button instead of setting
            // __EVENTTARGET.
            var submit = Regex.Matches(html, @"<input\b[^>]*>", RegexOptions.IgnoreCase).Cast<Match>()
                .Select(m => Attrs(m.Value)).FirstOrDefault(a => Get(a, "type") == "submit" && Get(a, "name") == full(eventTarget));
            if (submit != null) form[Get(submit, "name")] = Get(submit, "value") ?? "";
            else { form["__EVENTTARGET"] = full(eventTarget); form["__EVENTARGUMENT"] = eventArgument ?? ""; }
            // Caller fields are applied last, so they override scraped values, and their keys go
            // through the same ID resolution.
            foreach (var f in fields ?? new Dictionary<string, string>()) form[full(f.Key)] = f.Value;
            // Fields never yields null values, but caller fields can, and those are dropped here.
            var req = new HttpRequestMessage(HttpMethod.Post, path) { Content = new FormUrlEncodedContent(form.Where(f => f.Value != null)) };
            return Send(req);
        }

        /// <summary>The postback target of the (possibly unnamed) button showing <paramref name="text"/>.</summary>
        public static string ButtonTarget(string html, string text) =>
            Regex.Matches(html, @"<input\b[^>]*>", RegexOptions.IgnoreCase).Cast<Match>().Select(m => Attrs(m.Value))
                .Where(a => Get(a, "value") == text).Select(a => Regex.Match(Get(a, "onclick") ?? "", @"__doPostBack\('([^']*)'").Groups[1].Value).First();

        /// <summary>The values a browser would post for the page's form.</summary>
        public static Dictionary<string, string> Fields(string html)
        {
            var form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(html, @"<input\b[^>]*>", RegexOptions.IgnoreCase))
            {
                var a = Attrs(m.Value); string name = Get(a, "name"), type = (Get(a, "type") ?? "text").ToLowerInvariant();
                // Unnamed, disabled, button-like and file inputs are skipped, since none of them
                // is sent as a plain form value.
                if (name == null || a.ContainsKey("disabled") || type == "submit" || type == "button" || type == "image" || type == "reset" || type == "file") continue;
                if ((type == "checkbox" || type == "radio") && !a.ContainsKey("checked")) continue;
                // A checked box or radio with no value posts "on", and a text input with no value
                // posts "".
                form[name] = Get(a, "value") ?? (type == "checkbox" || type == "radio" ? "on" : "");
            }
            // Each option's text runs to the next <option or to the end of the select, with tags
            // stripped. The selected option wins, else the first one, and a select with no options
            // adds nothing.
            foreach (Match m in Regex.Matches(html, @"<select\b([^>]*)>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                string name = Get(Attrs(m.Groups[1].Value), "name"); if (name == null) continue;
                var options = Regex.Matches(m.Groups[2].Value, @"<option\b([^>]*)>(.*?)(?=<option\b|$)", RegexOptions.IgnoreCase | RegexOptions.Singleline)
                    .Cast<Match>().Select(o => new { a = Attrs(o.Groups[1].Value), text = Regex.Replace(o.Groups[2].Value, "<[^>]*>", "") }).ToList();
                var sel = options.FirstOrDefault(o => o.a.ContainsKey("selected")) ?? options.FirstOrDefault();
                if (sel != null) form[name] = Get(sel.a, "value") ?? WebUtility.HtmlDecode(sel.text).Trim();
            }
            foreach (Match m in Regex.Matches(html, @"<textarea\b([^>]*)>(.*?)</textarea>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                string name = Get(Attrs(m.Groups[1].Value), "name");
                // One leading newline right after <textarea> is dropped, matching how HTML parsing
                // reads it.
                if (name != null) form[name] = WebUtility.HtmlDecode(m.Groups[2].Value.StartsWith("\n") ? m.Groups[2].Value.Substring(1) : m.Groups[2].Value);
            }
            return form;
        }

        static Dictionary<string, string> Attrs(string tag)
        {
            var a = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // The tag name is cut off first so it isn't read as an attribute. Only one of the
            // three value groups matches and the rest are empty, so concatenating them yields the
            // value, and a bare attribute such as "disabled" gets "".
            foreach (Match m in Regex.Matches(Regex.Replace(tag, @"^<\w+", ""), @"([\w:-]+)(?:\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>""']+)))?"))
                a[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value + m.Groups[3].Value + m.Groups[4].Value);
            return a;
        }

        /// <summary>
        /// Returns null for an absent attribute, which callers keep distinct from an empty value.
        /// </summary>
        static string Get(Dictionary<string, string> a, string key) => a.TryGetValue(key, out var v) ? v : null;

        Answer Send(HttpRequestMessage req)
        {
            // Blocks until the response arrives. Url is the request's final URI after any
            // redirects the handler followed, and FileName has its quotes trimmed.
            using (var res = http.SendAsync(req).Result)
                return new Answer
                {
                    Status = res.StatusCode, Url = res.RequestMessage.RequestUri.ToString(), Bytes = res.Content.ReadAsByteArrayAsync().Result,
                    ContentType = res.Content.Headers.ContentType?.ToString(), FileName = res.Content.Headers.ContentDisposition?.FileName?.Trim('"')
                };
        }
    }
}
