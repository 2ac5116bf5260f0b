/*
 * Wraps one account as an IPlugin2, building its working form and a template form around it, then
 * forwards start, stop and count resets to the working form.
 */
using Microsoft.CSharp.RuntimeBinder;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Obsalin
{
    public class AppPlugin : IPlugin2
    {
        public readonly Account Account;
        public readonly FrmAutotraderCoUk FrmPlugin;
        public readonly FrmTemplate FrmTemplate;

        public AppPlugin(Account account, dynamic frmMenu)
        {
            Account = account;

            FrmPlugin = new FrmAutotraderCoUk(account, frmMenu);
            // The template takes the working form, so that form must be built first.
            FrmTemplate = new FrmTemplate(account, frmMenu, FrmPlugin);
        }

        public string Name()
        {
            return Account.Code + Module1.SERT("⋛", 391127794) + Account.Id;
        }

        public FrmTemplate PluginForm()
        {
            return FrmTemplate;
        }

        public void Stop()
        {
            FrmPlugin.Close();
        }

        public void ResetCount()
        {
            FrmPlugin.ResetCount();
        }

        /// <summary>
        /// Nothing is awaited, so Start runs synchronously and returns a completed task.
        /// </summary>
        public async Task Start()
        {
            FrmPlugin.Start();
        }
    }
}
