/*
 * Holds one channel's state as a model whose setters all store through SetProperty from
 * ViewModelBase. The same object carries fields serialized with Newtonsoft.Json and runtime
 * handles excluded from it: two timers and the recording process. LiveSaveClass fills process and
 * fid when it starts a recording. DataListUserControl reads livelink and liverecordstatus to
 * decide whether a recording may start or be stopped, and uses items as keys for its Video
 * objects.
 */
using LiveDownloadYoutube.model.live.vo;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Timers;

namespace LiveDownloadYoutube.model
{
    public class DataItem : ViewModelBase
    {
        private string _id;
        private string _nickname;
        private string _title;
        private string _link;
        private string _avatarThumb;
        private string _secUid;
        private string _uniqueId;
        private string _roomId;
        private string _onlineusers;
        private string _runtime;
        private string _message;
        private string _ProcessInfo;
        private string _size;
        private string _livelink;
        private bool _verified;
        private bool _isAutoSave;
        private bool _IsAudio;
        private bool _IsMute;
        /// <summary>
        /// New items start with recording allowed; this is the only field with a non-default
        /// initial value.
        /// </summary>
        private bool _IsAllowRecord = true;
        private int _fid;
        /// <summary>
        /// DataListUserControl treats 1 as a recording in progress and stops a recording only then.
        /// </summary>
        private int _liverecordstatus;
        private int _livestatus;
        private int _videos;
        private int _isStopVideoSave;
        private int _Trys;
        private int _AutoWatchRetrys;
        private int _status;
        private int _isStopForUser;
        private int _RecordUpdateType;
        private DateTime _liverecordtime;
        private DateTime _TrysTime;
        /// <summary>
        /// Four named link slots, each with its own url and curr flag.
        /// </summary>
        private LiveLinks _livelinks;
        /// <summary>
        /// These three runtime handles are marked JsonIgnore below. They are left out of serialized
        /// items and stay null after deserialization.
        /// </summary>
        private Timer _timer;
        private Timer _WatchTimer;
        private Process _process;
        public string id { get => _id; set => SetProperty(ref _id, value); }
        public string nickname { get => _nickname; set => SetProperty(ref _nickname, value); }
        public string title { get => _title; set => SetProperty(ref _title, value); }
        public string link { get => _link; set => SetProperty(ref _link, value); }
        public string avatarThumb { get => _avatarThumb; set => SetProperty(ref _avatarThumb, value); }
        public string secUid { get => _secUid; set => SetProperty(ref _secUid, value); }
        public string uniqueId { get => _uniqueId; set => SetProperty(ref _uniqueId, value); }
        public string roomId { get => _roomId; set => SetProperty(ref _roomId, value); }
        public string onlineusers { get => _onlineusers; set => SetProperty(ref _onlineusers, value); }
        public string runtime { get => _runtime; set => SetProperty(ref _runtime, value); }
        /// <summary>
        /// Status text for the user, such as the localized "Not live" set when recording is
        /// requested without a livelink.
        /// </summary>
        public string message { get => _message; set => SetProperty(ref _message, value); }
        public string ProcessInfo { get => _ProcessInfo; set => SetProperty(ref _ProcessInfo, value); }
        public string size { get => _size; set => SetProperty(ref _size, value); }
        /// <summary>
        /// Stream address that ffmpeg reads with -i. A null or empty value makes Record_Click stop
        /// before any process starts.
        /// </summary>
        public string livelink { get => _livelink; set => SetProperty(ref _livelink, value); }
        public bool verified { get => _verified; set => SetProperty(ref _verified, value); }
        public bool isAutoSave { get => _isAutoSave; set => SetProperty(ref _isAutoSave, value); }
        public bool IsAudio { get => _IsAudio; set => SetProperty(ref _IsAudio, value); }
        public bool IsMute { get => _IsMute; set => SetProperty(ref _IsMute, value); }
        public bool IsAllowRecord { get => _IsAllowRecord; set => SetProperty(ref _IsAllowRecord, value); }
        /// <summary>
        /// Set to the ffmpeg process id when a recording starts. The default 0 is a pid that
        /// getActiveProcessId reports as not running.
        /// </summary>
        public int fid { get => _fid; set => SetProperty(ref _fid, value); }
        public int liverecordstatus { get => _liverecordstatus; set => SetProperty(ref _liverecordstatus, value); }
        public int livestatus { get => _livestatus; set => SetProperty(ref _livestatus, value); }
        public int videos { get => _videos; set => SetProperty(ref _videos, value); }
        public int isStopVideoSave { get => _isStopVideoSave; set => SetProperty(ref _isStopVideoSave, value); }
        public int Trys { get => _Trys; set => SetProperty(ref _Trys, value); }
        public int AutoWatchRetrys { get => _AutoWatchRetrys; set => SetProperty(ref _AutoWatchRetrys, value); }
        public int status { get => _status; set => SetProperty(ref _status, value); }
        public int isStopForUser { get => _isStopForUser; set => SetProperty(ref _isStopForUser, value); }
        public int RecordUpdateType { get => _RecordUpdateType; set => SetProperty(ref _RecordUpdateType, value); }
        public DateTime liverecordtime { get => _liverecordtime; set => SetProperty(ref _liverecordtime, value); }
        public DateTime TrysTime { get => _TrysTime; set => SetProperty(ref _TrysTime, value); }
        public LiveLinks livelinks { get => _livelinks; set => SetProperty(ref _livelinks, value); }
        [JsonIgnore]
        public Timer timer { get => _timer; set => SetProperty(ref _timer, value); }
        [JsonIgnore]
        public Timer WatchTimer { get => _WatchTimer; set => SetProperty(ref _WatchTimer, value); }
        [JsonIgnore]
        public Process process { get => _process; set => SetProperty(ref _process, value); }
    }
}
