// Stand-in for the CDSystem host program's device controls: each is a plain grey box of the
// device's size, with none of the host's drawing.
using CDSystem.FlowScheme.PanelBase;
using CDSystem.Parameter;
using System.Windows.Controls;
using System.Windows.Media;

namespace CDSystem.FlowScheme.Device
{
    public abstract class PlaceholderControl : UserControl
    {
        protected PlaceholderControl(double width, double height, object toolTip)
        {
            Width = width;
            Height = height;
            Background = Brushes.LightGray;
            ToolTip = toolTip;
        }
    }

    public class Pump : PlaceholderControl, ICommandKey
    {
        private readonly CommandKeyEnum _cmd;

        public Pump(BusinessRoleEnum role, CommandKeyEnum cmd)
            : base(40, 40, role)
        {
            _cmd = cmd;
        }

        public CommandKeyEnum Command
        {
            get { return _cmd; }
        }
    }

    public class BufferValve : PlaceholderControl
    {
        public BufferValve(int portNum, BusinessRoleEnum role)
            : base(80, 80, role)
        {
        }
    }

    public class FourPortsValve : PlaceholderControl, ICommandKey
    {
        private readonly CommandKeyEnum _cmd;

        public FourPortsValve(CommandKeyEnum cmd)
            : base(98, 98, cmd)
        {
            _cmd = cmd;
        }

        public CommandKeyEnum Command
        {
            get { return _cmd; }
        }
    }

    public class ConnectCtl : PlaceholderControl
    {
        public ConnectCtl()
            : base(50, 24, "Connect")
        {
        }
    }
}

namespace CDSystem.FlowScheme.ColumnDirectCtrl
{
    public class ColCtl : Device.PlaceholderControl
    {
        public ColCtl()
            : base(40, 130, "Column")
        {
        }
    }

    public class UpDownValveCtl : Device.PlaceholderControl
    {
        public UpDownValveCtl(BusinessRoleEnum role)
            : base(100, 100, role)
        {
        }
    }
}
