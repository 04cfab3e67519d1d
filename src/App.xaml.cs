using System.Windows;
using System.Windows.Threading;

namespace CsImageOCR
{
    /// <summary>
    /// App.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            Settings.LoadSettingsData();
            base.OnStartup(e);
        }
    }
}
