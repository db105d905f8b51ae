// The site window: Start reads the listing pages in turn, each new detail link into a Lead, and
// starts again from page 1 after a wait, until the window is closed. Its log shows each step.
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Obsalin
{
    public class FrmSupercasasCom : Form
    {
        /// <summary>
        /// Shared with FrmTemplate's timer and the settings dialog: config, queued targets,
        /// results, counters and log all live here.
        /// </summary>
        public readonly AppSession Session;
        /// <summary>
        /// Cancelled only in Dispose. Wait and Get both check its token, so a closed window stops
        /// the loop at the next wait or download.
        /// </summary>
        readonly CancellationTokenSource Cts = new CancellationTokenSource();
        readonly Random Rnd = new Random();
        readonly TextBox TxtLog = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };

        public FrmSupercasasCom(Account account, dynamic frmMenu)
        {
            Session = new AppSession(account.Code, "supercasas.com", new AppSettings());
            Text = Session.Name;
            Controls.Add(TxtLog);
        }

        /// <summary>
        /// A second Start while a run is going only shows the window. Cancellation ends the run
        /// quietly and other exceptions are logged. IsProcessing is cleared in both cases, so Start
        /// can run again.
        /// </summary>
        public async void Start()
        {
            Show();
            if (Session.IsProcessing) return;
            Session.IsProcessing = true;
            try { await Run(); }
            catch (OperationCanceledException) { }
            catch (Exception ex) { Fail("Run ended", ex); }
            Session.IsProcessing = false;
        }

        public void ResetCount()
        {
            Session.JmlInsert = Session.JmlUpdate = Session.JmlIgnored = 0;
            // Changing LastUpdate makes FrmTemplate's timer redraw the zeroed counters.
            Session.LastUpdate = DateTime.UtcNow;
        }

        async Task Run()
        {
            var cfg = Session.Cfg;
            // Only an exception leaves this loop. Each round restarts at page 1 with empty Targets
            // and ListIds, so leads saved earlier are read again as updates. A round also ends at
            // the first page without detail links.
            for (; ; await Wait(cfg.IntervalListMin, cfg.IntervalListMax))
            {
                Session.Page = 1;
                Session.Targets.Clear();
                Session.ListIds.Clear();
                while (Session.Targets.Count < Session.TargetLimit)
                {
                    AddLog($"Page {Session.Page}");
                    // Group 1 is the whole href and group 2 its numeric id: href="/listing/5"
                    // gives "/listing/5" and "5".
                    var links = Regex.Matches(await Get($"{cfg.BaseUrl.TrimEnd('/')}/listings?page={Session.Page}"), "href=\"([^\"]*/listing/(\\d+))\"");
                    if (links.Count == 0) break;
                    int from = Session.Targets.Count;
                    foreach (Match m in links)
                    {
                        var target = new LeadTarget { Id = m.Groups[2].Value, Url = new Uri(new Uri(cfg.BaseUrl), m.Groups[1].Value).ToString() };
                        // An id already seen this round, or any link past TargetLimit, is skipped
                        // without being counted as ignored.
                        if (Session.ListIds.Contains(target.Id) || Session.Targets.Count >= Session.TargetLimit) continue;
                        Session.ListIds.Add(target.Id);
                        // Blank filter lines are skipped, and a URL containing any other line is
                        // ignored and counted. With "\r\n/listing/4", only ".../listing/4" is
                        // dropped. The id is recorded first, so the link is not counted again this
                        // round.
                        if (!cfg.FilterUrls.Split('\r', '\n').Any(x => x.Trim() != "" && target.Url.Contains(x.Trim()))) Session.Targets.Add(target);
                        else Ignore(target.Url);
                    }
                    foreach (var target in Session.Targets.Skip(from).ToList())
                    {
                        await Wait(cfg.IntervalDetailMin, cfg.IntervalDetailMax);
                        // Only a WebException is caught per detail page; any other error ends the
                        // run.
                        try { Save(target, await Get(target.Url)); }
                        catch (WebException ex) { Fail(target.Url, ex); }
                    }
                    Session.Page++;
                    await Wait(cfg.IntervalNextPageMin, cfg.IntervalNextPageMax);
                }
                AddLog("Round done");
            }
        }

        async Task<string> Get(string url)
        {
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                // The stored password is decrypted on each request. With no username, no
                // Authorization header is sent.
                var login = Session.Cfg.Username + ":" + (Session.Cfg.Password == "" ? "" : Session.Cfg.Password.DecryptRSA(""));
                if (Session.Cfg.Username != "") client.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(login));
                var html = await client.DownloadStringTaskAsync(url);
                // The download itself is not cancelled. This check keeps a page that arrives after
                // the window closed from being saved.
                Cts.Token.ThrowIfCancellationRequested();
                return html;
            }
        }

        /// <summary>
        /// Next excludes its upper bound, hence the +1. (3, 5) waits 3, 4 or 5 seconds, and a Max
        /// below Min waits exactly Min.
        /// </summary>
        Task Wait(int min, int max) => Task.Delay(TimeSpan.FromSeconds(Rnd.Next(min, Math.Max(min, max) + 1)), Cts.Token);

        void Save(LeadTarget target, string html)
        {
            // Reads the text of the first element whose class attribute is exactly name, decoded
            // and trimmed. A missing element gives "".
            string Field(string name) => WebUtility.HtmlDecode(Regex.Match(html, $"class=\"{name}\"[^>]*>([^<]*)<").Groups[1].Value.Trim());
            var cfg = Session.Cfg;
            var code = StringHelper.GetBetween(cfg.PhoneFormat, "(", ")");
            var digits = Regex.Replace(Field("phone"), "[^0-9]", "");
            // With "+1", "809 555-0001" becomes "+18095550001", while "+1 849 555 0005" keeps its
            // own code as "+18495550005".
            var phone = digits == "" ? "" : Field("phone").StartsWith("+") ? "+" + digits : code + digits;
            var lead = new Lead { Id = target.Id, Url = target.Url, Title = Field("title"), Price = Field("price"), Contact = Field("contact"), Phone = phone };
            var initials = cfg.FilterPhoneInitial.Split(new[] { ",", ";" }, StringSplitOptions.RemoveEmptyEntries);
            // Initials are split on "," or ";" and compared after the code, so "809, 849" accepts
            // "+1809..." and "+1849...". An empty phone fails every initial.
            if ((cfg.IsSaveOnlyHasPhone && phone == "") || (initials.Length > 0 && !initials.Any(x => phone.StartsWith(code + x.Trim()))))
            {
                Ignore(lead.Url);
                return;
            }
            // A lead with a known Id replaces the earlier one and counts as an update.
            int i = Session.Results.FindIndex(x => x.Id == lead.Id);
            if (i < 0) { Session.Results.Add(lead); Session.JmlInsert++; }
            else { Session.Results[i] = lead; Session.JmlUpdate++; }
            AddLog((i < 0 ? "New " : "Updated ") + lead.Url);
        }

        void Ignore(string url)
        {
            Session.JmlIgnored++;
            AddLog("Ignored " + url);
        }

        void Fail(string where, Exception ex)
        {
            App.Debug($"{where} {ex.Message}", "");
            AddLog($"Error {where}: {ex.Message}");
        }

        void AddLog(string text)
        {
            Session.Logs.Add(new Log { Text = text });
            Session.LastProcess = text;
            Session.LastUpdate = DateTime.UtcNow;
            // Without a window handle, the line stays only in Session.Logs. The box shows local
            // time, while LastUpdate is UTC.
            if (IsHandleCreated) BeginInvoke((Action)(() => TxtLog.AppendText($"{DateTime.Now:T} {text}\r\n")));
        }

        protected override void Dispose(bool disposing)
        {
            // Closing the window ends the run: no request is sent after this.
            Cts.Cancel();
            base.Dispose(disposing);
        }
    }
}
