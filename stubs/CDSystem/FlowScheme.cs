// Stand-in for the CDSystem host program's flow-scheme base types: ports, lines, the device-item
// base and the pipe.
using CDSystem.Parameter;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace CDSystem.FlowScheme.PanelBase
{
    /// <summary>
    /// A device control that tells the host which command key it stands for.
    /// </summary>
    public interface ICommandKey
    {
        CommandKeyEnum Command { get; }
    }
}

namespace CDSystem.FlowScheme
{
    public enum PortTypeEnum
    {
        In1,
        OutNo,
    }

    public class PortItem
    {
        public PortItem(int number, Point position, PortTypeEnum type)
        {
            Position = position;
        }

        /// <summary>
        /// Position relative to the device's top-left corner.
        /// </summary>
        public Point Position { get; private set; }
    }

    public struct LineStruct
    {
        public Point Start { get; set; }
        public Point End { get; set; }
    }

    /// <summary>
    /// A device of the scheme: its ports, where it stands, and the lines that each valve position
    /// joins.
    /// </summary>
    public abstract class DeviceItem
    {
        private UserControl _control;

        protected DeviceItem(BusinessRoleEnum role)
        {
            Role = role;
            PortsDic = new Dictionary<int, PortItem>();
        }

        public BusinessRoleEnum Role { get; private set; }

        public Point Location { get; protected set; }

        public Dictionary<int, PortItem> PortsDic { get; private set; }

        public PortItem this[int port]
        {
            get { return PortsDic[port]; }
        }

        /// <summary>
        /// The device's control, made once, so that every caller gets the same one.
        /// </summary>
        public UserControl Control
        {
            get
            {
                if (_control == null) _control = CreateCtrl();
                return _control;
            }
        }

        public virtual List<LineStruct> GetLinesData(object param)
        {
            return new List<LineStruct>();
        }

        public abstract UserControl CreateCtrl();
    }

    /// <summary>
    /// A pipe drawn through its points; it turns blue while it carries flow.
    /// </summary>
    public class CustomPipe : Decorator
    {
        private readonly Polyline _line = new Polyline() { Stroke = Brushes.Gray, StrokeThickness = 3 };
        private bool _isFlowing;

        public CustomPipe()
        {
            Child = _line;
        }

        public PointCollection Points
        {
            get { return _line.Points; }
            set { _line.Points = value; }
        }

        public bool IsFlowing
        {
            get { return _isFlowing; }
            set
            {
                _isFlowing = value;
                _line.Stroke = value ? Brushes.DodgerBlue : Brushes.Gray;
            }
        }
    }
}

namespace CDSystem.FlowScheme.Model
{
    /// <summary>
    /// A sensor cell's reading, shown at a fixed place of the scheme.
    /// </summary>
    public class SensorItem
    {
        private readonly UserControl _ctrl;

        public SensorItem(SignalEnum signal, double x, double y)
        {
            _ctrl = new UserControl()
            {
                Margin = new Thickness() { Left = x, Top = y },
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
                ToolTip = signal.ToString()
            };
        }

        public string TextContent
        {
            set { _ctrl.Content = value; }
        }

        public UserControl CreateCtrl()
        {
            return _ctrl;
        }
    }
}
