/*
 * Plain JSON target for a channel's parsed data; LiveDownloadNet.QueryParse fills it and derives
 * verified from id, uniqueId and url.
 */
namespace LiveDownloadYoutube.model
{
    public class TkMainDataModel
    {
        public string avatarThumb { get; set; }
        public string id { get; set; }
        public string uniqueId { get; set; }
        public string liveOffline { get; set; }
        public string secUid { get; set; }
        public string url { get; set; }
        public string nickname { get; set; }
        public string roomId { get; set; }
        public bool verified { get; set; }
    }
}
