/*
 * Helpers that update Windows Forms controls from any thread. Each checks InvokeRequired and, when
 * called off the UI thread, calls itself again through Control.Invoke so that the control code
 * runs on the thread that owns the control.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

class Util
{
    public delegate void ShowDownloadPanelDelegate(Panel panel);
    public delegate void UpdateGridViewDelegate(ListBox gridView, List<String> currentAddresses, Label label, PictureBox pictureBoxStreaming, PictureBox pictureBoxNotStreaming);

    // ダウンロードパネル表示。メインGUIスレッド以外から実行された場合はinvokeする
    public static void showDownloadPanel(Panel panel)
    {
        // メインGUIスレッド以外
        if (panel.InvokeRequired)
        {
            // Invoke blocks until the UI thread has run this same method, where InvokeRequired is
            // false.
            panel.Invoke(new ShowDownloadPanelDelegate(showDownloadPanel), new Object[] { panel });
        }
        // メインGUIスレッド
        else
        {
            panel.Show();
        }
    }

    // グリッドビュー（IPアドレスリスト）を更新。メインGUIスレッド以外から実行された場合はinvokeする
    public static void updateGridView(ListBox gridView, List<String> currentAddresses, Label label, PictureBox pictureBoxStreaming, PictureBox pictureBoxNotStreaming)
    {
        // メインGUIスレッド以外
        if (gridView.InvokeRequired)
        {
            gridView.Invoke(new UpdateGridViewDelegate(updateGridView), new Object[] { gridView, currentAddresses, label, pictureBoxStreaming, pictureBoxNotStreaming });
        }
        // メインGUIスレッド
        else
        {
            // Assumes the list box is bound to a BindingSource, which is cleared and then given
            // the new list as its data source.
            BindingSource src = (BindingSource)gridView.DataSource;
            src.Clear();
            src.DataSource = currentAddresses;

            label.Hide();
            // アドレスリストが空でない
            if (currentAddresses.Count != 0)
            {
                // ２重表示防止のため最初にラベルを隠してから表示
                label.Hide();
                pictureBoxStreaming.Show();
                pictureBoxNotStreaming.Hide();
            }
            // アドレスリスト
            else
            {
                // An empty list switches to the not-streaming picture and shows the label.
                pictureBoxStreaming.Hide();
                pictureBoxNotStreaming.Show();
                label.Show();
            }
        }
    }
}
