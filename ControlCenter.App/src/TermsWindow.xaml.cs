/*
 * Shows a window whose only code-behind action is closing it from its close button.
 */
using System.Windows;

namespace ControlCenter.App;

public partial class TermsWindow : Window
{
    public TermsWindow()
    {
        InitializeComponent();
    }

    private void CloseButton_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }
}
