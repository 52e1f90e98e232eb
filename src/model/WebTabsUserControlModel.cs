/*
 * Keeps the list of tracked YouTube channels and the tabs shown beside it. It checks each channel
 * through YtbHelper and merges the results back into the list and onto disk. New channels enter
 * through addData, which enforces the authorization limits held in trialData and runs
 * CheckYoutubeInfo; that method's completion callback sends an UpdateItem command that
 * UserContrHandler applies to Datas. The same handler answers queries and commands from
 * DataListUserControl and passes on what it does not fully consume. initData must run before
 * anything that talks to the list control, and trial must supply authorization data before addData
 * or the timed checks run.
 */
using Newtonsoft.Json;
using LiveDownloadYoutube.model.live;
using LiveDownloadYoutube.model.live.vi;
using LiveDownloadYoutube.model.live.vo;
using LiveDownloadYoutube.model.vi;
using LiveDownloadYoutube.util;
using LiveDownloadYoutube.view;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Threading;

namespace LiveDownloadYoutube.model
{
    public class WebTabsUserControlModel : ViewModelBase
    {
        /// <summary>
        /// Created only in initData; RunTaskCmd, trial, expired and the offline handling call into
        /// it, so they need initData to have run first.
        /// </summary>
        private DataListUserControl dataListUserControl;
        /// <summary>
        /// Passed by reference to DataListUserControl in initData, so the list control and this
        /// model work on one collection.
        /// </summary>
        public ObservableCollection<DataItem> Datas;
        /// <summary>
        /// Set by trial; addData reads devices and trial without a null check, so trial must come
        /// first, while UpdateItem skips both limits when this is still null.
        /// </summary>
        private GetTrialVo trialData { get; set; }
        public delegate void CommandFormWebTabsUserControlModelHandler(object sender, LiveDownloadNetEventArgs dt);
        /// <summary>
        /// Raised for warnings, for the outcome of addData and for every command that
        /// UserContrHandler does not fully consume.
        /// </summary>
        public event CommandFormWebTabsUserControlModelHandler CommandFormWebTabsUserControl;

        /// <summary>
        /// Used to verify parsed channel data in CheckYoutubeInfo and to delete items on
        /// DeleteItem.
        /// </summary>
        private LiveDownloadNet live { get; set; } = new LiveDownloadNet();
        private Tabs _SelectTab;
        public Tabs SelectTab
        {
            get { return _SelectTab; }
            set { SetProperty(ref _SelectTab, value); }
        }
        private ObservableCollection<Tabs> _DataTabs = new ObservableCollection<Tabs>();
        public ObservableCollection<Tabs> DataTabs
        {
            get { return _DataTabs; }
            set { SetProperty(ref _DataTabs, value); }
        }

        /// <summary>
        /// When the passed collection is empty, it is replaced through ref by the items loaded from
        /// the config folder, so the caller ends up holding the same collection as Datas. The timer
        /// is created here but not started; trial starts it.
        /// </summary>
        public WebTabsUserControlModel(ref ObservableCollection<DataItem> data)
        {
            if (data.Count == 0)
            {
                data = loadItem();
            }
            Datas = data;
            initTabTimer();
        }

        /// <summary>
        /// Passes a bare command string straight to the list control; nothing else is done with it
        /// here.
        /// </summary>
        public void RunTaskCmd(string cmd)
        {
            dataListUserControl.updateDataCmd(new LiveDownloadNetEventArgs(cmd));
        }

