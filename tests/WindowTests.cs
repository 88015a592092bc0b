/*
 * Drives the main window end to end, then runs the start script with a stub dotnet. The first test
 * seeds app_data.ini and a version server that answers 1.0.0, checks that the window shows the
 * saved state, and starts the service with the button. It then checks that closing the window
 * frees the control port and saves what is on screen.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Xunit;

public class WindowTests
{
    [Fact]
    public void TheWindowShowsTheSavedStateAndItsButtonStartsAndStopsTheService()
    {
        string file = Application.UserAppDataPath + "/app_data.ini";
        File.WriteAllLines(file, new[] { "button:off", "ip:192.168.1.20", "panel:yes" });
        Support.WriteTone();
        ManualResetEvent served = new ManualResetEvent(false);
        HttpListener server = Support.ServeVersion("1.0.0", served);
        MainForm window = new MainForm();
        window.Show();
        Assert.True(Support.WaitUntil(() => served.WaitOne(0), 5000));
        // button:off and panel:yes from the file show up as a Start button and a hidden settings
        // panel.
        Assert.Equal("192.168.1.20", window.textBoxIP.Text);
        Assert.False(window.settingsPanel.Visible);
        Assert.Equal("Start", window.buttonStartStop.Text);
        Assert.Equal(0, window.gridView.Items.Count);
        Assert.True(window.labelNoDevice.Visible);
        Assert.True(window.pictureBoxNotStreaming.Visible);
        Assert.False(window.pictureBoxStreaming.Visible);
        Assert.False(window.downloadPanel.Visible);

        window.buttonStartStop.PerformClick();
        // PortInUse binds without address reuse, so it reports true while the started service
        // holds the control port.
        Assert.True(Support.PortInUse(Support.ControlPort));
        Assert.Equal("Stop", window.buttonStartStop.Text);
        window.buttonSettings.PerformClick();
        Assert.True(window.settingsPanel.Visible);
        window.textBoxIP.Text = "10.1.1.1";
        window.Close();
        Assert.False(Support.PortInUse(Support.ControlPort));
        // Closing saves the running service as an empty button value, the edited address, and the
        // shown settings panel as an empty panel value.
        Assert.Equal(new[] { "button:", "ip:10.1.1.1", "panel:" }, File.ReadAllLines(file));
        server.Close();
    }

    [Fact]
    public void TheStartBuildsTheProgramWhenThereIsNoneYet()
    {
        string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        foreach (string folder in new[] { "scripts", "src", "stubs", "bin" })
        {
            Directory.CreateDirectory(Path.Combine(root, folder));
        }
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../scripts/start.sh"), Path.Combine(root, "scripts/start.sh"));
        // A dotnet that notes its call and fails, so that the start ends there.
        File.WriteAllText(Path.Combine(root, "bin/dotnet"), "#!/bin/sh\ntouch \"$0.called\"\nexit 1\n");
        // chmod is needed because WriteAllText does not give the stub execute permission, and
        // putting bin first on PATH makes the script run the stub instead of any other dotnet.
        ProcessStartInfo start = new ProcessStartInfo("bash", "-c 'chmod +x bin/dotnet && PATH=\"$PWD/bin:$PATH\" bash scripts/start.sh'") { UseShellExecute = false, WorkingDirectory = root };
        Process.Start(start).WaitForExit();
        // The marker file exists only if start.sh called dotnet in a tree that has no built
        // program.
        Assert.True(File.Exists(Path.Combine(root, "bin/dotnet.called")));
        Directory.Delete(root, true);
    }
}
