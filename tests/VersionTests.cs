using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The window's version check against a version server on loopback (the VersionUrl setting).
public class VersionTests
{
    // Serves text (null: no server) to a window's version check; whether its download panel shows.
    static bool PanelShowsFor(string text)
    {
        File.WriteAllLines(Application.UserAppDataPath + "/app_data.ini", new[] { "button:off" });
        ManualResetEvent served = new ManualResetEvent(text == null);
        HttpListener server = text == null ? null : Support.ServeVersion(text, served);
        MainForm window = new MainForm();
        window.Show();
        Assert.True(Support.WaitUntil(() => served.WaitOne(0), 5000));
        bool shows = Support.WaitUntil(() => window.downloadPanel.Visible, 1500);
        // Shown by the window's own thread, where its handle belongs.
        Assert.False(window.downloadPanel.InvokeRequired);
        window.Close();
        server?.Close();
        return shows;
    }

    [Fact]
    public void TheDownloadPanelShowsOnlyForANewerVersion()
    {
        Assert.True(PanelShowsFor("1.1.0\n"));
        Assert.False(PanelShowsFor("1.0.0"));
        Assert.False(PanelShowsFor("0.9.9"));
        Assert.False(PanelShowsFor(null));
    }
}
