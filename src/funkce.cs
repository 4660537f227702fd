/*
 * Reads and writes Windows INI files through the kernel32 private-profile calls. IniLanguage looks
 * up translated text in a per-language file under lang/ and falls back to the key name.
 * IniSettings keeps one process-wide file path in a static field, set by whichever instance was
 * constructed last, and wraps typed reads and writes around it with a default section. Typed reads
 * parse the raw string, and when parsing fails they show a message box and return a default.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace PingShutdown
{
    class funkce
    {
        public class IniLanguage
        {
            [DllImport("kernel32", CharSet = CharSet.Unicode)]
            private static extern int GetPrivateProfileString(string Section, string Key, string Default,
                StringBuilder RetVal, int Size, string FilePath);

            /// <summary>
            /// Resolves lang/&lt;Lang&gt;.ini against the current working directory. A missing file
            /// or key leaves the buffer empty, so Jazyk("en", "main", "Start") returns "Start" when
            /// nothing is found.
            /// </summary>
            public string Jazyk(string Lang, string Section, string Key)
            {
                var FilePath = new FileInfo("lang/" + Lang + ".ini").FullName;
                var RetVal = new StringBuilder(255);
                // The 255-character buffer includes the terminator, so values longer than 254
                // characters come back truncated.
                GetPrivateProfileString(Section, Key, "", RetVal, 255, FilePath);

                return RetVal.Length <= 0 ? Key : RetVal.ToString();
            }
        }
        public class IniSettings
        {
            /// <summary>
            /// Static, so every instance shares one path and each constructor call replaces it.
            /// </summary>
            public static string Path;
            public static string nazev_sekce = "settings";

            [DllImport("kernel32", CharSet = CharSet.Unicode)]
            private static extern long WritePrivateProfileString(string Section, string Key,
                string Value, string FilePath);

            [DllImport("kernel32", CharSet = CharSet.Unicode)]
            private static extern int GetPrivateProfileString(string Section, string Key, string Default,
                StringBuilder RetVal, int Size, string FilePath);

            public IniSettings(string IniPath = null)
            {
                // With no argument this resolves settings.ini in the working directory, reusing
                // the default section name as the file name.
                Path = new FileInfo(IniPath ?? nazev_sekce + ".ini").FullName;
            }

            public string ReadString(string Key, string Section = null)
            {
                try
                {
                    var RetVal = new StringBuilder(255);
                    GetPrivateProfileString(Section ?? nazev_sekce, Key, "", RetVal, 255, Path);
                    return RetVal.ToString();
                }
                catch
                {
                    MessageBox.Show("An error occurred during conversion. Variable: " + Section + "." + Key);
                    return null;
                }
            }

            public bool ReadBool(string Key, string Section = null)
            {
                try
                {
                    // Accepts True or False in any case. The empty string returned for a missing
                    // key throws, so the catch returns false.
                    return Convert.ToBoolean(ReadString(Key, Section));
                }
                catch
                {
                    MessageBox.Show("An error occurred during conversion. Variable: " + Section + "." + Key);
                    return false;
                }
            }

            public int ReadInteger(string Key, string Section = null)
            {
                try
                {
                    // Empty strings and values outside the Int32 range throw, so both end up
                    // returning 0 after the message.
                    return Convert.ToInt32(ReadString(Key, Section));
                }
                catch
                {
                    MessageBox.Show("An error occurred during conversion. Variable: " + Section + "." + Key);
                    return 0;
                }
            }

            public void WriteString(string Key, string Value, string Section = null)
            {
                WritePrivateProfileString(Section ?? nazev_sekce, Key, Value, Path);
            }

            public void WriteBool(string Key, bool Value, string Section = null)
            {
                // Stored as "True" or "False", which ReadBool parses back.
                WritePrivateProfileString(Section ?? nazev_sekce, Key, Convert.ToString(Value), Path);
            }

            public void WriteInteger(string Key, int Value, string Section = null)
            {
                WritePrivateProfileString(Section ?? nazev_sekce, Key, Convert.ToString(Value), Path);
            }

            public void DeleteKey(string Key, string Section = null)
            {
                // A null value makes WritePrivateProfileString remove the key.
                WriteString(Key, null, Section ?? nazev_sekce);
            }

            public void DeleteSection(string Section = null)
            {
                // A null key removes the whole section with all its keys.
                WriteString(null, null, Section ?? nazev_sekce);
            }

            public bool KeyExists(string Key, string Section = null)
            {
                // A key present with an empty value also reports false.
                return ReadString(Key, Section).Length > 0;
            }
        }
    }
}
