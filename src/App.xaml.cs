/*
 * Configures log4net from log4net.config through an assembly attribute and exposes one shared
 * logger for the application.
 */
using log4net;
using System.Windows;

[assembly: log4net.Config.XmlConfigurator(ConfigFile = "log4net.config")]

namespace LiveDownloadYoutube
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        public static ILog Log = LogManager.GetLogger(typeof(App));
    }
}
