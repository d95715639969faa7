using System.Reflection;
using System.Windows;
using Access_Connections.Resource;

namespace Access_Connections
{
    /// <summary>
    /// The program's name and version: the splash at start and the About box.
    /// </summary>
    public partial class AboutScreen : Window
    {
        /// <summary>
        /// Shows the program's name and the version of this assembly.
        /// </summary>
        public AboutScreen()
        {
            InitializeComponent();
            tbVersion.Text = string.Format(AccessConnectionsResource.VERSION, Assembly.GetExecutingAssembly().GetName().Version);
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
