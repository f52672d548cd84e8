/*
 * Describes a three-way connector for the flow diagram. It has OutNo port 0 in the middle and two
 * In1 ports 12 units lower at X 0 and X 40. CreateCtrl builds the Connector control with the
 * Connector command key at (163, 34).
 */
using CDSystem.FlowScheme;
using CDSystem.FlowScheme.Device;
using CDSystem.Parameter;
using ValleVia.Devices;
using System.Windows;
using System.Windows.Controls;

namespace ValleVia.Model
{
    public class ConnectorItem : DeviceItem
    {
        /// <summary>
        /// 用于构建三通连接件
        /// </summary>
        public ConnectorItem()
            : base(BusinessRoleEnum.Connector)

        {
            PortsDic.Add(0, new PortItem(0, new Point(20, 20), PortTypeEnum.OutNo));
            // The two inputs are 40 units apart and symmetric about port 0 at X 20.
            PortsDic.Add(1, new PortItem(1, new Point(0, 20+12), PortTypeEnum.In1));
            PortsDic.Add(2, new PortItem(2, new Point(40, 20 + 12), PortTypeEnum.In1));

            Location = new Point(163, 34);
        }

        public override System.Windows.Controls.UserControl CreateCtrl()
        {
            // The fully qualified type name selects the Devices control.
            ValleVia.Devices.Connector ctrl = new ValleVia.Devices.Connector(CommandKeyEnum.Connector);
            ctrl.Margin = new Thickness()
            {
                Left = this.Location.X,
                Top = this.Location.Y
            };
            ctrl.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            ctrl.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            return ctrl;
        }

    }
}
