/*
 * Holds four named stream link slots, each with a url and a curr flag. The LiveLink constructor
 * sets only the url and leaves curr false.
 */
namespace LiveDownloadYoutube.model.live.vo
{
    public class LiveLinks
    {
        public LiveLink FULL { get; set; }
        public LiveLink UHD { get; set; }
        public LiveLink SD { get; set; }
        public LiveLink LD { get; set; }
    }

    public class LiveLink
    {
        public LiveLink(string url)
        {
            this.url = url;
        }
        public string url { get; set; }
        public bool curr { get; set; }
    }
}
