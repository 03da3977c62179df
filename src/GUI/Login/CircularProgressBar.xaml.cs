/*
 * Code-behind for a progress-indicator user control. Its static constructor lowers the default
 * frame rate of every animation timeline to 30.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace QLLinhKien.GUI.Login
{
    /// <summary>
    /// Interaction logic for CircularProgressBar.xaml
    /// </summary>
    public partial class CircularProgressBar : UserControl
    {
        /// <summary>
        /// This runs once, before the first instance is created. Because the metadata is overridden
        /// on Timeline itself, the new default applies to all timelines in the process, not only
        /// this control's.
        /// </summary>
        static CircularProgressBar()
        {
            Timeline.DesiredFrameRateProperty.OverrideMetadata(
            typeof(Timeline), new FrameworkPropertyMetadata { DefaultValue = 30 });
        }
        public CircularProgressBar()
        {
            InitializeComponent();
        }

    }
}
