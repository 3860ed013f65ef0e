/*
 * Exercises the plug-in end to end through its WinForms host. A fixture serves the site folder
 * over local HTTP, and each test loads the plug-in for an account, drives its form and pumps the
 * message loop until the session reaches the awaited state. Sessions are saved to a per-account
 * JSON file in the base directory, which Load deletes unless told to keep it, so tests that share
 * an account id would share state. xUnit creates the fixture once for the class and disposes it,
 * stopping the server, after the class's tests finish.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Obsalin;
using Obsalin.Shared;
using Xunit;

/// <summary>Serves the site stand-in's files on the address the tests' setting names.</summary>
public sealed class SiteStandIn : IDisposable
{
    private readonly Process server;

    public SiteStandIn()
    {
        // The port comes from the site URL setting, so the server listens where the plug-in will
        // send its requests; a URL with no explicit port gives the scheme's default, 80 for http.
        var port = new Uri(ConfigurationManager.AppSettings["IndonetworkSiteUrl"]).Port;
        server = Process.Start(new ProcessStartInfo("python3", "-m http.server " + port + " --bind 127.0.0.1 --directory site")
        {
            WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            UseShellExecute = false,
            RedirectStandardError = true,
        });
        // Polls with a TCP connect every 100 ms; after 100 retries, roughly ten seconds, the
        // exception filter lets the failure through, so a server that never starts fails the
        // fixture instead of hanging.
        for (var tries = 0; ; tries++)
        {
            try { new TcpClient("127.0.0.1", port).Close(); return; }
            catch (SocketException) when (tries < 100) { Thread.Sleep(100); }
        }
    }

    public void Dispose()
    {
        server.Kill();
    }
}

public class PluginTests : IClassFixture<SiteStandIn>
{
    public PluginTests()
    {
        // Installs a WinForms context on the test thread so that work posted back to it runs when
        // Application.DoEvents pumps messages, which Load and Pump rely on.
        SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
    }

    /// <summary>
    /// Deleting the file gives a fresh session, while passing fresh as false keeps the saved one,
    /// which is how the resume test reloads a stopped run. The form is shown and pumped once so the
    /// messages from showing it are handled before the test touches it.
    /// </summary>
    private static AppPlugin Load(string id, bool fresh = true)
    {
        var file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "indonetwork_" + id + ".json");
        if (fresh) File.Delete(file);
        var plugin = new AppPlugin(new Account { Code = "indonetwork", Id = id }, null);
        plugin.PluginForm().Show();
        Application.DoEvents();
        return plugin;
    }

    private static void Pump(Func<bool> done)
    {
        var watch = Stopwatch.StartNew();
        while (!done())
        {
            // Fails the test after 30 seconds rather than spinning forever; the 10 ms sleep keeps
            // the loop from hogging a core.
            Assert.True(watch.Elapsed.TotalSeconds < 30, "timed out");
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    private static T Field<T>(Control form, string name) where T : Control
    {
        // Searches child controls recursively; Single throws if the name matches no control or
        // several.
        return (T)form.Controls.Find(name, true).Single();
    }

    private static void AddTargets(AppSession session, params string[] ids)
    {
        // For example, id 1003 gives the detail path detail/1003.json.
        foreach (var id in ids) session.Targets.Add(new LeadTarget(id, id, "detail/" + id + ".json", "indonetwork", "test"));
    }

    [Fact]
    public void Host_loads_the_plugin_for_an_account()
    {
        var plugin = Load("host");
        Assert.StartsWith("indonetwork", plugin.Name());
        Assert.EndsWith("host", plugin.Name());
        Assert.Contains(plugin.FrmPlugin, plugin.PluginForm().Controls.Cast<Control>());
        plugin.PluginForm().Close();
    }

    [Fact]
    public void Run_turns_targets_into_leads_and_hands_them_to_the_host_list()
    {
        var plugin = Load("run");
        var session = plugin.FrmPlugin.Session;
        session.Cfg.IsSaveOnlyHasPhone = true;
        session.Cfg.IntervalDetailMin = session.Cfg.IntervalDetailMax = 0;
        AddTargets(session, "1001", "1002", "1003", "1004");
        // Seeding 1001 into the chosen list makes it an update while 1004 is new, which the insert
        // and update counts of one each confirm.
        App.Lists["Leads"] = new Dictionary<string, Lead> { ["1001"] = new Lead { ExtId = "1001", Name = "PT Sumber Makmur", Phone = "old" } };
        Field<ComboBox>(plugin.FrmPlugin, "SaveToList").Text = "Leads";

        plugin.Start();
        Assert.True(session.IsProcessing);
        Pump(() => !session.IsProcessing);

        // Only 1001 and 1004 reach the results; 1003 must also appear in the logs by its detail
        // path and stay not done.
        Assert.Equal(new[] { "1001", "1004" }, session.Results.Select(lead => lead.ExtId));
        var lead1001 = session.Results[0];
        Assert.Equal("+62 21 5550 1001", lead1001.Phone);
        Assert.Equal("Jl. Gatot Subroto 12, Kuningan, Jakarta, DKI Jakarta, 12950", lead1001.Address);
        Assert.Equal("http://127.0.0.1/img/1001.jpg", lead1001.Images);
        Assert.Contains(session.Logs, log => log.Message.Contains("detail/1003.json"));
        Assert.False(session.Targets.Single(target => target.ExtId == "1003").Done);
        Assert.Equal("", session.LastProcess);
        Assert.Equal(1, session.JmlInsert);
        Assert.Equal(1, session.JmlUpdate);
        // The host list entry is the very lead object held in the results, not a copy.
        Assert.Same(lead1001, App.Lists["Leads"]["1001"]);

        plugin.ResetCount();
        Assert.Equal(0, session.JmlInsert + session.JmlUpdate + session.JmlIgnored);
        plugin.PluginForm().Close();
    }

    [Fact]
    public void Stop_keeps_the_detail_stage_and_loading_again_resumes_it()
    {
        var plugin = Load("resume");
        var session = plugin.FrmPlugin.Session;
        // A one-second detail interval leaves time to stop after the first target finishes and
        // before the second starts.
        session.Cfg.IntervalDetailMin = session.Cfg.IntervalDetailMax = 1;
        AddTargets(session, "1001", "1004");
        plugin.Start();
        Pump(() => session.Targets[0].Done);
        plugin.Stop();
        Assert.False(session.IsProcessing);
        // Waiting past the interval and pumping shows that stopping kept the second target from
        // running.
        Thread.Sleep(1500);
        Application.DoEvents();
        Assert.False(session.Targets[1].Done);

        // Loading the same account without deleting its file restores the saved session, which
        // starts processing again by itself.
        var again = Load("resume", false).FrmPlugin.Session;
        Assert.True(again.IsProcessing);
        Pump(() => !again.IsProcessing);
        Assert.True(again.Targets.All(target => target.Done));
        Assert.Equal(new[] { "1001", "1004" }, again.Results.Select(lead => lead.ExtId));
        Assert.Equal("", again.LastProcess);
    }

    [Fact]
    public void Options_dialog_stores_its_fields_in_the_session()
    {
        var plugin = Load("options");
        var session = plugin.FrmPlugin.Session;
        var options = Field<Button>(plugin.FrmPlugin, "BtnOtherOptions");
        // PerformClick opens the settings dialog modally and blocks, so a timer ticking inside the
        // modal loop finds the visible dialog, runs the action, and cancels the dialog if the
        // action did not close it.
        void WithDialog(Action<Form> act)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<FrmIndonetworkCoIdSetting>().FirstOrDefault(form => form.Visible);
                if (dialog == null) return;
                timer.Stop();
                act(dialog);
                if (dialog.DialogResult == DialogResult.None) dialog.DialogResult = DialogResult.Cancel;
            };
            timer.Start();
            options.PerformClick();
        }

        WithDialog(dialog =>
        {
            Field<TextBox>(dialog, "Username").Text = "budi";
            Field<TextBox>(dialog, "Password").Text = "rahasia";
            Field<TextBox>(dialog, "IntervalDetailMin").Text = "2";
            Field<CheckBox>(dialog, "IsSaveOnlyHasPhone").Checked = true;
            Field<Button>(dialog, "btnOK").PerformClick();
        });
        Assert.Equal("budi", session.Cfg.Username);
        // The stored password differs from the typed text, yet the next dialog shows it as typed.
        Assert.NotEqual("rahasia", session.Cfg.Password);
        Assert.Equal(2, session.Cfg.IntervalDetailMin);
        Assert.True(session.Cfg.IsSaveOnlyHasPhone);
        Assert.Equal(2, JsonConvert.DeserializeObject<AppSession>(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "indonetwork_options.json"))).Cfg.IntervalDetailMin);

        var debugs = App.DebugLines.Count;
        WithDialog(dialog =>
        {
            Assert.Equal("rahasia", Field<TextBox>(dialog, "Password").Text);
            Field<TextBox>(dialog, "IntervalListMin").Text = "abc";
            Field<Button>(dialog, "btnOK").PerformClick();
        });
        // Unparsable text falls back to 1 and logs a debug line other than the save notice.
        Assert.Equal(1, session.Cfg.IntervalListMin);
        Assert.Contains(App.DebugLines.Skip(debugs), line => !line.EndsWith("Session saved."));

        WithDialog(dialog =>
        {
            // Reset restores the dialog's defaults: an empty username, a detail interval of 1 and
            // the phone filter off.
            Field<Button>(dialog, "BtnReset").PerformClick();
            Assert.Equal("", Field<TextBox>(dialog, "Username").Text);
            Assert.Equal("1", Field<TextBox>(dialog, "IntervalDetailMin").Text);
            Assert.False(Field<CheckBox>(dialog, "IsSaveOnlyHasPhone").Checked);
        });
        plugin.PluginForm().Close();
    }
}
