// The window the host shows: the account, the run's results, counters and last step, kept current
// by a timer, and the button that opens the settings dialog.
using System;
using System.Linq;
using System.Windows.Forms;

namespace Obsalin
{
    public class FrmTemplate : Form
    {
        public readonly FrmSupercasasCom FrmPlugin;
        readonly DataGridView Grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
        readonly Label LblStatus = new Label { Dock = DockStyle.Top, Height = 40 };
        readonly Timer Timer = new Timer { Interval = 500 };
        DateTime ShownUpdate;

        public FrmTemplate(Account account, dynamic frmMenu, FrmSupercasasCom frmPlugin)
        {
            FrmPlugin = frmPlugin;
            Text = $"{account.Code} {account.Id}";
            var btnSettings = new Button { Text = CT.Current.Options, Dock = DockStyle.Top };
            // The dialog edits the same Session the run uses and is disposed once closed.
            btnSettings.Click += (s, e) => { using (var f = new FrmSupercasasComSetting(FrmPlugin.Session)) f.ShowDialog(this); };
            Controls.Add(Grid);
            Controls.Add(LblStatus);
            Controls.Add(btnSettings);
            Timer.Tick += (s, e) =>
            {
                var session = FrmPlugin.Session;
                // The timer ticks every 500 ms. The window is redrawn only when LastUpdate differs
                // from the value last shown, so writers must touch LastUpdate for changes to
                // appear.
                if (session.LastUpdate == ShownUpdate) return;
                ShownUpdate = session.LastUpdate;
                // ToList binds a copy, so leads added later show only at the next redraw.
                Grid.DataSource = session.Results.ToList();
                // Text is the window title, made of the account code and id.
                LblStatus.Text = $"{Text}: new {session.JmlInsert}, updated {session.JmlUpdate}, ignored {session.JmlIgnored}\r\n{session.LastProcess}";
            };
            Timer.Start();
        }
    }
}
