/*
 * A user control with no logic of its own; its content comes entirely from the paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace LoadingControl.Control
{
    /// <summary>
    /// Interaction logic for Block.xaml
    /// </summary>
    public partial class Block : UserControl
    {
        public Block()
        {
            // Builds the element tree declared in Block.xaml.
            InitializeComponent();
        }
    }

}
