/*
 * Example host: does the host application's part and no more. It loads the plug-in for one account,
 * shows its window, and passes start, stop and reset-count requests on to it.
 */
using System;
using System.Windows.Forms;
using Obsalin;
using Obsalin.Shared;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var account = new Account { Code = "indonetwork", Id = args.Length > 0 ? args[0] : "example" };
        var plugin = new AppPlugin(account, null);
        var window = plugin.PluginForm();
        var menu = new MenuStrip();
        menu.Items.Add("Start", null, (s, e) => plugin.Start());
        menu.Items.Add("Stop", null, (s, e) => plugin.Stop());
        menu.Items.Add("Reset count", null, (s, e) => plugin.ResetCount());
        window.Controls.Add(menu);
        window.MainMenuStrip = menu;
        window.Text = plugin.Name();
        window.FormClosing += (s, e) => plugin.Stop();
        Application.Run(window);
    }
}
