/*
 * Passes calls from its host to a WebTabsUserControlModel and relays the model's events outward
 * through its own event. The item collection given to the constructor is shared with the model.
 * initData must run before addData, RunTaskCmd, trial or expired, because Model stays null until
 * then.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using LiveDownloadYoutube.model;
using LiveDownloadYoutube.model.live.vo;

namespace LiveDownloadYoutube.view
{
    /// <summary>
    /// WebTabsUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class WebTabsUserControl : UserControl
    {
        private ObservableCollection<DataItem> Datas;

        private WebTabsUserControlModel Model;

        private int TabCount { get; set; }

        public WebTabsUserControl(ref ObservableCollection<DataItem> data)
        {
            InitializeComponent();
            this.Datas = data;
        }

        public void addData(NewResourceModel data)
        {
            // The model call runs on a worker thread, so this event fires off the UI thread.
            // Afterwards, data.verify chooses between AddResourceSuccess and AddResourceFail.
            Task.Run(() =>
            {
                Model.addData(ref data);
                if (data.verify)
                {
                    CommandFormWebTabsUserControl(null, new LiveDownloadNetEventArgs("AddResourceSuccess", null));
                }
                else
                {
                    CommandFormWebTabsUserControl(null, new LiveDownloadNetEventArgs("AddResourceFail", null));
                }
            });
        }
        public void RunTaskCmd(string cmd)
        {
            Model.RunTaskCmd(cmd);
        }

        public void initData()
        {
            Model = new WebTabsUserControlModel(ref Datas);
            // Subscribing before Model.initData lets any event raised during initialisation reach
            // UserContrHandler.
            Model.CommandFormWebTabsUserControl += new WebTabsUserControlModel.CommandFormWebTabsUserControlModelHandler(UserContrHandler);
            Model.initData();
            this.DataContext = Model;
        }

        public void trial(GetTrialVo trial)
        {
            Model.trial(trial);
        }

        public void expired()
        {
            Model.expired();
        }

        private void UserContrHandler(object sender, LiveDownloadNetEventArgs dt)
        {
            // RefreshTab carries the tab count as a boxed int in args. Every command, including
            // this one, is then forwarded unchanged.
            if (dt.cmd == "RefreshTab")
            {
                TabCount = (int)dt.args;
            }
            CommandFormWebTabsUserControl(sender, dt);
        }

        public delegate void CommandFormWebTabsUserControlHandler(object sender, LiveDownloadNetEventArgs dt);

        public event CommandFormWebTabsUserControlHandler CommandFormWebTabsUserControl;

    }
}
