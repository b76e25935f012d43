/*
 * Builds its dialog in code rather than XAML: a window that cannot be resized, sized to its
 * content and centred on the recorder's main window, holding two wrapping resource texts and an OK
 * button that closes it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Tells the user that the recorder could not connect to PowerPoint, and what to do about it.
    /// </summary>
    public class PowerPointConnectionFailure : Window
    {
        public PowerPointConnectionFailure()
        {
            Title = Properties.Resources.Recording_PowerPointFailed_Title;
            Owner = App.Instance?.MainWindow;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;

            // IsDefault lets Enter press this button; right alignment puts it at the panel's right
            // edge, under the texts.
            var ok = new Button { Content = Properties.Resources.Recording_DialogOK, IsDefault = true, MinWidth = 80, HorizontalAlignment = HorizontalAlignment.Right };
            ok.Click += (s, e) => Close();

            // MaxWidth caps the panel at 420, so the texts wrap there instead of widening the
            // window that SizeToContent fits around them.
            var panel = new StackPanel { Margin = new Thickness(16), MaxWidth = 420 };
            panel.Children.Add(new TextBlock { Text = Properties.Resources.Recording_PowerPointFailed_Detail, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 8) });
            panel.Children.Add(new TextBlock { Text = Properties.Resources.Recording_PowerPointFailed_MoreInformation, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 12) });
            panel.Children.Add(ok);
            Content = panel;
        }
    }
}
