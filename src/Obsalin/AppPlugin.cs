/*
 * Wraps one account's site window and template window as a plug-in the host drives. The
 * constructor builds the site window first so it can be handed to the template window. Start, stop
 * and counter resets all go to the site window.
 */
using Obsalin;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Obsalin
{
    public class AppPlugin : IPlugin2
    {
        public readonly Account Account;

        public readonly FrmSupercasasCom FrmPlugin;

        public readonly FrmTemplate FrmTemplate;

        public AppPlugin(Account account, dynamic frmMenu)
        {
            Account = account;
            FrmPlugin = new FrmSupercasasCom(account, frmMenu);
            FrmTemplate = new FrmTemplate(account, frmMenu, FrmPlugin);
        }

        public string Name()
        {
            // The name joins the account code and id around a separator that Module1.SERT rebuilds
            // at run time.
            return Account.Code + global::Module1.SERT("뿂", 1842003951) + Account.Id;
        }

        public FrmTemplate PluginForm()
        {
            return FrmTemplate;
        }

        public async Task Start()
        {
            FrmPlugin.Start();
        }

        public void Stop()
        {
            // Stopping closes the site window rather than pausing it.
            FrmPlugin.Close();
        }

        public void ResetCount()
        {
            FrmPlugin.ResetCount();
        }
    }
}
