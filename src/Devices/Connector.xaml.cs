/*
 * A clickable control that holds a fixed command key, shows a hand cursor and a "Mixer" tooltip,
 * and can start or stop the "Storyboard1" storyboard from its own resources.
 */
using CDSystem.FlowScheme;
using CDSystem.FlowScheme.PanelBase;
using CDSystem.Parameter;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace ValleVia.Devices
{
    /// <summary>
    /// Connector.xaml 的交互逻辑
    /// </summary>
    public partial class Connector : UserControl, ICommandKey
    {
        private CommandKeyEnum _cmd;
        public Connector(CommandKeyEnum cmdKey)
        {
            InitializeComponent();
            _cmd = cmdKey;
            this.ToolTip = "Mixer";
            this.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// The storyboard is looked up and cast on every call. If the key is missing or the
        /// resource is not a Storyboard, the call throws.
        /// </summary>
        public void StartMix()
        {
            ((Storyboard)(this.Resources["Storyboard1"])).Begin();
        }
        public CommandKeyEnum Command
        {
            get { return _cmd; }
        }

        /// <summary>
        /// Stops the same resource storyboard that StartMix begins.
        /// </summary>
        public void StopMix()
        {
            ((Storyboard)(this.Resources["Storyboard1"])).Stop();
        }
    }
}
