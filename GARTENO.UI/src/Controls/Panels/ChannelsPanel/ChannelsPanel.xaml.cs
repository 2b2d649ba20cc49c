/*
 * Keeps this control's two scroll viewers, scrollInput and scrollOutput, at matching vertical and
 * horizontal offsets through one shared ScrollChanged handler.
 */
using System.Windows.Controls;

namespace GARTENO.UI.Controls.Panels.ChannelsPanel
{
    /// <summary>
    /// Interaction logic for ChannelsPanel.xaml
    /// </summary>
    public partial class ChannelsPanel : UserControl
    {
        public ChannelsPanel()
        {
            InitializeComponent();
        }

        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Any sender other than scrollInput is treated as scrollOutput, so offsets are always
            // copied to the viewer that did not scroll.
            if (sender == scrollInput)
            {
                scrollOutput.ScrollToVerticalOffset(e.VerticalOffset);
                scrollOutput.ScrollToHorizontalOffset(e.HorizontalOffset);
            }
            else
            {
                scrollInput.ScrollToVerticalOffset(e.VerticalOffset);
                scrollInput.ScrollToHorizontalOffset(e.HorizontalOffset);
            }
        }
    }
}
