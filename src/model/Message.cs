/*
 * Holds the state of one UI notification as bindable properties. Each setter goes through
 * SetProperty from ViewModelBase, so bound views are told of changes.
 */
using System.Timers;

namespace LiveDownloadYoutube.model
{
    public class Message : ViewModelBase
    {
        private bool _show = false;
        private string _title;
        private string _body;
        private string _link;
        private bool _islink = false;
        private bool _canclose = true;
        private int _type = 0;
        private int _sec = 0;
        private int _timesec = 0;
        /// <summary>
        /// System.Timers.Timer, because the file imports System.Timers; the timer property below
        /// reads and writes this same field.
        /// </summary>
        public Timer _timer = null;
        public bool show { get => _show; set => SetProperty(ref _show, value); }
        public bool islink { get => _islink; set => SetProperty(ref _islink, value); }
        public bool canclose { get => _canclose; set => SetProperty(ref _canclose, value); }
        public string title { get => _title; set => SetProperty(ref _title, value); }
        public string body { get => _body; set => SetProperty(ref _body, value); }
        /// <summary>
        /// islink is set before the link is stored, and it is true only for a non-null, non-empty
        /// value, so clearing the link also clears the flag.
        /// </summary>
        public string link { get => _link; set { islink = value != null && value != ""; SetProperty(ref _link, value); } }
        
        public int type { get => _type; set => SetProperty(ref _type, value); }
        public int timesec { get => _timesec; set => SetProperty(ref _timesec, value); }
        public int sec { get => _sec; set => SetProperty(ref _sec, value); }
        public Timer timer { get => _timer; set => SetProperty(ref _timer, value); }
    }
}
