/*
 * Code-behind for a user control whose only behavior is loading its XAML-defined content in the
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Todo.Views
{
    public partial class ApplicationHeaderControl : UserControl
    {
        public ApplicationHeaderControl()
        {
            InitializeComponent();
        }
    }
}
