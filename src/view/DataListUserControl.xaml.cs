/*
 * Shows the channel list and turns row button clicks into recording actions on per-channel Video
 * objects. Each DataItem gets one Video on first record. Its commands go out through the same
 * CommandFormUserControl event that this control raises for deletes. updateDataCmd takes commands
 * from outside and runs them on the UI thread. They update the licence text or stop recordings,
 * and StopAll stops every channel that has a Video and is marked recording.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using LiveDownloadYoutube.model;
using LiveDownloadYoutube.model.live.vo;
using LiveDownloadYoutube.util;

namespace LiveDownloadYoutube.view
{
    /// <summary>
    /// DataListUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class DataListUserControl : UserControl
    {
        /// <summary>
        /// Only items recorded at least once since this control was created have an entry here.
        /// </summary>
        private Dictionary<DataItem, Video> videos = new Dictionary<DataItem, Video>();

        public DataListUserControl(ref ObservableCollection<DataItem> data)
        {
            InitializeComponent();
            dataList.ItemsSource = data;
        }

        private Video getVideo(DataItem item)
        {
            if (!videos.TryGetValue(item, out Video video))
            {
                video = new Video(item);
                video.CommandFormVideoClass += (sender, dt) => CommandFormUserControl(sender, dt);
                videos[item] = video;
            }
            return video;
        }

        private void Record_Click(object sender, RoutedEventArgs e)
        {
            DataItem item = (DataItem)((FrameworkElement)sender).DataContext;
            // Recording requires a livelink. Otherwise the row shows the localized Not live text
            // and no Video is created.
            if (string.IsNullOrEmpty(item.livelink))
            {
                item.message = ApplicationUtil.Lang("Not live");
                return;
            }
            getVideo(item).Save();
        }

        private void Stop_Click(object sender, RoutedEventArgs e)
        {
            stopVideo((DataItem)((FrameworkElement)sender).DataContext);
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            CommandFormUserControl(this, new LiveDownloadNetEventArgs("DeleteItem", null, ((FrameworkElement)sender).DataContext));
        }

        private void stopVideo(DataItem item)
        {
            // Stops only an item marked recording (liverecordstatus 1) that already has a Video.
            // Null, idle or never-recorded items are ignored.
            if (item != null && item.liverecordstatus == 1 && videos.TryGetValue(item, out Video video))
            {
                video.StopSave();
            }
        }

        public void updateDataCmd(LiveDownloadNetEventArgs dt)
        {
            Dispatcher.Invoke(() =>
            {
                switch (dt.cmd)
                {
                    case "UpdateTrial":
                        GetTrialVo trial = (GetTrialVo)dt.args;
                        // The format string is looked up by its English text. {1:d} prints the
                        // trial end as a short date in the current culture.
                        trialText.Text = string.Format(ApplicationUtil.Lang("Licence: {0} channels until {1:d}"), trial.devices, trial.trial);
                        break;
                    case "UpdateTrialExpired":
                        trialText.Text = ApplicationUtil.Lang("No valid licence");
                        break;
                    case "UpdateItemOffline":
                        // as gives null when args is not a DataItem, and stopVideo ignores null.
                        stopVideo(dt.args as DataItem);
                        break;
                    case "StopAll":
                        foreach (DataItem item in videos.Keys)
                        {
                            stopVideo(item);
                        }
                        break;
                }
            });
        }

        public delegate void CommandFormUserControlHandler(object sender, LiveDownloadNetEventArgs dt);

        public event CommandFormUserControlHandler CommandFormUserControl;
    }
}
