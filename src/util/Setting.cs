/*
 * Loads setting.json from the program folder once into a static cache and serves later reads from
 * it. saveSetting writes the file and replaces the cache with the object passed in. getConfig
 * resolves keys with defaults for data and ffmpeg_path, and by reflection for the rest.
 */
using LiveDownloadYoutube.model;
using Newtonsoft.Json;
using System;
using System.IO;

namespace LiveDownloadYoutube.util
{
    /// <summary>
    /// 设置保存在程序目录下的setting.json
    /// </summary>
    public static class Setting
    {
        private static readonly string SettingPath = Path.Combine(AppContext.BaseDirectory, "setting.json");
        private static SettingUserControlDataItem setting;

        public static SettingUserControlDataItem getSetting()
        {
            if (setting == null)
            {
                // A missing file gives default settings without creating the file, which only
                // saveSetting writes.
                setting = File.Exists(SettingPath) ? JsonConvert.DeserializeObject<SettingUserControlDataItem>(File.ReadAllText(SettingPath)) : new SettingUserControlDataItem();
            }
            return setting;
        }

        public static void saveSetting(SettingUserControlDataItem data)
        {
            File.WriteAllText(SettingPath, JsonConvert.SerializeObject(data));
            // The cache holds the caller's object itself, so SettingUserControlModel passes a
            // fresh copy to keep the view's later edits apart.
            setting = data;
        }

        public static object getConfig(string key)
        {
            SettingUserControlDataItem data = getSetting();
            switch (key)
            {
                case "data":
                    // An empty data_path falls back to the program folder without its trailing
                    // separator, so C:\App\ becomes C:\App.
                    return string.IsNullOrEmpty(data.data_path) ? Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory) : data.data_path;
                case "ffmpeg_path":
                    return string.IsNullOrEmpty(data.ffmpeg_path) ? "ffmpeg" : data.ffmpeg_path;
            }
            // Other keys are read as property names through reflection, case-sensitively. An
            // unknown name returns null.
            return typeof(SettingUserControlDataItem).GetProperty(key)?.GetValue(data);
        }
    }
}
