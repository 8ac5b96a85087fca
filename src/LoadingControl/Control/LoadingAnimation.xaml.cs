using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace LoadingControl.Control
{
    /// <summary>
    /// Loading Animation class.
    /// </summary>
    public partial class LoadingAnimation : UserControl
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public LoadingAnimation()
        {
            // Loads the control's XAML markup; without this call the control shows nothing and its
            // named elements stay null.
            this.InitializeComponent();
        }
    }

}
