/*
 * Adapts one account's marketplace form to the host's plugin contract. The host's start, stop and
 * reset calls all go to the working form.
 */
using System.Threading.Tasks;
using Microsoft.CSharp.RuntimeBinder;

namespace Obsalin
{
    public class AppPlugin : IPlugin2
    {
        public readonly Account Account;
        public readonly FrmTemplate FrmTemplate;
        public readonly FrmIndonetworkCoId FrmPlugin;

        public AppPlugin(Account account, dynamic frmMenu)
        {
            this.Account = account;
            this.FrmPlugin = new FrmIndonetworkCoId(account, frmMenu);
            // The template window takes the already-built working form, so it must be created
            // second.
            this.FrmTemplate = new FrmTemplate(account, frmMenu, FrmPlugin);
        }

        public string Name()
        {
            // The separator between code and id is produced at run time through Module1.Xor.
            return this.Account.Code + Module1.Xor("攎", 540239139) + this.Account.Id;
        }

        public FrmTemplate PluginForm()
        {
            return this.FrmTemplate;
        }

        public void Stop()
        {
            // Stopping closes the working form, not the template window.
            this.FrmPlugin.Close();
        }

        public void ResetCount()
        {
            this.FrmPlugin.ResetCount();
        }

        /// <summary>
        /// Nothing is awaited, so the task completes as soon as the form's Start returns.
        /// </summary>
        public async Task Start()
        {
            FrmPlugin.Start();
        }
    }
}
