/*
 * Holds user settings as plain read-write properties. Every property except the two paths gets a
 * default when an instance is constructed, so a new object works before any value is set.
 */
#pragma warning disable CS1591

using LiveDownloadYoutube.util;

namespace LiveDownloadYoutube.model
{
    public class SettingUserControlDataItem
    {
        /// <summary>
        /// ffmpeg_path and data_path have no initializer and start as null.
        /// </summary>
        public string ffmpeg_path { get; set; }
        public string data_path { get; set; }
        public string video_format { get; set; } = "ts";
        public int video_limit { get; set; } = 0;
        public string source_format { get; set; } = "flv";
        public int check_model { get; set; } = 0;
        public string video_type { get; set; } = "full";
        public int check_update_sec { get; set; } = 60;//设置检查直播状态的间隔时间，单位是秒
        public int watch_limit { get; set; } = 4;
        public string ks_did_domain { get; set; } = "https://livev.m.chenzhongtech.com";//ks的did获取地址
        public string ks_did_url { get; set; } = "/fw/live/kk160127";//ks的did获取
        public string net_proxy_address { get; set; } = "127.0.0.1";
        public bool net_proxy { get; set; } = false;
        /// <summary>
        /// The default is read from the current application language each time an instance is
        /// created, not fixed once.
        /// </summary>
        public string language { get; set; } = ApplicationUtil.getCurrLang();//切换语言
    }
}