        /// <summary>
        /// Sets data.verify to tell the caller whether the channel was taken. With devices = 5 and
        /// five tracked channels, the request is refused, as it is once the trial date has passed.
        /// </summary>
        public void addData(ref NewResourceModel data)
        {
            if (trialData.devices <= Datas.Count)
            {
                data.verify = false;
                CommandFormWebTabsUserControl(null, new LiveDownloadNetEventArgs("warn", null, new msgInfo("Error", "Exceeded the maximum number of authorized records")));
                return;
            }
            if (trialData.trial < DateTime.Now)
            {
                data.verify = false;
                CommandFormWebTabsUserControl(null, new LiveDownloadNetEventArgs("warn", null, new msgInfo("Error", "Expiration of authorization")));
                return;
            }

            if (data.link.Contains("?"))
            {
                data.link = data.link.Substring(0, data.link.IndexOf("?"));
            }

            // Links of another shape keep their whole text as the id, since only this prefix and
            // /live are removed.
            string dataID = data.link.Replace("https://www.youtube.com/@", "").Replace("/live", "");
            DataItem newdata = new DataItem
            {
                link = data.link,
                id = dataID,
                uniqueId = dataID
            };
            for (int i = 0; i < Datas.Count; i++)
            {
                DataItem item = Datas[i];
                if (item.link != null && (data.link + "/").Contains("@" + item.uniqueId + "/"))
                {
                    data.verify = false;
                    CommandFormWebTabsUserControl(null, new LiveDownloadNetEventArgs("AddResourceFail"));
                    return;
                }
            }
            Console.WriteLine("开始添加");
            // The item is not added here. It reaches Datas only through the UpdateItem command
            // that the check's callback raises, and verify is true only when that path succeeded.
            data.verify = CheckYoutubeInfo(newdata);
            if (data.verify)
            {
                Console.WriteLine("完成");
                CommandFormWebTabsUserControl(null, new LiveDownloadNetEventArgs("Successfully added tasks"));
            }else
            {
                Console.WriteLine("失败");
                CommandFormWebTabsUserControl(null, new LiveDownloadNetEventArgs("AddResourceFail"));
            }
        }

        /// <summary>
        /// Runs one YtbHelper call for the item and returns whether the completion callback had
        /// accepted the result by the time the helper is disposed. It is used both when adding a
        /// channel and for the periodic rechecks.
        /// </summary>
        private bool CheckYoutubeInfo(DataItem item)
        {
          
            bool isOpenProxy = (bool)Setting.getConfig("net_proxy");
            string proxyAddress = Setting.getConfig("net_proxy_address").ToString();
            string proxy = isOpenProxy && proxyAddress.Contains("127.0.0.1") ? "http://" + proxyAddress : null;
            // Captured by the callback below; it can only turn true inside that callback.
            bool IsSuccess = false;
            using (YtbHelper ytbHelper = new YtbHelper(proxy))
            {
                    

                    ytbHelper.CompletionCallback += (string id,YoutubeVideoInfo YtInfo) =>
                    {
                        // A null result is only logged, and IsSuccess stays false.
                        if (YtInfo == null)
                        {
                            App.Log.ErrorFormat("检查出错:{0}", id);
                            return;
                        }
                        Console.WriteLine("返回成功的JSON：" + YtInfo.title);

                        
                        
                        String link = "";
                        LiveLinks ytblinks = new LiveLinks();
                        // For a channel that is not live, or that has no formats, link stays empty
                        // and ytblinks keeps its default links.
                        if (YtInfo.is_live)
                        {
                            String full = "";
                            String uhd = "";
                            String sd = "";
                            String ld = "";
                            if (YtInfo.formats != null)
                            {
                                var formatCount = YtInfo.formats.Count;
                                string[] types = { "full", "hd", "sd", "ld" };
                                // Formats are taken from the end of the list. With six formats,
                                // full gets formats[5], hd formats[4], sd formats[3] and ld
                                // formats[2]; with two formats, only full and hd are filled and sd
                                // and ld stay empty strings.
                                for (var i = 0; i < Math.Min(formatCount, types.Length); i++)
                                {
                                    var index = formatCount - 1 - i;
                                    switch (types[i])
                                    {
                                        case "full":
                                            full = YtInfo.formats[index].manifest_url;
                                            break;
                                        case "hd":
                                            uhd = YtInfo.formats[index].manifest_url;
                                            break;
                                        case "sd":
                                            sd = YtInfo.formats[index].manifest_url;
                                            break;
                                        case "ld":
                                            ld = YtInfo.formats[index].manifest_url;
                                            break;
                                    }
                                }
                                // All four slots get a LiveLink even when the URL is empty, so
                                // each quality is present whenever formats existed.
                                ytblinks.FULL = new LiveLink(full);
                                ytblinks.UHD = new LiveLink(uhd);
                                ytblinks.SD = new LiveLink(sd);
                                ytblinks.LD = new LiveLink(ld);
                                // The configured quality picks which slot is marked current and
                                // becomes livelink. The value uhd selects the slot filled from the
                                // hd position, and any value other than the four cases leaves link
                                // empty and no slot marked.
                                String defaultVideoQuality = Setting.getConfig("video_type").ToString();
                                switch (defaultVideoQuality)
                                {
                                    case "full":
                                        ytblinks.FULL.curr = true;
                                        link = full;
                                        break;
                                    case "uhd":
                                        ytblinks.UHD.curr = true;
                                        link = uhd;
                                        break;
                                    case "sd":
                                        ytblinks.SD.curr = true;
                                        link = sd;
                                        break;
                                    case "ld":
                                        ytblinks.LD.curr = true;
                                        link = ld;
                                        break;
                                }
                            }
                        }

                        // RecordUpdateType 1 tells UpdateItem to add the item when it is not yet
                        // in Datas and to save it either way.
                        DataItem newdata = new DataItem
                        {
                            id = id,
                            uniqueId = id,
                            livestatus = YtInfo.is_live?1:0,
                            onlineusers =  YtInfo.view_count.ToString() ?? "",
                            title = YtInfo.uploader,
                            link = item.link,
                            avatarThumb = YtInfo.thumbnail,
                            nickname = YtInfo.uploader,
                            secUid = YtInfo.id,
                            verified = true,
                            roomId = YtInfo.uploader_id,
                            livelinks = ytblinks,
                            livelink = link,
                            RecordUpdateType = 1

                        };
                        // The channel data is re-serialized in the shape QueryParse takes, and
                        // only a result marked verified lets the update through.
                        var json = JsonConvert.SerializeObject(new TkMainDataModel
                        {
                            avatarThumb = newdata.avatarThumb,
                            id = newdata.id,
                            uniqueId = newdata.uniqueId,
                            liveOffline = "true",
                            secUid = newdata.secUid,
                            url = newdata.link,
                            nickname = newdata.nickname,
                            roomId = newdata.roomId
                        }); 
                        var resultdata = live.QueryParse(new TkHtmlParseVi(json));
                        if (resultdata != null && resultdata.verified)
                        {
                            // UserContrHandler is called directly, so Datas is updated on whatever
                            // thread raises this callback.
                            DataListUserContrHandler(null, new LiveDownloadNetEventArgs("UpdateItem", id, newdata));
                            IsSuccess = true;
                        }

                        
                    };
                ytbHelper.ErrorCallback += (string id, string error) =>
                {
                    // Only error text with this retry marker raises the network warning; other
                    // errors go to the console only, and IsSuccess stays false.
                    if(error.Contains("timeout=3.0). Retrying (3/3)"))
                    {
                        CommandFormWebTabsUserControl(null, new LiveDownloadNetEventArgs("warn", null, new msgInfo("Error", "The network is unreachable. Please check your network or proxy server configuration")));
                    }
                    Console.WriteLine("返回失败的JSON：" + error);
                   
                };
                    Console.WriteLine("开始调用");
                ytbHelper.CallYtDlp(item.id, item.link);
                Console.WriteLine("结束调用");
            }
            return IsSuccess;
        }
       

