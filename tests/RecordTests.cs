using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using LiveDownloadYoutube.model;
using LiveDownloadYoutube.model.live;
using LiveDownloadYoutube.util;
using Xunit;

namespace LiveDownloadYoutube.Tests
{
    public class RecordTests
    {
        private static string record(string livelink, string output, Action<DataItem> whileRecording)
        {
            string exitInfo = null;
            DataItem data = new DataItem { uniqueId = "rec", livelink = livelink, liverecordstatus = 1 };
            LiveSaveClass live = new LiveSaveClass();
            live.CommandFormLiveSaveClass += (sender, dt) => exitInfo = dt.obj.ToString();
            live.ConvertVideo(data, output, true, false);
            Assert.NotEqual(0, data.fid);
            whileRecording(data);
            for (int i = 0; i < 150 && exitInfo == null; i++)
            {
                Thread.Sleep(100);
            }
            return exitInfo;
        }

        [Fact]
        public void StopSaveEndsARunningRecordingWithACompleteFile()
        {
            string dir = FileServer.TempDir();
            Setting.saveSetting(new SettingUserControlDataItem { data_path = dir });
            using Process source = FileServer.Ffmpeg($"-re -f lavfi -i testsrc=size=160x120:rate=10 -f lavfi -i sine -t 30 -c:v libx264 -g 10 -c:a aac -f hls -hls_time 1 -hls_list_size 4 {dir}/live.m3u8");
            using FileServer server = new FileServer(dir);
            for (int i = 0; i < 100 && !File.Exists(Path.Combine(dir, "live.m3u8")); i++)
            {
                Thread.Sleep(100);
            }
            string output = Path.Combine(dir, "out.mp4");
            string exitInfo = record(server.Url + "live.m3u8", output, data =>
            {
                Thread.Sleep(3000);
                Assert.True(new FileInfo(output).Length > 0);
                new Video(data).StopSave();
                for (int i = 0; i < 150 && data.fid != 0; i++)
                {
                    Thread.Sleep(100);
                }
                Assert.Equal(0, data.fid);
            });
            source.Kill();
            Assert.NotNull(exitInfo);
            Process probe = Process.Start(new ProcessStartInfo("ffprobe", $"-v error -show_entries format=duration -of csv=p=0 {output}") { RedirectStandardOutput = true });
            Assert.True(double.Parse(probe.StandardOutput.ReadToEnd(), System.Globalization.CultureInfo.InvariantCulture) > 1);
        }

        [Fact]
        public void ARecordingAfterTheTimerStoppedCountsEverySecond()
        {
            DataItem data = new DataItem { uniqueId = "rec" };
            Video video = new Video(data);
            data.timer.Enabled = true;
            for (int i = 0; i < 30 && data.timer.Interval == 1000; i++)
            {
                Thread.Sleep(100);
            }
            Assert.Equal(1000000, data.timer.Interval);
            video.ResetRecordProcess(Process.GetCurrentProcess());
            Assert.Equal(1000, data.timer.Interval);
        }

        [Fact]
        public void MissingStreamReports404()
        {
            string dir = FileServer.TempDir();
            using FileServer server = new FileServer(dir);
            string exitInfo = record(server.Url + "missing.m3u8", Path.Combine(dir, "out.mp4"), data => { });
            Assert.Contains("404 Not Found", exitInfo);
        }
    }
}
