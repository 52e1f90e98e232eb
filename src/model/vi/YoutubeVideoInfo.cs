/*
 * Only a few fields are mapped, and Newtonsoft.Json ignores the rest of the JSON. view_count is
 * nullable, so a null count deserializes instead of throwing. Each format keeps only its
 * manifest_url.
 */
using System.Collections.Generic;

namespace LiveDownloadYoutube.model.vi
{
    /// <summary>
    /// yt-dlp -J 输出的JSON，字段名与yt-dlp相同
    /// </summary>
    public class YoutubeVideoInfo
    {
        public string id { get; set; }
        public string title { get; set; }
        public string uploader { get; set; }
        public string uploader_id { get; set; }
        public string thumbnail { get; set; }
        public bool is_live { get; set; }
        public long? view_count { get; set; }
        public List<YoutubeVideoFormat> formats { get; set; }
    }

    public class YoutubeVideoFormat
    {
        public string manifest_url { get; set; }
    }
}
