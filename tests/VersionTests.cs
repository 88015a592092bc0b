using System;
using System.Net;
using System.Text;
using System.Threading;
using Xunit;

// The version check against a version server on loopback (the VersionUrl setting).
public unsafe class VersionTests
{
    // Serves text once at the VersionUrl setting; null serves nothing. Returns whether the panel shows.
    static bool PanelShowsFor(string text)
    {
        Support support = new Support();
        HttpListener server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:50581/");
        if (text != null)
        {
            server.Start();
        }
        ManualResetEvent served = new ManualResetEvent(text == null);
        if (text != null)
        {
            server.BeginGetContext(result =>
            {
                HttpListenerContext context = server.EndGetContext(result);
                byte[] body = Encoding.ASCII.GetBytes(text);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
                served.Set();
            }, null);
        }
        Module1.CheckVersionStart(Module1.CheckVersionCtor((CheckVersion*)Module1.@new(8U), Module1.GetDelegate(support.wrapper)));
        Assert.True(served.WaitOne(5000));
        bool shows = Support.WaitUntil(() => support.panel.Visible, 1500);
        server.Close();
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
