/*
 * Code-behind of a tip dialog that can be dragged by pressing the left mouse button on it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Galvivel.Windows.Upgrade
{
    /// <summary>
    /// Interaction logic for TipWindow.xaml
    /// </summary>
    public partial class TipWindow
    {
        public TipWindow()
        {
            InitializeComponent();
        }

        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button down, which this handler's event guarantees.
            DragMove();
        }

        private void BtnOK_Click(object sender, MouseButtonEventArgs e)
        {
            System.Console.WriteLine("BtnOK_Click");
        }
    }
}
