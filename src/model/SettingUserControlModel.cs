/*
 * Gives the settings view its own copy of the stored settings and writes edits back on save. The
 * copy is made by a JSON round trip, so edits in the view leave the cached settings untouched
 * until saveSetting runs.
 */
using LiveDownloadYoutube.util;
using Newtonsoft.Json;

namespace LiveDownloadYoutube.model
{
    public class SettingUserControlModel : ViewModelBase
    {
        public delegate void CommandFormSettingUserControlModelHandler(object sender, LiveDownloadNetEventArgs dt);
        public event CommandFormSettingUserControlModelHandler CommandFormSettingUserControl;

        private SettingUserControlDataItem _setting = JsonConvert.DeserializeObject<SettingUserControlDataItem>(JsonConvert.SerializeObject(Setting.getSetting()));
        public SettingUserControlDataItem setting { get => _setting; set => SetProperty(ref _setting, value); }

        /// <summary>
        /// 保存设置，section是data、video或net
        /// </summary>
        public void saveSetting(string section)
        {
            // Saving passes another JSON copy, so later edits in the view do not alter the stored
            // object. The event then carries setting as cmd and section in obj.
            Setting.saveSetting(JsonConvert.DeserializeObject<SettingUserControlDataItem>(JsonConvert.SerializeObject(setting)));
            CommandFormSettingUserControl?.Invoke(this, new LiveDownloadNetEventArgs("setting", section));
        }
    }
}
