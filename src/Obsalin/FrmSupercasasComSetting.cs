using Newtonsoft.Json;
using Obsalin.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using Mapster;
using Sunny.UI;
using static Obsalin.FrmMain;
using static Obsalin.FrmMain.TerminalCommand;
using static Obsalin.FrmMain.WorkState;
using static Obsalin.FrmMain.LoginState;
using static Obsalin.FrmMain.JSInfo;

namespace Obsalin
{
    public partial class FrmSupercasasComSetting : UIEditForm
    {
        private AppSession Session;
        bool SdhInit;
        private System.ComponentModel.IContainer components = null;
        private UITabControl Tab1;
        private System.Windows.Forms.TabPage TabOptions;
        private System.Windows.Forms.TabPage TabFilters;
        private UITextBox FilterUrls;
        private UILabel LblFilterUrls;
        private UILabel LblSecond1;
        private UITextBox IntervalListMin;
        private UILabel LblIntervalList;
        private UILabel uiLabel11;
        private UITextBox IntervalListMax;
        private UILabel uiLabel7;
        private UITextBox IntervalNextPageMax;
        private UILabel LblSecond2;
        private UITextBox IntervalNextPageMin;
        private UILabel LblIntervalNextPage;
        private UILabel uiLabel1;
        private UITextBox IntervalDetailMax;
        private UILabel LblSecond3;
        private UITextBox IntervalDetailMin;
        private UILabel LblIntervalDetail;
        private UISymbolButton BtnReset;
        private UITextBox Password;
        private UILabel LblPassword;
        private UITextBox Username;
        private UILabel LblUsername;
        private UILabel LblLogin;
        private UILabel LblInterval;
        private UILabel LblOptions;
        private UICheckBox IsSaveOnlyHasPhone;
        private UILabel FilterPhoneInitialInfo;
        private UITextBox FilterPhoneInitial;
        private UILabel LblPhoneFormat;
        private UILabel LblFilterPhoneInitial;
        private UIComboBox PhoneFormat;
#pragma warning disable IDE1006 // 命名样式
        public FrmSupercasasComSetting(AppSession session)
        {
            SdhInit = false;
            InitializeComponent();
            Session = session;
            TabOptions.BackColor = this.BackColor;
            TabFilters.BackColor = this.BackColor;
            App.TranslateForms.Add(this);
            TranslateForm();
        }


        private void PhoneFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            Session.Cfg.PhoneFormat = PhoneFormat.Text;
            if (SdhInit) this.SetFilterPhoneInitial();
        }
        
        
        private void FrmSupercasasComSetting_Load(object sender, EventArgs e)
        {

            SetCfg(Session.Cfg);
            SdhInit = true;
            SetFilterPhoneInitial();
        }

        private void BtnReset_Click(object sender, EventArgs e)
        {
            var set = new AppSettings();
            SetCfg(set);
        }

        private void IsSaveOnlyHasPhone_CheckedChanged(object sender, EventArgs e)
        {
            Session.Cfg.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            int i = 0;
            try
            {
            Session.Cfg.PhoneFormat = PhoneFormat.Text;
            Session.Cfg.FilterPhoneInitial = FilterPhoneInitial.Text;
            i = 2;
            if (IntervalListMin.Text == "0") IntervalListMin.Text = "20";
            if (IntervalListMax.Text == "0") IntervalListMax.Text = "30";
            if (IntervalNextPageMin.Text == "0") IntervalNextPageMin.Text = "1";
            if (IntervalNextPageMax.Text == "0") IntervalNextPageMax.Text = "3";
            if (IntervalDetailMin.Text == "0") IntervalDetailMin.Text = "3";
            if (IntervalDetailMax.Text == "0") IntervalDetailMax.Text = "5";
            if (FilterUrls.Text.Right(1) == "\r") FilterUrls.Text = FilterUrls.Text.Left(FilterUrls.Text.Length - 1);
                i = 3;
            Session.Cfg.Username = Username.Text;
            Session.Cfg.Password = Password.Text.EncryptRSA("");
            Session.Cfg.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
            Session.Cfg.IntervalListMin = Convert.ToInt32(IntervalListMin.Text);
            Session.Cfg.IntervalListMax = Convert.ToInt32(IntervalListMax.Text);
            Session.Cfg.IntervalNextPageMin = Convert.ToInt32(IntervalNextPageMin.Text);
            Session.Cfg.IntervalNextPageMax= Convert.ToInt32(IntervalNextPageMax.Text);
            Session.Cfg.IntervalDetailMin = Convert.ToInt32(IntervalDetailMin.Text);
            Session.Cfg.IntervalDetailMax = Convert.ToInt32(IntervalDetailMax.Text);
            Session.Cfg.FilterUrls = this.FilterUrls.Text;

            Session.LastUpdate = DateTime.UtcNow;
            }
            catch (Exception ex)
            {
                App.Debug($"2020020221080 {i} {ex.Message}", "");
            }

           
        }
        
