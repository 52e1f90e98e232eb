/*
 * Helpers for the UI culture name, localized text and process liveness. Lang loads one language's
 * JSON dictionary from the lang folder on first use and caches it in Langs, keyed by the language
 * setting.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace LiveDownloadYoutube.util
{
    public static class ApplicationUtil
    {
        private static readonly Dictionary<string, Dictionary<string, string>> Langs = new Dictionary<string, Dictionary<string, string>>();

        public static string getCurrLang()
        {
            return CultureInfo.CurrentUICulture.Name;
        }

        /// <summary>
        /// 按设置的语言从lang目录的JSON取文字，没有时返回key
        /// </summary>
        public static string Lang(string key)
        {
            // A missing language setting maps to an empty dictionary, so every key comes back as
            // given.
            string lang = Setting.getConfig("language")?.ToString() ?? "";
            Dictionary<string, string> texts;
            // The lock covers both lookup and load, so two threads never load the same language at
            // once. A missing file is cached as an empty dictionary and not retried while the
            // process runs, though a changed language setting loads a new entry.
            lock (Langs)
            {
                if (!Langs.TryGetValue(lang, out texts))
                {
                    string path = Path.Combine(AppContext.BaseDirectory, "lang", lang + ".json");
                    texts = lang != "" && File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                    Langs[lang] = texts;
                }
            }
            // For example, Lang("Not live") returns "Not live" itself when the dictionary has no
            // such entry.
            return texts.TryGetValue(key, out string text) ? text : key;
        }

        //判断进程是否在运行中
        public static bool getActiveProcessId(int pid)
        {
            // Pid 0 is reported as not running without a lookup. A pid with no live process makes
            // GetProcessById throw, which also returns false.
            if (pid == 0)
            {
                return false;
            }
            try
            {
                return !Process.GetProcessById(pid).HasExited;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
