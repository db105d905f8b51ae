// Stand-in for the host program: only the types and members the plug-in uses. FrmMain is the start:
// it loads Obsalin.dll beside it and shows the plug-in's template window, name and buttons.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Obsalin
{
    public interface IPlugin2
    {
        string Name();
        Task Start();
        void Stop();
        void ResetCount();
    }

    public class Account
    {
        public string Code { get; set; }
        public string Id { get; set; }
    }

    public class FrmMain : Form
    {
        public class TerminalCommand { }
        public class WorkState { }
        public class LoginState { }
        public class JSInfo { }

        [STAThread]
        static void Main()
        {
            var frm = new FrmMain { Width = 900, Height = 600 };
            var type = Assembly.LoadFrom(AppDomain.CurrentDomain.BaseDirectory + "Obsalin.dll").GetType("Obsalin.AppPlugin");
            var plugin = (IPlugin2)Activator.CreateInstance(type, new Account { Code = "ACC", Id = "1" }, frm);
            Form view = ((dynamic)plugin).PluginForm();
            (view.TopLevel, view.FormBorderStyle, view.Dock) = (false, FormBorderStyle.None, DockStyle.Fill);
            frm.Controls.Add(view);
            view.Show();
            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            frm.Text = plugin.Name();
            void Add(string text, Action click)
            {
                var button = new Button { Text = text };
                button.Click += (s, e) => click();
                bar.Controls.Add(button);
            }
            Add("Start", () => plugin.Start());
            Add("Stop", plugin.Stop);
            Add("Reset count", plugin.ResetCount);
            frm.Controls.Add(bar);
            Application.Run(frm);
        }
    }

    public static class App
    {
        public static List<Form> TranslateForms = new List<Form>();

        public static void Debug(string message, string detail) => Console.Error.WriteLine(message + detail);
    }

    public class CT
    {
        public static CT Current = new CT();
        public string Options = "Options", Filters = "Filters", Login = "Login", Username = "Username", Password = "Password",
            IsSaveOnlyHasPhone = "Only leads with a phone", Interval = "Interval", GetList = "Get list", GetDetail = "Get detail", NextPage = "Next page",
            Seconds = "seconds", FilterBlockedUrls = "Blocked URLs", ResetDefault = "Reset default", PhoneInitial = "Phone initial";
    }

    public static class StringHelper
    {
        // The host's key pair for this run; the plug-in passes "" to use it.
        static readonly RSACryptoServiceProvider Rsa = new RSACryptoServiceProvider();

        public static string GetBetween(string text, string start, string end)
        {
            int a = text.IndexOf(start) + start.Length, b = text.IndexOf(end, Math.Max(a, 0));
            return a < start.Length || b < 0 ? "" : text.Substring(a, b - a);
        }

        public static string Right(this string s, int n) => s.Substring(Math.Max(0, s.Length - n));
        public static string Left(this string s, int n) => s.Substring(0, Math.Min(n, s.Length));
        public static string EncryptRSA(this string s, string key) => Convert.ToBase64String(Rsa.Encrypt(Encoding.UTF8.GetBytes(s), false));
        public static string DecryptRSA(this string s, string key) => Encoding.UTF8.GetString(Rsa.Decrypt(Convert.FromBase64String(s), false));
    }
}