        public void SetCfg(AppSettings cfg)
        {
            Username.Text = cfg.Username;
            Password.Text = "";
            FilterPhoneInitial.Text = cfg.FilterPhoneInitial;
            PhoneFormat.SelectedIndex = PhoneFormat.FindStringExact(cfg.PhoneFormat);
            if (string.IsNullOrEmpty(cfg.Password) == false) Password.Text = cfg.Password.DecryptRSA("");
            IsSaveOnlyHasPhone.Checked = cfg.IsSaveOnlyHasPhone;
            IntervalListMin.Text = $"{cfg.IntervalListMin}";
            IntervalListMax.Text = $"{cfg.IntervalListMax}";
            IntervalNextPageMin.Text = $"{cfg.IntervalNextPageMin}";
            IntervalNextPageMax.Text = $"{cfg.IntervalNextPageMax}";
            IntervalDetailMin.Text = $"{cfg.IntervalDetailMin}";
            IntervalDetailMax.Text = $"{cfg.IntervalDetailMax}";
            FilterUrls.Text = cfg.FilterUrls;
        }
        public void TranslateForm()
        {
            var ct = CT.Current;
            this.Text = ct.Options;
            TabOptions.Text = ct.Options;
            TabFilters.Text = ct.Filters;
            LblLogin.Text = ct.Login;
            LblUsername.Text = ct.Username;
            LblPassword.Text = ct.Password;
            LblOptions.Text = ct.Options;
            IsSaveOnlyHasPhone.Text = ct.IsSaveOnlyHasPhone;

            LblInterval.Text = ct.Interval;
            LblIntervalList.Text = ct.GetList;
            LblIntervalNextPage.Text = ct.NextPage;
            LblIntervalDetail.Text = ct.GetDetail;

            LblSecond1.Text = ct.Seconds;
            LblSecond2.Text = ct.Seconds;
            LblSecond3.Text = ct.Seconds;
            LblFilterUrls.Text = ct.FilterBlockedUrls;

            BtnReset.Text = ct.ResetDefault;
        }

        private void FilterPhoneInitial_TextChanged(object sender, EventArgs e)
        {
            if (SdhInit) this.SetFilterPhoneInitial();
        }

        public void SetFilterPhoneInitial()
        {
            string sNew = "";
            try
            {
            FilterPhoneInitial.Text = FilterPhoneInitial.Text.Replace("\"", "");
            Session.Cfg.FilterPhoneInitial = FilterPhoneInitial.Text;
            if (string.IsNullOrEmpty(PhoneFormat.Text) == false && !string.IsNullOrEmpty(FilterPhoneInitial.Text))
            {
                string xNum = StringHelper.GetBetween(PhoneFormat.Text, "(", ")");
                if (!string.IsNullOrEmpty(FilterPhoneInitial.Text))
                {
                    var vals = FilterPhoneInitial.Text.Split(new[] { ",", ";" }, StringSplitOptions.None);
                        var newlist = new List<string>();
                        foreach (var item in vals) // Loop through List with foreach
                        {
                            newlist.Add(xNum + item + "\"");
                        }
                        sNew = String.Join(", ", newlist);
                    }
                }
            }
            catch (Exception ex)
            {
                App.Debug("2020020521080 " + ex.Message, "");
            }
            FilterPhoneInitialInfo.Text = sNew + " -> " + CT.Current.PhoneInitial;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) if (components != null) components.Dispose();
            base.Dispose(disposing);
        }
    }
}
