// Tests through AppPlugin as the host makes it, with an Account and a FrmMain.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using Xunit;

namespace Obsalin.Tests
{
    public class PluginTests
    {
        AppPlugin Made;
        /// <summary>
        /// Made lazily, so each test instance gets its own plug-in and session.
        /// </summary>
        AppPlugin Plugin => Made ?? (Made = new AppPlugin(new Account { Code = "AC", Id = "42" }, new FrmMain()));
        AppSession S => Plugin.FrmPlugin.Session;

        /// <summary>
        /// Reads a private field by name; a wrong name ends in a NullReferenceException.
        /// </summary>
        static T Get<T>(object form, string name) => (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        static void Until(Func<bool> done)
        {
            // Pumps the message loop for up to 15 seconds so timer ticks and BeginInvoke calls can
            // run.
            for (var end = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < end; Thread.Sleep(10)) Application.DoEvents();
            Assert.True(done());
        }

        [Fact]
        public void Name_IsCodeOneSeparatorAndId_SertRefusesOtherAssemblies()
        {
            // "." stands for any one character between code and id, and (?s) lets it be a line
            // break.
            Assert.Matches("(?s)^AC.42$", Plugin.Name());
            Assert.Null(typeof(AppPlugin).Assembly.GetType("Module1").GetMethod("SERT").Invoke(null, new object[] { "abc", 7 }));
        }

        [Fact]
        public void Session_StartsWithDefaults_SetDataReplacesLists()
        {
            Assert.Equal((10, 1, 0, 0), (S.TargetLimit, S.Page, S.JmlInsert, S.Results.Count));
            var results = new List<Lead>();
            // Cleared so the check below shows that SetData set it anew.
            S.LastUpdate = default;
            S.SetData(results, null);
            Assert.True(S.Results == results && S.Logs == null && S.LastUpdate > DateTime.UtcNow.AddMinutes(-1));
        }

        [Fact]
        public void OlxUser_ReadsData() =>
            Assert.Equal("Ana", JsonConvert.DeserializeObject<OlxUser>("{\"data\":{\"id\":\"5\",\"name\":\"Ana\"}}").data.name);

        FrmSupercasasComSetting Open(params (string name, string text)[] fields)
        {
            var f = new FrmSupercasasComSetting(S);
            f.Show();
            // Sets each named control's text before any button is pressed.
            foreach (var (name, text) in fields) Get<Control>(f, name).Text = text;
            return f;
        }

        [Fact]
        public void Settings_OkSavesIntoCfg_ResetShowsDefaults()
        {
            using (var f = Open(("Username", "ana"), ("Password", "secret"), ("IntervalListMin", "0"), ("FilterUrls", "/a\r\n/b\r"), ("PhoneFormat", "Spain (+34)")))
                Get<Button>(f, "btnOK").PerformClick();
            // "0" is saved as the default 20, the trailing "\r" of the filter is dropped, and the
            // password is not stored as typed.
            Assert.Equal(("ana", 20, "/a\r\n/b", "Spain (+34)"), (S.Cfg.Username, S.Cfg.IntervalListMin, S.Cfg.FilterUrls, S.Cfg.PhoneFormat));
            Assert.NotEqual("secret", S.Cfg.Password);
            using (var f = Open())
            {
                // Reopened, the dialog shows the password as plain text again.
                Assert.Equal("secret", Get<TextBox>(f, "Password").Text);
                Get<Button>(f, "BtnReset").PerformClick();
                // Reset clears the password and shows 20 for the list minimum.
                Assert.Equal(("", "20"), (Get<TextBox>(f, "Password").Text, Get<TextBox>(f, "IntervalListMin").Text));
            }
        }

        [Fact]
        public void Settings_PhonePreviewUsesFormatCode()
        {
            using (var f = Open(("PhoneFormat", "Spain (+34)"), ("FilterPhoneInitial", "6;7")))
                Assert.Matches("^\\+346.*\\+347", Get<Label>(f, "FilterPhoneInitialInfo").Text);
        }

        [Fact]
        public void Settings_NonNumberGoesToDebugAndKeepsValue()
        {
            var error = new StringWriter();
            // The stub App.Debug writes to Console.Error, so the message lands in this writer.
            Console.SetError(error);
            using (var f = Open(("IntervalListMax", "x")))
                Get<Button>(f, "btnOK").PerformClick();
            Assert.Contains("2020020221080 3", error.ToString());
            // The bad text leaves the setting at 30.
            Assert.Equal(30, S.Cfg.IntervalListMax);
        }

        [Fact]
        public void Run_CollectsFiltersAndUpdates_StopEndsIt_ResetCountZeroes()
        {
            // The site's listing pages of "id:phone" leads and their detail pages, served on 127.0.0.1.
            var pages = new[] { new[] { "1:809 555-0001", "2:" }, new[] { "2:", "3:829 555 0003", "4:809 555 0004", "5:+1 849 555 0005" } };
            // Tags each "id:phone" pair with its page number, counting from 1.
            var leads = pages.SelectMany((page, i) => page.Select(x => (page: i + 1, lead: x.Split(':'))));
            var hits = new List<string>();
            var listener = new HttpListener();
            listener.Prefixes.Add(S.Cfg.BaseUrl = "http://127.0.0.1:18400/");
            listener.Start();
            Task.Run(() =>
            {
                // Serves requests for the rest of the process and records each raw URL.
                for (var c = listener.GetContext(); ; c = listener.GetContext())
                {
                    var url = c.Request.RawUrl;
                    hits.Add(url);
                    using (var w = new StreamWriter(c.Response.OutputStream))
                        w.Write(string.Concat(leads.Select(x => url == $"/listings?page={x.page}" ? $"<a href=\"/listing/{x.lead[0]}\">"
                            : url == $"/listing/{x.lead[0]}" ? $"<h1 class=\"title\">House {x.lead[0]}</h1><p class=\"phone\">{x.lead[1]}</p>" : "")));
                }
            });
            var cfg = S.Cfg;
            // Every wait becomes 0 seconds.
            cfg.IntervalDetailMin = cfg.IntervalDetailMax = cfg.IntervalNextPageMin = cfg.IntervalNextPageMax = cfg.IntervalListMin = cfg.IntervalListMax = 0;
            (cfg.FilterUrls, cfg.IsSaveOnlyHasPhone, cfg.FilterPhoneInitial) = ("\r\n/listing/4", true, "809, 849");
            Plugin.Start();
            Until(() => S.JmlUpdate > 1);
            Plugin.Stop();
            // Waits for the run to end before counting requests.
            Until(() => !S.IsProcessing);
            var count = hits.Count;
            Assert.Equal(new[] { "1:+18095550001:House 1", "5:+18495550005:House 5" }, S.Results.Select(x => $"{x.Id}:{x.Phone}:{x.Title}"));
            Assert.True(S.JmlInsert == 2 && S.JmlIgnored >= 3);
            Thread.Sleep(500);
            // No request is made once the run has ended.
            Assert.Equal(count, hits.Count);
            Plugin.ResetCount();
            Assert.Equal((0, 0, 0), (S.JmlInsert, S.JmlUpdate, S.JmlIgnored));
        }

        [Fact]
        public void Template_ShowsResultsAndCounters()
        {
            var view = Plugin.PluginForm();
            view.Show();
            S.Results.Add(new Lead { Title = "House" });
            (S.JmlInsert, S.LastProcess, S.LastUpdate) = (1, "Saved", DateTime.UtcNow.AddSeconds(1));
            var grid = Get<DataGridView>(view, "Grid");
            Until(() => grid.RowCount == 1);
            Assert.Equal("House", grid.Rows[0].Cells["Title"].Value);
            // The line break is replaced so one pattern covers both status lines.
            Assert.Matches("^AC 42: new 1,.*Saved$", Get<Label>(view, "LblStatus").Text.Replace("\r\n", " "));
        }
    }
}
