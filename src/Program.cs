using System;
using System.Windows.Forms;

static class Program
{
    [STAThread]
    static void Main()
    {
        Application.EnableVisualStyles();
        Application.Run(new MainForm());
        // Ends the capture and encoder threads with the window, as the C runtime's exit after main does.
        Environment.Exit(0);
    }
}
