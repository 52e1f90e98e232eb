/*
 * Drives the recording of one DataItem. Save starts a LiveSaveClass conversion process that writes
 * a timestamped mp4 under the configured data folder. A one-second data.timer refreshes the
 * elapsed runtime text and drops the recording status once the process is gone. StopSave marks the
 * item stopped and can start a second timer that escalates from a stop request to sending "q" on
 * stdin and finally to Kill. Events from LiveSaveClass are forwarded through
 * CommandFormVideoClass, and saveData persists selected fields as JSON named by the item id.
 */
using LiveDownloadYoutube.model.live;
using LiveDownloadYoutube.util;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Timers;
using System.Windows;

namespace LiveDownloadYoutube.model
{
    public class Video
    {
        public delegate void CommandFormVideoClassHandler(object sender, LiveDownloadNetEventArgs dt);
        public event CommandFormVideoClassHandler CommandFormVideoClass;
        /// <summary>
        /// Created lazily by initStopSaveTime; it ticks once a second until the process lookup
        /// fails.
        /// </summary>
        private System.Timers.Timer StopSaveTime;
        /// <summary>
        /// One converter per Video; Save rewires its event on every call.
        /// </summary>
        private LiveSaveClass live = new LiveSaveClass();
        public LiveDownloadNet liveNet { get; set; }
        public DataItem data { get; set; } = new DataItem();
        object WatchLock = new object();//线程锁
        public Video(ref DataItem data)
        {
            this.data = data;
            initTimer();
        }
        public Video(DataItem data)
        {
            this.data = data;
            initTimer();
        }
        /// <summary>
        /// This constructor does not call initTimer, so data.timer stays null until Save or
        /// ResetRecordProcess creates it.
        /// </summary>
        public Video(ref DataItems Datas, int index)
        {
            this.data = Datas.Items[index];
        }
        /// <summary>
        /// Forwards only when a subscriber exists and fills empty args with this item. A
        /// RecordExitInfo whose text contains "404 Not Found" is renamed UpdateItemOffline before
        /// it is passed on.
        /// </summary>
        private void liveCmmandRun(object sender, LiveDownloadNetEventArgs dt)
        {
            if (this.CommandFormVideoClass != null)
            {
                if (dt.args == null)
                {
                    dt.args = this.data;
                }
                if (dt.cmd == "RecordExitInfo")
                {
                    string msg = dt.obj.ToString();
                    if (msg.Contains("404 Not Found"))
                    {
                        dt.cmd = "UpdateItemOffline";
                    }
                }
                this.CommandFormVideoClass(sender, dt);
            }
        }
        /// <summary>
        /// 监听数据
        /// </summary>
        public void initTimer()
        {
            // The null check creates the timer and attaches TimerUp once, however often this runs.
            // The timer is not started here.
            if (data.timer == null)
            {
                data.timer = new System.Timers.Timer(1000);
                data.timer.AutoReset = true;
                data.timer.Elapsed += new System.Timers.ElapsedEventHandler(TimerUp);
            }
        }
        private int WatchSec { get; set; }
        private int WatchNum { get; set; }
        public void initLiveNet(ref LiveDownloadNet o)
        {
            liveNet = o;
        }
        /// <summary>
        /// 保存对象到JSON
        /// </summary>
        public void saveData()
        {
            // Copies only the listed fields, so the process, the timers and the recording status
            // are not written to the JSON.
            DataItem sdata = new DataItem
            {
                id = data.id,
                nickname = data.nickname,
                title = data.title,
                link = data.link,
                avatarThumb = data.avatarThumb,
                secUid = data.secUid,
                uniqueId = data.uniqueId,
                verified = data.verified,
                roomId = data.roomId,
                isAutoSave = data.isAutoSave,
                IsAudio = data.IsAudio,
                IsMute = data.IsMute,
                onlineusers = data.onlineusers,
            };
            saveJSON(JsonConvert.SerializeObject(sdata), data.id);
        }
        /// <summary>
        /// 保存JSON
        /// </summary>
        public void saveJSON(string json, string id)
        {
            // The id is the file name, so an empty or null id writes nothing.
            if (id == "" || id == null)
            {
                return;
            }
            string filename = id + ".json";
            // For example, a data setting of D:\rec and an id of 42 give D:\rec\config\42.json.
            string path = Setting.getConfig("data").ToString() + "\\config";
            if (!Directory.Exists(path))
            {
                try
                {
                    Directory.CreateDirectory(path);
                }
                catch (Exception)
                {
                    MessageBox.Show(ApplicationUtil.Lang("The current directory is not writable and cannot be recorded."), ApplicationUtil.Lang("Warn"), MessageBoxButton.OK);
                    return;
                }
            }
            // WriteAllText replaces any existing file for the same id.
            File.WriteAllText(Path.Combine(path, filename), json);
        }
        /// <summary>
        /// Attaches an already running process. Taking liverecordtime from process.StartTime makes
        /// the runtime count from the real start. Setting both statuses to 1 keeps TimerUp from
        /// stopping on its first tick.
        /// </summary>
        public void ResetRecordProcess(Process process)
        {
            if (data.timer == null)
            {
                initTimer();
            }
            data.liverecordtime = process.StartTime;
            data.process = process;
            data.fid = process.Id;
            data.timer.Interval = 1000;
            data.timer.Enabled = true;
            if (data.WatchTimer!=null)
            {
                data.WatchTimer.Enabled = false;
            }
            data.liverecordstatus = 1;
            data.livestatus = 1;
        }
        /// <summary>
        /// The timer and liverecordstatus are set before the folder check, so they are already set
        /// when null is returned.
        /// </summary>
        public Process Save(bool isAuto= false)
        {
            if (data.timer == null)
            {
                initTimer();
            }
            data.timer.Interval = 1000;
            data.timer.Enabled = true;
            if (data.WatchTimer != null)
            {
                data.WatchTimer.Enabled = false;
            }
            data.liverecordstatus = 1;  
            string path = Setting.getConfig("data")?.ToString() + "\\video\\";
            path = Path.Combine(path, FileUtility.GetExtName(data.uniqueId,data.id));
            // The file is named after the current local time in yyyy-MM-dd-HH-mm-ss format, so
            // each start gets a new file unless two starts fall in the same second.
            string filename = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".mp4";
            if (!Directory.Exists(path))
            {
                try
                {
                    Directory.CreateDirectory(path);
                } catch(Exception)
                {
                    MessageBox.Show(ApplicationUtil.Lang("The current directory is not writable and cannot be recorded."), ApplicationUtil.Lang("Warn"), MessageBoxButton.OK);
                    return null;
                }
            }
            // A fid of 0 means no process. If the stored id still resolves to a process, that
            // process is returned and no second one is started.
            if (data.fid != 0 && isActive(data.fid))
            {
                return data.process;
            }
            watchTimeSec = 0;
            data.liverecordtime = DateTime.Now;
            // Removing before adding leaves liveCmmandRun registered once, even when Save runs
            // repeatedly.
            this.live.CommandFormLiveSaveClass -= new LiveSaveClass.CommandFormLiveSaveClassHandler(liveCmmandRun);
            this.live.CommandFormLiveSaveClass += new LiveSaveClass.CommandFormLiveSaveClassHandler(liveCmmandRun);
            Process process = this.live.ConvertVideo(data,Path.Combine(path, filename), true, false);
            return process;
        }
        //判断进程是否在运行中
        private bool isActive(int fid)
        {
            // GetProcessById throws when no process has that id; any exception counts as not
            // running. A different process that reuses the id also counts as running.
            try
            {
                Process.GetProcessById(fid);
                return true;
            }
            catch (Exception) {}
            return false;
        }
        /// <summary>
        /// Clears the runtime and message, recounts the video files in the item folder and stops
        /// data.timer. When isStopRecord is false, only this state changes and the process is left
        /// alone.
        /// </summary>
        public void StopSave(bool isStopRecord = true)
        {
            string path = Setting.getConfig("data")?.ToString() + "\\video\\";
            path = Path.Combine(path, FileUtility.GetExtName(data.uniqueId, data.id));
            data.runtime = "";
            data.message = "";
            data.videos = FileUtility.getVideoFileCount(path);
            data.liverecordstatus = 0;
            data.timer.Enabled = false;
            data.isStopVideoSave = 2;
            if (isStopRecord)
            {
                initStopSaveTime();
            }
        }
        private int StopSaveTimeNum { get; set; }
        private void initStopSaveTime()
        {
            if (StopSaveTime == null)
            {
                StopSaveTime = new System.Timers.Timer(1000);
                StopSaveTime.AutoReset = true;
                StopSaveTime.Elapsed += new System.Timers.ElapsedEventHandler(StopSaveProcess);
            }
            // Enabled on every call, while the handler is attached only once.
            StopSaveTime.Enabled = true;
        }
        /// <summary>
        /// Runs each second. On every tick it first asks LiveSaveClass to stop, then looks up fid.
        /// At counts 0 to 5 it only updates the message, at 6 to 9 it writes "q" to stdin and
        /// releases the handle, and from 10 on it kills the process.
        /// </summary>
        private void StopSaveProcess(object sender, ElapsedEventArgs e)
        {
            this.live.StopConvertVideo(data.process);
            try
            {
                Process process = Process.GetProcessById(data.fid);
                if (this.StopSaveTimeNum > 5 && this.StopSaveTimeNum < 10)
                {
                    try
                    {
                        process.StandardInput.WriteLine("q");
                        process.Close();
                        process.Dispose();
                    }
                    catch (Exception) { }
                }
                else if (this.StopSaveTimeNum >= 10)
                {
                    process.Kill();
                }
                // The localized text is used as a format string with the current count, and the
                // count is increased afterwards.
                data.message = string.Format(ApplicationUtil.Lang("Stoping"),this.StopSaveTimeNum);
                StopSaveTimeNum++;
            }
            catch (Exception)
            {
                data.fid = 0;
                data.process = null;
                data.message = "";
                StopSaveTimeNum = 0;
                StopSaveTime.Enabled = false;
            }
        }
        private int watchTimeSec { get; set; }
        private void TimerUp(object sender, ElapsedEventArgs e)
        {
            if (data.timer != null)
            {
                // Either status at 0 stops the timer and clears the runtime; the large interval
                // only takes effect if the timer is enabled again without a new interval.
                if (data.liverecordstatus == 0 || data.livestatus == 0)
                {
                    data.timer.Stop();
                    data.timer.Enabled = false;
                    data.timer.Interval = 1000000;
                    data.runtime = "";
                    return;
                }
            }
            // Whole seconds since liverecordtime; this value feeds both the liveness check and the
            // displayed runtime.
            int spans = (int)(DateTime.Now - data.liverecordtime).TotalSeconds;//视频转码开始直到现在，倒计时时间有转码进程返回的时间算出来，但如果有延时会出现倒计时结束的情况，这里是防止这种情况
            // On ticks that land on a multiple of 11 after the first 11 seconds (22, 33, ...), the
            // process is checked; if it is gone, the item is marked not recording and the retry
            // state is reset.
            if (spans > 11 && spans % 11 == 0 && !ApplicationUtil.getActiveProcessId(data.fid))
            {
                data.liverecordstatus = 0;
                data.fid = 0;
                data.timer.Enabled = false;
                data.runtime = "";
                data.Trys = 0;
                data.TrysTime = DateTime.Now;
                return;
            }
            int hh = 0;
            int mm = 0;
            //输出为HH:mm:ss
            if (spans >= 3600)
            {
                hh = spans / 3600;
                spans = spans - hh * 3600;
            }
            if (spans >= 60)
            {
                mm = spans / 60;
                spans = spans - mm * 60;
            }
            data.runtime = RightChar("0" + hh.ToString(), 2) + ":" + RightChar("0" + mm.ToString(),2) + ":" + RightChar("0" + spans.ToString(),2);
            // watchTimeSec counts 0 to 10, so every eleventh tick clears the watch counters and
            // messages and restarts the count; Save also resets it to 0.
            if (watchTimeSec == 10)
            {
                WatchNum = 0;
                data.ProcessInfo = "";
                data.message = "";
                data.AutoWatchRetrys = 0;
                watchTimeSec = 0;
            }
            else
            {
                watchTimeSec++;
            }
        }

        public void WriteCropTimeInfoRun()
        {
        }

        /// <summary>
        /// Returns the last len characters, or the whole string when it is shorter than len:
        /// RightChar("012", 2) gives "12" and RightChar("7", 2) gives "7".
        /// </summary>
        public string RightChar(string s,int len)
        {
            if (len > s.Length)
            {
                return s;
            }
            return s.Substring(s.Length - len);
        }
    }
}
