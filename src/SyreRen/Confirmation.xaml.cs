/*
 * Asks whether one release should be downloaded again, optionally with to-all answers for a batch,
 * and exposes the answer through RESPONSE once the window has closed.
 */
using System.Windows;
using System.Windows.Input;

namespace SyreRen
{
    /// <summary>
    /// Asks whether a release that is already downloaded is to be downloaded again.
    /// </summary>
    public partial class Confirmation : Window
    {
        /// <summary>
        /// No is the answer when the window closes without any button being clicked.
        /// </summary>
        private ConfirmationResponse response = ConfirmationResponse.No;

        public ConfirmationResponse RESPONSE
        {
            get { return response; }
        }

        public Confirmation(string packageName, bool showToAllButtons)
        {
            InitializeComponent();
            MouseDown += Window_MouseDown;
            ConfirmationTitle.Text = Constants.MESSAGEBOX_TITLE;
            ConfirmationMsg.Text = packageName + " is already downloaded. Do you want to download it again?";
            // Without the to-all buttons, only Yes and No can be answered.
            if (!showToAllButtons)
            {
                YesToAllBtn.Visibility = Visibility.Collapsed;
                NoToAllBtn.Visibility = Visibility.Collapsed;
            }
            NoBtn.Focus();
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                DragMove();
        }

        /// <summary>
        /// Every button routes here, so the answer is stored and logged before the window closes
        /// and the code that showed it reads RESPONSE.
        /// </summary>
        private void Answer(ConfirmationResponse answer)
        {
            response = answer;
            Logger.WriteToLog("Download again: " + answer);
            Close();
        }

        private void YesBtn_Click(object sender, RoutedEventArgs e)
        {
            Answer(ConfirmationResponse.Yes);
        }

        private void YesToAllBtn_Click(object sender, RoutedEventArgs e)
        {
            Answer(ConfirmationResponse.YesToAll);
        }

        private void NoBtn_Click(object sender, RoutedEventArgs e)
        {
            Answer(ConfirmationResponse.No);
        }

        private void NoToAllBtn_Click(object sender, RoutedEventArgs e)
        {
            Answer(ConfirmationResponse.NoToAll);
        }
    }
}