        /// <summary>
        /// Stores the authorization data and passes it to the list control. When it has not
        /// expired, one check round runs at once and then the repeating timer starts; expired data
        /// leaves the timer stopped.
        /// </summary>
        public void trial(GetTrialVo trial)
        {
            trialData = trial;
            dataListUserControl.updateDataCmd(new LiveDownloadNetEventArgs("UpdateTrial", null, trial));
            if (trialData != null && trial.trial > DateTime.Now)
            {
                checkTabReturnTimer(null, null);
                DataItemCheckTimer.Start();
            }
        }

        /// <summary>
        /// Only notifies the list control; the timer and the stored data are left as they are.
        /// </summary>
        public void expired()
        {
            dataListUserControl.updateDataCmd(new LiveDownloadNetEventArgs("UpdateTrialExpired"));
        }

        /// <summary>
        /// Builds the list control over Datas, subscribes to its commands and adds it as the first
        /// tab, with id 0.
        /// </summary>
        public void initData()
        {
            dataListUserControl = new DataListUserControl(ref Datas);
            dataListUserControl.CommandFormUserControl += new DataListUserControl.CommandFormUserControlHandler(DataListUserContrHandler);
            DataTabs.Add(new Tabs { header = ApplicationUtil.Lang("Home"), MainContent = dataListUserControl, id = "0", type = "list" });
        }
        /// <summary>
        /// Adapter with the event's signature; the return value of UserContrHandler is dropped
        /// here.
        /// </summary>
        private void DataListUserContrHandler(object sender, LiveDownloadNetEventArgs dt)
        {
            UserContrHandler(sender, dt);
        }
        /// <summary>
        /// Dispatches on dt.cmd. NotLiveVideo, GetExistsTab, GetTrial, GetLiveRecordStatus and
        /// UpdateItem return directly. UpdateItemOffline, a successful DeleteItem and any unknown
        /// command such as LivingNotify fall through and are forwarded to
        /// CommandFormWebTabsUserControl.
        /// </summary>
        private Object UserContrHandler(object sender, LiveDownloadNetEventArgs dt)
        {
            App.Log.Info("UserContrHandler cmd:" + dt.cmd);
            if (dt.cmd == "UpdateItemOffline")
            {
                DataItem item = dt.args as DataItem;
                // Every matching item is marked offline, not just the first, before the list
                // control is told.
                for (int i = 0; i < Datas.Count; i++)
                {
                    DataItem _item = Datas[i];
                    if (_item.uniqueId == item.uniqueId || _item.id == item.id)
                    {
                        Datas[i].livestatus = 0;
                    }
                }
                dataListUserControl.updateDataCmd(dt);
            }
            else if (dt.cmd == "NotLiveVideo")
            {
                DataItem item = dt.args as DataItem;
                // Only items with an empty uniqueId are removed; any other item returns false with
                // no change. Removal stops at the first id match in Datas and in DataTabs, and the
                // break right after RemoveAt keeps the foreach from going on over the changed
                // collection.
                if (item.uniqueId != "")
                    return false;
                int dindex = 0;
                foreach (DataItem _item in Datas)
                {
                    if (_item.id == item.id)
                    {
                        Datas.RemoveAt(dindex);
                        break;
                    }
                    ++dindex;
                }
                int tindex = 0;
                foreach (Tabs _item in DataTabs)
                {
                    if (_item.id == item.id)
                    {
                        DataTabs.RemoveAt(tindex);
                        break;
                    }
                    ++tindex;
                }
                return false;
            }
            else if (dt.cmd == "GetExistsTab")
            {
                DataItem item = dt.args as DataItem;
                var Exists = false;
                foreach (Tabs _item in DataTabs)
                {
                    // A tab counts as open when its id equals either the item's uniqueId or its
                    // id.
                    if (_item.id == item.uniqueId || _item.id == item.id)
                    {
                        Exists = true;
                        break;
                    }
                }
                return Exists;
            }
            else if (dt.cmd == "GetTrial")
            {
                return trialData;
            }
            else if (dt.cmd == "GetLiveRecordStatus")
            {
                DataItem item = dt.args as DataItem;
                foreach (DataItem _item in Datas)
                {
                    if (_item.uniqueId == item.uniqueId || _item.id == item.id)
                    {
                        // The first match decides: liverecordstatus 1 gives true and any other
                        // value gives false.
                        return _item.liverecordstatus == 1;
                    }
                }
                return false;
            }
            else if (dt.cmd == "UpdateItem")
            {
                DataItem item = dt.args as DataItem;
                DataItem ns = null;
                int i = 0;
                Boolean update = false;
               
                // With expired data the update is refused, and the warning reuses the record-limit
                // message text.
                if (trialData != null && trialData.trial < DateTime.Now)
                {
                    CommandFormWebTabsUserControl(null, new LiveDownloadNetEventArgs("warn", null, new msgInfo(ApplicationUtil.Lang("Error"), ApplicationUtil.Lang("Exceeded the maximum number of authorized records"))));
                    return null;
                }
                foreach (DataItem _item in Datas)
                {
                    // Only the first devices entries can be updated; with devices = 3, reaching
                    // index 3 returns null before that item is compared. When nothing matches, the
                    // add below happens only if Datas holds at most devices entries.
                    if (trialData != null && i >= trialData.devices)
                    {
                        return null;
                    }
                    if (_item.uniqueId == item.uniqueId || _item.id == item.id)
                    {
                        // An item whose IsAllowRecord is false is left untouched.
                        if (!_item.IsAllowRecord)
                        {
                            return null;
                        }
                        // The incoming link must contain the stored link, or the update is
                        // rejected with false.
                        if (!item.link.Contains(Datas[i].link))
                        {
                            return false;
                        }
                        // Video folder for this item, whose file count and size are refreshed
                        // below.
                        String path_video = Setting.getConfig("data")?.ToString() + "\\video\\";
                        path_video = Path.Combine(path_video, FileUtility.GetExtName(_item.uniqueId, _item.id));
                        // Coming back online clears isStopForUser.
                        if (item.livestatus == 1 && Datas[i].livestatus == 0 && Datas[i].isStopForUser != 0)
                        {
                            Datas[i].isStopForUser = 0;
                        }
                       
                        // Going from live to offline is handled only by the UpdateItemOffline
                        // branch, which marks the item offline and forwards the command; none of
                        // the fields below are copied in that case.
                        if (Datas[i].livestatus == 1 && item.livestatus == 0)
                        {
                            UserContrHandler(null, new LiveDownloadNetEventArgs("UpdateItemOffline", null, Datas[i]));
                            return null;
                        }
                        // Going from offline to live sends LivingNotify with the uniqueId. No
                        // branch matches it, so it is forwarded to subscribers.
                        if (Datas[i].livestatus == 0 && item.livestatus == 1)
                        {
                            UserContrHandler(null, new LiveDownloadNetEventArgs("LivingNotify", null, Datas[i].uniqueId));
                        }
                        // Copies the checked fields onto the stored item. link and id are kept,
                        // while uniqueId is overwritten.
                        Datas[i].status = 2;
                        Datas[i].livestatus = item.livestatus;
                        Datas[i].onlineusers = item.onlineusers;
                        Datas[i].title = item.title;
                        Datas[i].avatarThumb = item.avatarThumb;
                        Datas[i].nickname = item.nickname;
                        Datas[i].secUid = item.secUid;
                        Datas[i].uniqueId = item.uniqueId;
                        Datas[i].verified = item.verified;
                        Datas[i].roomId = item.roomId;
                        Datas[i].size = FileUtility.getVideoFileSizeString(path_video);
                        Datas[i].videos = FileUtility.getVideoFileCount(path_video);
                        Datas[i].livelinks = item.livelinks;
                        Datas[i].livelink = item.livelink;
                        update = true;
                        ns = Datas[i];
                        break;
                    }
                    ++i;
                }
                // An unknown item with type 1 is added and saved, and a known one is saved again.
                // Type 0 only refreshes the matching tab's data, and UpdateTabsItem ignores a null
                // ns.
                if (!update && item.RecordUpdateType == 1)
                {
                    DataItem newdata = new DataItem
                    {
                        status = 2,
                        id = item.id,
                        livestatus = item.livestatus,
                        onlineusers = item.onlineusers,
                        title = item.title,
                        link = item.link,
                        livelinks = item.livelinks,
                        livelink = item.livelink,
                        avatarThumb = item.avatarThumb,
                        nickname = item.nickname,
                        secUid = item.secUid,
                        uniqueId = item.uniqueId,
                        verified = item.verified,
                        roomId = item.roomId,
                        size = "0",
                        videos = 0,
                    };
                    // Goes through the dispatcher because WPF needs collection changes bound to
                    // the UI on the UI thread, and this branch can run on a worker thread from the
                    // timer or the check callback.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        Datas.Add(newdata);
                    });
                    saveData(newdata);
                } else if(item.RecordUpdateType == 1)
                {
                    saveData(ns);
                }
                else if (item.RecordUpdateType == 0)
                {

                    UpdateTabsItem(ns);
                }
                // Reached whenever no guard returned early, including when nothing was added or
                // saved.
                return true;
            } else if (dt.cmd == "DeleteItem")
            {
                DataItem item = dt.args as DataItem;
                App.Log.InfoFormat("delete item:{0}", item.uniqueId);
                // If the delete fails, nothing local is removed and the command is not forwarded.
                if (!this.live.DeleteItem(new DeleteItem(item.uniqueId.ToString())))
                {
                    return false;
                }
                {
                    String configPath = Setting.getConfig("data")?.ToString() + "\\config\\";
                    // A null id becomes 0 on the passed item itself, so the file looked for is
                    // 0.json.
                    if (item.id == null)
                    {
                        item.id = "0";
                    }
                    String filename = item.id + ".json";
                    
                    if (File.Exists(Path.Combine(configPath, filename)))
                    {
                        File.Delete(Path.Combine(configPath, filename));
                    }
                }
                {
                    int i = 0;
                    // Datas and DataTabs are matched by uniqueId only, and at most one entry is
                    // removed from each.
                    foreach (DataItem _item in Datas)
                    {
                        if (_item.uniqueId == item.uniqueId)
                        {
                            Datas.RemoveAt(i);
                            break;
                        }
                        ++i;
                    }
                }
                {
                    int i = 0;
                    foreach (Tabs _item in DataTabs)
                    {
                        if (_item.id == item.uniqueId)
                        {
                            DataTabs.RemoveAt(i);
                            break;
                        }
                        ++i;
                    }
                }
            }
            CommandFormWebTabsUserControl(sender, dt);
            return null;
        }
        public void saveData(DataItem data)
        {
            Video v = new Video(data);
            v.saveData();
        }
        /// <summary>
        /// Reads every file in the config folder as a DataItem and skips files that fail to parse
        /// or yield null. Each loaded item has its session state reset and its video count and size
        /// recomputed before the list is sorted by uniqueId.
        /// </summary>
        private ObservableCollection<DataItem> loadItem()
        {
            String configPath = Setting.getConfig("data").ToString() + "\\config";
            // A missing folder yields an empty collection, which is still a valid Datas.
            if (!System.IO.Directory.Exists(configPath))
            {
                return new ObservableCollection<DataItem>();
            }
            DirectoryInfo folder = new DirectoryInfo(configPath);
            ObservableCollection<DataItem> listData = new ObservableCollection<DataItem>();
            foreach (FileInfo file in folder.GetFiles())
            {
                String filepath = file.FullName;
                DataItem data;
                try
                {
                    data = JsonConvert.DeserializeObject<DataItem>(File.ReadAllText(filepath));

                    if (data == null)
                    {
                        continue;
                    }
                }
                catch (Exception)
                {
                    continue;
                }
                String path_video = Setting.getConfig("data")?.ToString() + "\\video\\";
                path_video = Path.Combine(path_video, FileUtility.GetExtName(data.uniqueId, data.id));

                // Session fields read from the file are overwritten, so each item starts offline,
                // not recording and with no process; status 2 is the same value UpdateItem writes.
                data.status = 2;
                data.runtime = "";
                data.livestatus = 0;
                data.liverecordstatus = 0;
                data.message = "";
                data.process = null;
                data.videos = FileUtility.getVideoFileCount(path_video);
                data.size = FileUtility.getVideoFileSizeString(path_video);
                listData.Add(data);
            }
            // The sorted sequence is copied into a new ObservableCollection, since OrderBy returns
            // a lazy sequence rather than a collection.
            var sortedData = listData.OrderBy(o => o.uniqueId);
            ObservableCollection<DataItem> da = new ObservableCollection<DataItem>();
            foreach(DataItem item in sortedData)
            {
                da.Add(item);
            }
            return da;
        }

        /// <summary>
        /// Points the matching tab at the updated item; a null data, as when UpdateItem found no
        /// match, does nothing.
        /// </summary>
        private void UpdateTabsItem(DataItem data)
        {
            if (data == null)
            {
                return;
            }
            for (int i = 0; i < DataTabs.Count; i++)
            {
                Tabs item = DataTabs[i];
                if (item.id == data.uniqueId)
                {
                    item.data = data;
                    break;
                }
            }
        }
        private int currTabIndex { get; set; }

        private System.Timers.Timer DataItemCheckTimer;
        private void initTabTimer()
        {
            // check_update_sec is in seconds, so 30 gives 30000 ms; AutoReset makes the timer fire
            // again and again once started.
            DataItemCheckTimer = new System.Timers.Timer((int)Setting.getConfig("check_update_sec") * 1000);
            DataItemCheckTimer.AutoReset = true;
            DataItemCheckTimer.Elapsed += new ElapsedEventHandler(checkTabReturnTimer);

        }

        /// <summary>
        /// Counts the running round itself plus every check task still running; it is 0 only when
        /// no round is active.
        /// </summary>
        private int runningChecks;
        /// <summary>
        /// Called by the timer and once directly from trial. The round takes the counter from 0 to
        /// 1, each task adds one and removes it when done, and the last decrement drops the round's
        /// own one. With three items the count reaches 4 and returns to 0 only after the loop and
        /// all three tasks end.
        /// </summary>
        private void checkTabReturnTimer(object sender, ElapsedEventArgs e)
        {
            //上一轮检查还在运行时跳过这一轮
            if (Interlocked.CompareExchange(ref runningChecks, 1, 0) != 0)
            {
                return;
            }
            // ToList takes a snapshot, so adds or removals in Datas during the round do not
            // disturb the loop.
            foreach (DataItem item in Datas.ToList())
            {
                Interlocked.Increment(ref runningChecks);
                Task.Run(async () =>
                {
                    try
                    {
                        // Each check blocks its own pool thread, and the finally releases the
                        // counter even when the check throws.
                        CheckYoutubeInfo(item);
                    }
                    finally
                    {
                        Interlocked.Decrement(ref runningChecks);
                    }
                }).ContinueWith(t =>
                {
                    Console.WriteLine("任务已完成："+item.title); // 这将打印"任务已完成"
                }, System.Threading.Tasks.TaskContinuationOptions.OnlyOnRanToCompletion);

            }
            Interlocked.Decrement(ref runningChecks);
        }
    }
}
