/*
 * Hosts the settings panel: its buttons ask the bound view model to save a named section, and the
 * view model's notifications come back here. A "setting" notification collapses the expander for
 * that section, and every notification is then passed on through this control's own event, which
 * also carries the return-to-main-page request.
 */
using System.Windows;
using System.Windows.Controls;
using LiveDownloadYoutube.model;

namespace LiveDownloadYoutube.view
{
    /// <summary>
    /// SettingUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class SettingUserControl : UserControl
    {
        /// <summary>
        /// Created with the control; it is the DataContext and the only source of the notifications
        /// handled below.
        /// </summary>
        private SettingUserControlModel viewModel = new SettingUserControlModel();

        public SettingUserControl()
        {
            InitializeComponent();
            viewModel.CommandFormSettingUserControl += new SettingUserControlModel.CommandFormSettingUserControlModelHandler(SettingUserContrSuccess);
            this.DataContext = viewModel;
        }

        private void SettingUserContrSuccess(object sender, LiveDownloadNetEventArgs dt)
        {
            // Only "setting" commands collapse a section; obj's text picks which one, so "video"
            // closes AbilityVideoExpander and any other text closes none.
            if (dt.cmd == "setting")
            {
                switch (dt.obj.ToString())
                {
                    case "net":
                        AbilityNetExpander.IsExpanded = false;
                        break;
                    case "video":
                        AbilityVideoExpander.IsExpanded = false;
                        break;
                    case "data":
                        AbilityDataExpander.IsExpanded = false;
                        break;
                }
            }
            // Each notification, whatever its cmd, is forwarded unchanged to this control's
            // subscribers.
            CommandFormSettingUserControl(sender, dt);
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button's Tag names the section to save, for example a Tag of "net".
            viewModel.saveSetting(((Button)sender).Tag.ToString());
        }

        private void ReturnMainPage_Click(object sender, RoutedEventArgs e)
        {
            // Raised directly, not through the view model, with a null sender and this control as
            // obj.
            CommandFormSettingUserControl(null, new LiveDownloadNetEventArgs("setting", this));
        }

        public delegate void CommandFormSettingUserControlHandler(object sender, LiveDownloadNetEventArgs dt);

        public event CommandFormSettingUserControlHandler CommandFormSettingUserControl;
    }
}
