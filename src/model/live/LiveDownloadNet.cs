/*
 * Turns raw JSON text into channel data and checks delete requests, with no network access in
 * either method.
 */
using Newtonsoft.Json;
using LiveDownloadYoutube.model.live.vi;

namespace LiveDownloadYoutube.model.live
{
    public class LiveDownloadNet
    {
        /// <summary>
        /// 解析频道数据，有id、uniqueId和url时verified为true
        /// </summary>
        public TkMainDataModel QueryParse(TkHtmlParseVi vi)
        {
            TkMainDataModel data;
            try
            {
                // Malformed JSON yields null instead of an exception. A JSON null literal also
                // yields null, which skips the verified step.
                data = JsonConvert.DeserializeObject<TkMainDataModel>(vi.json);
            }
            catch (JsonException)
            {
                return null;
            }
            if (data != null)
            {
                // For example, {"id":"1","uniqueId":"a"} without a url gives verified false.
                data.verified = !string.IsNullOrEmpty(data.id) && !string.IsNullOrEmpty(data.uniqueId) && !string.IsNullOrEmpty(data.url);
            }
            return data;
        }

        public bool DeleteItem(DeleteItem vi)
        {
            // A delete request is accepted only when it names a non-empty uniqueId.
            return !string.IsNullOrEmpty(vi.uniqueId);
        }
    }
}
