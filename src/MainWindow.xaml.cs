/*
 * Hosts the main window, which switches its content area between the channel tabs and the settings
 * view. It drives three overlay panels through bindable models: adding a channel, entering a
 * licence and showing messages. The licence check runs once at startup and again after each
 * authorization request. Its result either passes the trial data to the tabs or marks them expired
 * and opens the licence panel. The tabs report back through string commands, which are moved onto
 * the UI thread before they change the panels, and closing the window sends StopAll to the tabs.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Navigation;
using LiveDownloadYoutube.model;
using LiveDownloadYoutube.model.live.vo;
using LiveDownloadYoutube.stubs;
using LiveDownloadYoutube.view;

namespace LiveDownloadYoutube
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        private ObservableCollection<DataItem> datas = new ObservableCollection<DataItem>();
        private WebTabsUserControl webTabs;
        private SettingUserControl settingUserControl = new SettingUserControl();
        private NewResourceModel newResource = new NewResourceModel();
        private SoftAuthorizationModel authorization = new SoftAuthorizationModel();
        private Message message = new Message();
        /// <summary>
        /// Last trial accepted by checkTrial, which Add_Click reads. It stays null until a valid
        /// trial arrives, and a later invalid result does not clear it.
        /// </summary>
        private GetTrialVo trialData;

        public MainWindow()
        {
            InitializeComponent();
            // Created before checkTrial runs at the end of the constructor, because checkTrial
            // calls into it. A command raised during initData is not received here, since the
            // handler is attached afterwards.
            webTabs = new WebTabsUserControl(ref datas);
            webTabs.initData();
            webTabs.CommandFormWebTabsUserControl += new WebTabsUserControl.CommandFormWebTabsUserControlHandler(CommandFormWebTabsUserControlHandler);
            settingUserControl.CommandFormSettingUserControl += new SettingUserControl.CommandFormSettingUserControlHandler(CommandFormSettingUserControlHandler);
            mainContent.Content = webTabs;
            addPanel.DataContext = newResource;
            authPanel.DataContext = authorization;
            messagePanel.DataContext = message;
            // getTrial is called directly in the constructor, so construction waits for its
            // result.
            checkTrial(LicenceServer.getTrial());
        }

        /// <summary>
        /// 授权有效时开始检查频道，否则打开授权窗口
        /// </summary>
        private bool checkTrial(GetTrialVo trial)
        {
            // A trial counts only if it is non-null and its end lies after the local current time.
            // For example, an end of yesterday sets verify false, calls expired on the tabs and
            // leaves trialData unchanged.
            authorization.verify = trial != null && trial.trial > DateTime.Now;
            if (authorization.verify)
            {
                trialData = trial;
                webTabs.trial(trial);
            }
            else
            {
                webTabs.expired();
            }
            // The licence panel shows exactly when verification failed, so a successful authorize
            // also closes it.
            authorization.show = !authorization.verify;
            return authorization.verify;
        }

        private void CommandFormWebTabsUserControlHandler(object sender, LiveDownloadNetEventArgs dt)
        {
            // Commands may arrive from other threads, so the whole switch runs through
            // Dispatcher.Invoke, which blocks the sender until the UI thread has handled it.
            // Unknown commands are ignored.
            Dispatcher.Invoke(() =>
            {
                switch (dt.cmd)
                {
                    case "warn":
                        // For warn, args must already be a msgInfo.
                        showMessage((msgInfo)dt.args);
                        break;
                    case "LivingNotify":
                        // The message text is args followed by " is live".
                        showMessage(new msgInfo(dt.args + " is live", "", null, 10, true));
                        break;
                    // Success resets the add panel to empty and closed, so the next open starts
                    // blank. Failure keeps the panel open with the typed link and shows a message.
                    case "AddResourceSuccess":
                        newResource.show = false;
                        newResource.link = "";
                        newResource.message = "";
                        newResource.loading = false;
                        break;
                    case "AddResourceFail":
                        newResource.message = "The channel was not added";
                        newResource.loading = false;
                        break;
                }
            });
        }

        private void CommandFormSettingUserControlHandler(object sender, LiveDownloadNetEventArgs dt)
        {
            // Returns to the tabs only for a setting command whose obj is this window's own
            // settings control. Any other command is ignored.
            if (dt.cmd == "setting" && dt.obj == settingUserControl)
            {
                mainContent.Content = webTabs;
            }
        }

        /// <summary>
        /// Replaces whatever message is showing, and stops the old countdown first so it cannot
        /// hide the new message early. timesec counts sec down once per second, so a sec of 10
        /// hides the panel on the tenth tick. A sec of zero or less leaves the message up until it
        /// is closed or replaced.
        /// </summary>
        private void showMessage(msgInfo info)
        {
            message.timer?.Stop();
            message.title = info.title;
            message.body = info.body;
            message.link = info.link;
            message.canclose = info.canclose;
            message.sec = info.sec;
            message.timesec = info.sec;
            message.show = true;
            if (info.sec > 0)
            {
                message.timer = new System.Timers.Timer(1000);
                // Elapsed runs on a thread-pool thread, so the countdown and hiding are marshalled
                // to the UI thread, where the bound message lives.
                message.timer.Elapsed += (sender, e) => Dispatcher.Invoke(() =>
                {
                    if (--message.timesec <= 0)
                    {
                        message.timer.Stop();
                        message.show = false;
                    }
                });
                message.timer.Start();
            }
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            // Adding needs a trial that has not ended. Otherwise the licence panel opens instead
            // of the add panel.
            if (trialData == null || trialData.trial < DateTime.Now)
            {
                authorization.show = true;
                return;
            }
            newResource.show = true;
        }

        private void AddSubmit_Click(object sender, RoutedEventArgs e)
        {
            newResource.message = "";
            // loading stays true until the tabs answer with AddResourceSuccess or AddResourceFail.
            newResource.loading = true;
            webTabs.addData(newResource);
        }

        private void AddCancel_Click(object sender, RoutedEventArgs e)
        {
            newResource.show = false;
        }

        private void Authorize_Click(object sender, RoutedEventArgs e)
        {
            authorization.loading = true;
            string secretType = authorization.secretType;
            string secret = authorization.secret;
            // The two values are copied to locals on the UI thread before the request runs on the
            // thread pool. The continuation returns to the UI thread to apply the result.
            Task.Run(() => LicenceServer.authorize(secretType, secret)).ContinueWith(t => Dispatcher.Invoke(() =>
            {
                authorization.loading = false;
                // checkTrial both applies the returned trial and reports whether it is valid. A
                // null or ended trial leaves the panel open with the refusal text.
                authorization.message = checkTrial(t.Result) ? "" : "The licence was refused";
            }));
        }

        private void AuthClose_Click(object sender, RoutedEventArgs e)
        {
            authorization.show = false;
        }

        private void CloseMessage_Click(object sender, RoutedEventArgs e)
        {
            message.timer?.Stop();
            message.show = false;
        }

        private void Link_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // UseShellExecute lets the link open in the system's default handler instead of being
            // started as an executable path.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
        }

        private void Setting_Click(object sender, RoutedEventArgs e)
        {
            mainContent.Content = settingUserControl;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Asks the tabs to stop every recording before the window closes. Closing is not
            // cancelled.
            webTabs.RunTaskCmd("StopAll");
        }
    }
}
