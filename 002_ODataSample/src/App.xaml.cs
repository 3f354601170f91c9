using System.Windows;
using Microsoft.Phone.Controls;

namespace ODataSample
{
    public partial class App : Application
    {
        // The customers every page works on, loaded once from the service.
        public static MainViewModel ViewModel { get; private set; }

        public PhoneApplicationFrame RootFrame { get; private set; }

        public App()
        {
            ViewModel = new MainViewModel();
            InitializeComponent();
            RootFrame = new PhoneApplicationFrame();
            RootFrame.Navigated += (sender, e) => RootVisual = RootFrame;
        }
    }
}
