using System.Windows;

namespace Access_Connections
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The command line arguments of this start; empty, never null, when there are none.
        /// Window1's constructor and OnMainWindowLoaded read it.
        /// </summary>
        public static string[] CommandLineArgs = new string[0];

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            CommandLineArgs = e.Args ?? new string[0];
        }
    }
}
