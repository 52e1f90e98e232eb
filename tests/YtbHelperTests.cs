using System.Collections.Generic;
using System.IO;
using LiveDownloadYoutube.model.vi;
using LiveDownloadYoutube.util;
using Xunit;

namespace LiveDownloadYoutube.Tests
{
    public class YtbHelperTests
    {
        private static (YoutubeVideoInfo, List<string>) call(string link)
        {
            YoutubeVideoInfo result = null;
            List<string> errors = new List<string>();
            using (YtbHelper helper = new YtbHelper(null))
            {
                helper.CompletionCallback += (id, info) => { Assert.Equal("chan", id); result = info; };
                helper.ErrorCallback += (id, error) => errors.Add(error);
                helper.CallYtDlp("chan", link);
            }
            return (result, errors);
        }

        [Fact]
        public void ReadsTheServedPlaylist()
        {
            string dir = FileServer.TempDir();
            FileServer.Ffmpeg($"-f lavfi -i testsrc=size=160x120:rate=10 -t 2 -c:v libx264 -f hls {dir}/low.m3u8").WaitForExit();
            File.WriteAllText(Path.Combine(dir, "master.m3u8"), "#EXTM3U\n#EXT-X-STREAM-INF:BANDWIDTH=100000\nlow.m3u8\n#EXT-X-STREAM-INF:BANDWIDTH=200000\nlow.m3u8\n");
            using FileServer server = new FileServer(dir);
            (YoutubeVideoInfo info, _) = call(server.Url + "master.m3u8");
            Assert.Equal("master", info.id);
            Assert.Equal(2, info.formats.Count);
            Assert.Equal(server.Url + "master.m3u8", info.formats[1].manifest_url);
        }

        [Fact]
        public void UnreachableLinkGivesErrorAndNoInfo()
        {
            (YoutubeVideoInfo info, List<string> errors) = call("http://127.0.0.1:" + FileServer.FreePort() + "/live.m3u8");
            Assert.Null(info);
            Assert.Contains(errors, line => line.StartsWith("ERROR:"));
        }
    }
}
