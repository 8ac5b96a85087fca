using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace SyreRen
{
    /// <summary>
    /// Product name, version and copyright. The main window shows the same instance again and again, so it hides
    /// instead of closing.
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
            MouseDown += Window_MouseDown;
            ProductNameText.Text = Constants.TITLE;
            VersionText.Text = string.Format("Version {0}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
            CopyrightText.Text = Constants.DWMCOPYRIGHT;
        }

        /// <summary>
        /// A left-button drag anywhere on the window moves it.
        /// </summary>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                DragMove();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Every close, including the one from the OK button, is turned into a hide. That keeps the
        /// one instance reusable for later ShowDialog calls.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // ShowDialog returns once the window is hidden; the next ShowDialog shows it again.
            e.Cancel = true;
            Hide();
        }
    }
}
