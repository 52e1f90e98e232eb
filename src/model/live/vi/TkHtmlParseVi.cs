/*
 * Wraps the JSON text that LiveDownloadNet.QueryParse deserializes into channel data.
 */
namespace LiveDownloadYoutube.model.live.vi
{
    public class TkHtmlParseVi
    {
        public TkHtmlParseVi(string json)
        {
            this.json = json;
        }
        public string json { get; set; }
    }
}
