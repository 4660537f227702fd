/*
 * Tests the settings and language readers in funkce. Each test gets a fresh temporary current
 * directory, so relative files like settings.ini resolve there. Parallel runs are off because the
 * current directory is shared by the whole process. Conversion failures are caught through Box.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using PingShutdown;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FunkceTests
{
    /// <summary>
    /// Tests append the section, a dot and the key to this text. The section part is empty when no
    /// section was passed.
    /// </summary>
    const string Chyba = "An error occurred during conversion. Variable: ";

    public FunkceTests()
    {
        // xunit builds a new instance per test, so no files carry over between tests.
        Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
    }

    // Runs the call and closes the message box it shows; gives the box's text, or null when none was shown.
    static string Box(Action call)
    {
        string text = null;
        // This is a Windows Forms timer, so Tick runs from the message loop that the modal box
        // pumps while call blocks.
        var timer = new Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms)
            {
                // Only the first open form is read, through its private msgbox_text field.
                text = (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                f.Close();
                return;
            }
        };
        timer.Start();
        call();
        // If no box appears, nothing pumps messages, Tick never runs and text stays null.
        timer.Dispose();
        return text;
    }

    [Fact]
    public void Jazyk_ReadsTextOrGivesKey()
    {
        Directory.CreateDirectory("lang");
        File.WriteAllText("lang/cs.ini", "[main]\nstart=Spustit\n");
        var jazyk = new funkce.IniLanguage();
        Assert.Equal("Spustit", jazyk.Jazyk("cs", "main", "start"));
        // A missing key, section or language file all give back the key itself.
        Assert.Equal("stop", jazyk.Jazyk("cs", "main", "stop"));
        Assert.Equal("start", jazyk.Jazyk("cs", "other", "start"));
        Assert.Equal("start", jazyk.Jazyk("en", "main", "start"));
    }

    [Fact]
    public void Read_FromDefaultOrGivenSection()
    {
        File.WriteAllText("settings.ini", "[settings]\nname=abc\nflag=True\nnum=12\n[other]\nnum=-5\n");
        var ini = new funkce.IniSettings();
        Assert.Equal("abc", ini.ReadString("name"));
        Assert.True(ini.ReadBool("flag"));
        Assert.Equal(12, ini.ReadInteger("num"));
        Assert.Equal(-5, ini.ReadInteger("num", "other"));
    }

    [Fact]
    public void Read_ValueThatWontConvert_ShowsMessage()
    {
        File.WriteAllText("settings.ini", "[settings]\nname=abc\n[other]\nname=1.5\n");
        var ini = new funkce.IniSettings();
        bool flag = true;
        int num = 1;
        // The value comes from [settings], yet the message names an empty section.
        Assert.Equal(Chyba + ".name", Box(() => flag = ini.ReadBool("name")));
        Assert.Equal(Chyba + "other.name", Box(() => num = ini.ReadInteger("name", "other")));
        // Once the box is closed, a failed read gives false or 0.
        Assert.False(flag);
        Assert.Equal(0, num);
    }

    [Fact]
    public void Write_CreatesAndReplaces()
    {
        var ini = new funkce.IniSettings("sub.ini");
        ini.WriteString("name", "abc");
        ini.WriteBool("flag", true, "other");
        ini.WriteInteger("interval", 40000);
        // Writing an existing key replaces its value.
        ini.WriteString("name", "xyz");
        Assert.Equal("xyz", ini.ReadString("name"));
        Assert.True(ini.ReadBool("flag", "other"));
        int num = 0;
        Assert.Null(Box(() => num = ini.ReadInteger("interval")));
        Assert.Equal(40000, num);
    }

    [Fact]
    public void Delete_KeyOrSection()
    {
        File.WriteAllText("settings.ini", "[settings]\na=1\nb=2\n[other]\nc=3\n[last]\nd=4\n");
        var ini = new funkce.IniSettings();
        ini.DeleteKey("a");
        ini.DeleteSection("other");
        // Missing keys read as an empty string, and [last] survives the deleted middle section.
        Assert.Equal("", ini.ReadString("a"));
        Assert.Equal("2", ini.ReadString("b"));
        Assert.Equal("", ini.ReadString("c", "other"));
        Assert.Equal("4", ini.ReadString("d", "last"));
    }

    [Fact]
    public void KeyExists_OnlyForValue()
    {
        File.WriteAllText("settings.ini", "[settings]\na=1\nb=\n");
        var ini = new funkce.IniSettings();
        Assert.True(ini.KeyExists("a"));
        // A key with an empty value counts as absent.
        Assert.False(ini.KeyExists("b"));
        Assert.False(ini.KeyExists("c"));
    }
}
