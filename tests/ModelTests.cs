using System.Collections.ObjectModel;
using System.IO;
using LiveDownloadYoutube.model;
using LiveDownloadYoutube.model.live;
using LiveDownloadYoutube.model.live.vi;
using LiveDownloadYoutube.util;
using Newtonsoft.Json;
using Xunit;

namespace LiveDownloadYoutube.Tests
{
    public class ModelTests
    {
        [Fact]
        public void SavedChannelsLoadAtStart()
        {
            string data = Path.Combine(FileServer.TempDir(), "data");
            Setting.saveSetting(new SettingUserControlDataItem { data_path = data });
            string config = data + "\\config";
            Directory.CreateDirectory(config);
            File.WriteAllText(Path.Combine(config, "b.json"), "{\"id\":\"b\",\"uniqueId\":\"bbb\",\"link\":\"https://www.youtube.com/@bbb\"}");
            File.WriteAllText(Path.Combine(config, "a.json"), "{\"id\":\"a\",\"uniqueId\":\"aaa\",\"livestatus\":1}");
            File.WriteAllText(Path.Combine(config, "broken.json"), "{\"id\":");
            string videos = Path.Combine(data + "\\video\\", "aaa");
            Directory.CreateDirectory(videos);
            File.WriteAllBytes(Path.Combine(videos, "1.mp4"), new byte[1024]);
            File.WriteAllBytes(Path.Combine(videos, "2.ts"), new byte[2048]);
            File.WriteAllText(Path.Combine(videos, "notes.txt"), "not a video");

            ObservableCollection<DataItem> datas = new ObservableCollection<DataItem>();
            WebTabsUserControlModel model = new WebTabsUserControlModel(ref datas);

            Assert.Equal(new[] { "aaa", "bbb" }, new[] { model.Datas[0].uniqueId, model.Datas[1].uniqueId });
            Assert.Equal(0, model.Datas[0].livestatus);
            Assert.Equal(2, model.Datas[0].videos);
            Assert.Equal("3 KB", model.Datas[0].size);
            Assert.Equal(0, model.Datas[1].videos);
            Assert.True(model.Datas[1].IsAllowRecord);
        }

        [Fact]
        public void LangFollowsTheLanguageSetting()
        {
            Setting.saveSetting(new SettingUserControlDataItem { language = "zh-CN" });
            Assert.Equal("首页", ApplicationUtil.Lang("Home"));
            Assert.Contains("7", string.Format(ApplicationUtil.Lang("Stoping"), 7));
            Assert.Equal("no such key", ApplicationUtil.Lang("no such key"));
        }

        [Fact]
        public void FileUtilityRules()
        {
            Assert.Equal("abc", FileUtility.GetExtName("a:b/c", "id"));
            Assert.Equal("xy", FileUtility.GetExtName(null, "x?y"));
            string missing = Path.Combine(FileServer.TempDir(), "none");
            Assert.Equal(0, FileUtility.getVideoFileCount(missing));
            Assert.Equal("0 B", FileUtility.getVideoFileSizeString(missing));
            string dir = FileServer.TempDir();
            File.WriteAllBytes(Path.Combine(dir, "1.mp4"), new byte[3 * 1024 * 1024 / 2]);
            Assert.Equal("1.5 MB", FileUtility.getVideoFileSizeString(dir));
        }

        [Fact]
        public void QueryParseVerifiesACompleteChannel()
        {
            LiveDownloadNet net = new LiveDownloadNet();
            TkMainDataModel channel = new TkMainDataModel { id = "x", uniqueId = "x", url = "https://www.youtube.com/@x" };
            Assert.True(net.QueryParse(new TkHtmlParseVi(JsonConvert.SerializeObject(channel))).verified);
            channel.url = null;
            Assert.False(net.QueryParse(new TkHtmlParseVi(JsonConvert.SerializeObject(channel))).verified);
        }

        [Fact]
        public void SavingASectionStoresItAndRaisesSetting()
        {
            Setting.saveSetting(new SettingUserControlDataItem());
            SettingUserControlModel model = new SettingUserControlModel();
            LiveDownloadNetEventArgs raised = null;
            model.CommandFormSettingUserControl += (sender, dt) => raised = dt;
            model.setting.video_type = "sd";
            model.saveSetting("video");
            Assert.Equal("setting", raised.cmd);
            Assert.Equal("video", raised.obj);
            Assert.Equal("sd", Setting.getConfig("video_type"));
        }
    }
}
