/*
 * Carries one message: a title, a body, an optional link, a seconds value and a close flag.
 */
#pragma warning disable CS1591

namespace LiveDownloadYoutube.model
{
    public class msgInfo
    {
        public msgInfo(string title, string body, string link = null, int sec = 0, bool canclose = false)
        {
            this.title = title;
            this.body = body;
            this.link = link;
            this.sec = sec;
            this.canclose = canclose;
        }
        public string title { get; set; }
        public string body { get; set; }
        public string link { get; set; }
        public int sec { get; set; }
        /// <summary>
        /// The constructor runs after this initializer and its canclose parameter defaults to
        /// false, so a message built without that argument cannot be closed.
        /// </summary>
        public bool canclose { get; set; } = true;
    }
}
