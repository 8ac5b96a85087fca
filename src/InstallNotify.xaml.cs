/*
 * Shows an install prompt that counts down from 30 seconds and then closes itself. The timer
 * starts when the window loads. After the window closes, callers read the two flags to learn
 * whether the user chose postpone or install now; both stay false if the countdown runs out.
 */
using System;

using System.Windows;
using System.Windows.Controls;

namespace downloadManager
{
    /// <summary>
    /// Interaction logic for InstallNotify.xaml
    /// </summary>
    public partial class InstallNotify : Window
    {
        private bool bPostponeBtnClicked = false;
        private bool bInstallNowBtnClicked = false;
        /// <summary>
        /// Seconds shown on the first tick. The label reads 30 down to 0, and the window closes on
        /// the tick that takes this to -1, about 31 seconds after loading.
        /// </summary>
        private int totaltime = 30;

        /// <summary>
        /// Runs on the window's dispatcher, so Tick can set the label directly.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
        public InstallNotify()
        {
            InitializeComponent();
        }


        #region properties

        public bool ISPOSTPONECLICKED
        {
            get { return bPostponeBtnClicked; }
        }

        public bool ISINSTALLNOWCLICKED
        {
            get { return bInstallNowBtnClicked; }
        }

        #endregion

        #region Events

        private void InstallNotifyLoaded(object sender, RoutedEventArgs e)
        {

            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
            dispatcherTimer.Start();
        }



        void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            TimeLeftInSecs.Content = totaltime.ToString();
            totaltime--;

            if (totaltime < 0)
            {
                // Stop the Timer
                dispatcherTimer.Stop();

                this.Close();
            }
        }


        private void PostponeBtnClicked(object sender, RoutedEventArgs e)
        {
            bPostponeBtnClicked = true;
            dispatcherTimer.Stop();

            this.Close();
        }

        private void InstallNowClicked(object sender, RoutedEventArgs e)
        {

            bInstallNowBtnClicked = true;
            dispatcherTimer.Stop();

            this.Close();
        }
        #endregion
    }
}
