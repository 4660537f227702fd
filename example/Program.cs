/*
 * Writes a string, a bool and an integer setting, prints them read back, deletes one and reports
 * whether it still exists, then prints one language text.
 */
using System;
using PingShutdown;

class Program
{
    static void Main()
    {
        var ini = new funkce.IniSettings();
        ini.WriteString("name", "test");
        ini.WriteBool("enabled", true);
        ini.WriteInteger("interval", 40000);
        Console.WriteLine(ini.ReadString("name") + " " + ini.ReadBool("enabled") + " " + ini.ReadInteger("interval"));
        ini.DeleteKey("name");
        Console.WriteLine("name exists: " + ini.KeyExists("name"));
        Console.WriteLine(new funkce.IniLanguage().Jazyk("en", "main", "saved"));
    }
}
