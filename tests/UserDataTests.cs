/*
 * Checks how UserData keeps settings in app_data.ini from one instance to the next, and how the
 * PairMap ordered map behaves. Each UserData test writes or deletes the shared file first, so a
 * new UserData reads only what that test wrote or flushed.
 */
using System;
using System.IO;
using System.Windows.Forms;
using cliext;
using cliext.impl;
using Microsoft.VisualC.StlClr;
using Xunit;

public class UserDataTests
{
    static readonly string File_ = Application.UserAppDataPath + "/app_data.ini";

    [Fact]
    public void SettingsWrittenByOneRunAreReadByTheNext()
    {
        // With no file, a new UserData reports off and panel hidden, and flushing those defaults
        // keeps them for the next instance.
        File.Delete(File_);
        UserData fresh = new UserData();
        Assert.True(fresh.isOff());
        Assert.True(fresh.isPanelHidden());
        fresh.flush();
        Assert.True(new UserData().isOff());
        Assert.True(new UserData().isPanelHidden());

        UserData first = new UserData();
        first.saveIP("192.168.0.7");
        first.hidePanel();
        first.turnOff();
        first.flush();

        UserData second = new UserData();
        Assert.Equal("192.168.0.7", second.getIP());
        Assert.True(second.isPanelHidden());
        Assert.True(second.isOff());
        second.showPanel();
        second.turnOn();
        second.flush();

        UserData third = new UserData();
        Assert.False(third.isPanelHidden());
        Assert.False(third.isOff());
        // An empty value stands for on and for a shown panel, and the keys come out in
        // alphabetical order: button, ip, panel.
        Assert.Equal(new[] { "button:", "ip:192.168.0.7", "panel:" }, File.ReadAllLines(File_));
    }

    [Fact]
    public void ReadKeysSkipsMalformedLinesAndTakesTheLastOfAKey()
    {
        // The line with no colon and the one with two colons are skipped, so panel keeps the empty
        // value from "panel:" and ip takes the later 10.0.0.2.
        File.WriteAllLines(File_, new[] { "ip:10.0.0.1", "no colon", "panel:", "panel:a:b", "ip:10.0.0.2", "quality:low" });
        UserData data = new UserData();
        Assert.Equal("10.0.0.2", data.getIP());
        Assert.False(data.isPanelHidden());
        Assert.Equal(0, data.getEncodingQualityIndex());

        // Only the exact value low gives index 0; a different case, a trailing space or an empty
        // value each give 1.
        foreach (string quality in new[] { "Low", "low ", "" })
        {
            File.WriteAllLines(File_, new[] { "quality:" + quality });
            Assert.Equal(1, new UserData().getEncodingQualityIndex());
        }
    }

    [Fact]
    public void PairMapKeepsKeysInOrderAndIteratorsToOneMap()
    {
        PairMap map = new PairMap();
        map["b"] = "2";
        map["a"] = "1";
        map["c"] = "3";
        map["b"] = "4";
        // Reading a missing key returns null and also adds d with a null value, which is why d
        // shows up in the walk below and the copy's size is 4.
        Assert.Null(map["d"]);
        GenericPair<NodeIterator, bool> inserted = null;
        map.insert(ref inserted, new StringPair("a", "5"));
        // Inserting a key that is already there leaves its value alone and returns false with an
        // iterator to the existing entry.
        Assert.False(inserted.second);
        Assert.Equal("1", inserted.first.get_cref().second);

        string keys = "";
        NodeIterator end = new NodeIterator(map._Myhead);
        for (NodeIterator node = new NodeIterator(map._Myhead.next_node()); node.op_Inequality(ref end); node.next())
            keys += node.get_cref().first + node.get_cref().second;
        Assert.Equal("a1b4c3d", keys);

        PairMap copy = new PairMap(map);
        NodeIterator other = new NodeIterator(copy._Myhead);
        // Iterators from two different maps cannot be compared, and disposing map invalidates its
        // iterators while the copy keeps its own entries.
        Assert.Throws<ArgumentException>(() => end.equal_to(ref other));
        map.Dispose();
        Assert.False(inserted.first.valid());
        Assert.Equal("a1", copy._Myhead.next_node()._Value.first + copy._Myhead.next_node()._Value.second);
        Assert.Equal(4, copy._Mysize);
    }
}
