/*
 * Keeps a few per-user settings as string pairs in an ordered map. The map is loaded from a
 * colon-separated text file when the object is built and is written back only when flush is
 * called. Each accessor rebuilds its key from a Module1 constant on every call; the two flags
 * count as set whenever the stored value is not "".
 */
using System.Runtime.InteropServices;
using System.IO;
using System;
using System.Windows.Forms;
using Microsoft.VisualC.StlClr;
using cliext;

partial class UserData : IDisposable
{

	private readonly cliext.impl.PairMap _dataMap;

	public UserData() {
		_dataMap = new cliext.impl.PairMap();
		if (File.Exists(getFilePath()))
			readKeys();
	}

	public void flush()
	{
		writeKeys();
	}

	public unsafe void saveIP(string ip) {
		string key = new string(Module1.GLOBAL_IP_KEY);
		_dataMap[key] = ip;
	}

	public unsafe string getIP () {
		string key = new string(Module1.GLOBAL_IP_KEY);
		// The map's indexer inserts a null entry for a key it has not seen, so before saveIP or a
		// loaded line this returns null.
		return _dataMap[key];
	}

	public unsafe void hidePanel() {
		string key = new string(Module1.PANEL_STATE_KEY);
		_dataMap[key] = "yes";
	}

	public unsafe void showPanel() {
		string key = new string(Module1.PANEL_STATE_KEY);
		_dataMap[key] = "";
	}

	public unsafe bool isPanelHidden() {
		string key = new string(Module1.PANEL_STATE_KEY);
		return (String.Compare(_dataMap[key], "") != 0);
	}


	public unsafe void turnOff() {
		string key = new string(Module1.BTN_STATE_KEY);
		_dataMap[key] = "off";
	}

	public unsafe void turnOn() {
		string key = new string(Module1.BTN_STATE_KEY);
		_dataMap[key] = "";
	}

	public unsafe bool isOff() {
		string key = new string(Module1.BTN_STATE_KEY);
		return (String.Compare(_dataMap[key], "") != 0);
	}

	public unsafe int getEncodingQualityIndex () {
		int index = 1;
		string key = new string(Module1.QUALITY_KEY);
		string val = _dataMap[key];
		// Only the exact value "low" gives index 0; any other text or an unset (null) value leaves
		// the default 1.
		if (String.Compare(val, "low") == 0)
			index = 0;

		return index;
	}
	private string getFilePath()
	{
	  return Application.UserAppDataPath + "\\app_data.ini";
	}

	private void readKeys () {
		StreamReader sr = File.OpenText(getFilePath());
		string line = sr.ReadLine();

		while (line != null) {
			string[] keyval = line.Split(':');

			// A line with no colon, or with more than one such as a value holding "::", splits
			// into another count and is skipped. A later line with the same key overwrites an
			// earlier one.
			if (keyval.Length == 2)
				_dataMap[keyval[0]] = keyval[1];
		   	
			line = sr.ReadLine();
		}

		sr.Close();
	}

	// Writes one key:value line a key that holds a value, in key order. A key only looked up holds
	// null and is left out, so that it reads back as unset rather than as "".
	private void writeKeys () {
		// File.CreateText truncates any existing file, so afterwards it holds exactly the map's
		// current non-null entries.
		StreamWriter sw = File.CreateText(getFilePath());
		NodeIterator end = new NodeIterator(_dataMap._Myhead);
		for (NodeIterator node = new NodeIterator(_dataMap._Myhead.next_node()); node.op_Inequality(ref end); node.next())
			if (node.get_cref().second != null)
				sw.WriteLine(node.get_cref().first + ":" + node.get_cref().second);
		sw.Close();
	}

	 public void reserved () {
		
	 }


    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
	{
            try
            {
            }
            finally
            {
                _dataMap.Dispose();
            }
	}
    }

    public void Dispose()
    {
            Dispose(true);
	    GC.SuppressFinalize(this);
    }
}
