/*
 * Builds a fixed-size window that starts and stops the streaming service and shows its devices,
 * and ties that window to the native service through Module1. The constructor lays out the
 * controls and loads the saved settings into UserData. It then hands the list, label, pictures and
 * download panel to Module1's static fields, and only after that builds the CPPWrapper and sets
 * its encoder quality. Starting waits for Load, when the handles exist. The start/stop and
 * settings buttons each flip a saved flag in UserData before acting, and closing stops the service
 * and flushes the settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The main window: the devices that receive the sound, the start/stop button and the settings.
/// </summary>
unsafe class MainForm : Form
{
    /// <summary>
    /// Persisted settings: the IP, the on/off state, panel visibility and the encoding quality
    /// index. They are read in the constructor and flushed on closing.
    /// </summary>
    readonly UserData _userData;
    /// <summary>
    /// Native service object from Module1's heap, built once in the constructor; every service call
    /// takes it.
    /// </summary>
    readonly CPPWrapper* _wrapper;

    internal readonly ListBox gridView = new ListBox();
    internal readonly Label labelNoDevice = new Label();
    internal readonly PictureBox pictureBoxStreaming = new PictureBox();
    internal readonly PictureBox pictureBoxNotStreaming = new PictureBox();
    internal readonly Panel downloadPanel = new Panel();
    internal readonly Button buttonStartStop = new Button();
    internal readonly Panel settingsPanel = new Panel();
    internal readonly TextBox textBoxIP = new TextBox();
    internal readonly Button buttonSettings = new Button();

    public MainForm()
    {
        Text = "Audio Streamer";
        ClientSize = new Size(360, 300);
        FormBorderStyle = FormBorderStyle.FixedSingle;

        // Blank placeholders for the streaming and idle pictures, told apart by colour.
        pictureBoxStreaming.SetBounds(10, 10, 64, 64);
        pictureBoxStreaming.BackColor = Color.LimeGreen;
        pictureBoxStreaming.Visible = false;
        pictureBoxNotStreaming.SetBounds(10, 10, 64, 64);
        pictureBoxNotStreaming.BackColor = Color.Gray;
        labelNoDevice.SetBounds(84, 34, 200, 20);
        labelNoDevice.Text = "No device connected";

        BindingSource bindingSource = new BindingSource();
        bindingSource.DataSource = new AddressDataSource();
        gridView.SetBounds(10, 84, 340, 100);
        gridView.DataSource = bindingSource;

        buttonStartStop.SetBounds(10, 194, 100, 28);
        buttonSettings.SetBounds(120, 194, 100, 28);
        buttonSettings.Text = "Settings";

        Label labelIP = new Label();
        labelIP.SetBounds(0, 6, 30, 20);
        labelIP.Text = "IP";
        textBoxIP.SetBounds(34, 3, 200, 20);
        settingsPanel.SetBounds(10, 230, 340, 28);
        settingsPanel.Controls.Add(labelIP);
        settingsPanel.Controls.Add(textBoxIP);

        Label labelDownload = new Label();
        labelDownload.SetBounds(0, 4, 340, 20);
        labelDownload.Text = "A new version is available";
        downloadPanel.SetBounds(10, 264, 340, 28);
        downloadPanel.Controls.Add(labelDownload);
        downloadPanel.Visible = false;

        Controls.AddRange(new Control[] { pictureBoxStreaming, pictureBoxNotStreaming, labelNoDevice, gridView, buttonStartStop, buttonSettings, settingsPanel, downloadPanel });

        _userData = new UserData();
        textBoxIP.Text = _userData.getIP();
        settingsPanel.Visible = !_userData.isPanelHidden();
        showServiceState();

        // Module1 gets these controls before CPPWrapperCtor runs, so they are in place by the time
        // the service object exists.
        Module1.downloadPanel = downloadPanel;
        Module1.gridView = gridView;
        Module1.labelNoDevice = labelNoDevice;
        Module1.pictureBoxStreaming = pictureBoxStreaming;
        Module1.pictureBoxNotStreaming = pictureBoxNotStreaming;
        // 28 bytes is the size of CPPWrapper.
        _wrapper = Module1.CPPWrapperCtor((CPPWrapper*)Module1.@new(28U));
        Module1.SetEncoderQuality(_wrapper, _userData.getEncodingQualityIndex());

        textBoxIP.TextChanged += (sender, e) => _userData.saveIP(textBoxIP.Text);
        buttonStartStop.Click += onStartStop;
        buttonSettings.Click += onSettings;
        Load += onLoad;
        FormClosing += onClosing;
    }

    void showServiceState()
    {
        buttonStartStop.Text = _userData.isOff() ? "Start" : "Stop";
    }

    // The controls have their handles here, so the service's threads can invoke on them.
    void onLoad(object sender, EventArgs e)
    {
        // The service resumes on launch when the saved state is on.
        if (!_userData.isOff())
        {
            Module1.StartService(_wrapper);
        }
        // The hidden download panel gets its handle here, so the version check can invoke on it.
        _ = downloadPanel.Handle;
        // CheckVersion (8 bytes) is given the wrapper's delegate, which holds the download panel's
        // GCHandle.
        Module1.CheckVersionStart(Module1.CheckVersionCtor((CheckVersion*)Module1.@new(8U), Module1.GetDelegate(_wrapper)));
    }

    void onStartStop(object sender, EventArgs e)
    {
        if (_userData.isOff())
        {
            // The saved flag flips first, so showServiceState below labels the button for the new
            // state.
            _userData.turnOn();
            Module1.StartService(_wrapper);
        }
        else
        {
            _userData.turnOff();
            Module1.StopService(_wrapper);
        }
        showServiceState();
    }

    void onSettings(object sender, EventArgs e)
    {
        if (settingsPanel.Visible)
        {
            _userData.hidePanel();
        }
        else
        {
            _userData.showPanel();
        }
        settingsPanel.Visible = !settingsPanel.Visible;
    }

    void onClosing(object sender, FormClosingEventArgs e)
    {
        // The service stops whatever the saved state, but turnOff is not called, so the next
        // launch resumes streaming if it was on.
        Module1.StopService(_wrapper);
        _userData.flush();
    }
}
