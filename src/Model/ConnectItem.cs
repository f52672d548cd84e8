/*
 * Describes a fitting with two In1 ports along one edge and an OutNo port 0 between them.
 * CreateCtrl builds a ConnectCtl control turned half a turn.
 */
using CDSystem.FlowScheme;
using CDSystem.FlowScheme.Device;
using CDSystem.Parameter;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ValleVia.Model
{
    public class ConnectItem : DeviceItem
    {
        public ConnectItem()
            : base(BusinessRoleEnum.DirectColumn)

        {
            PortsDic.Add(1, new PortItem(1, new Point(2, 22), PortTypeEnum.In1));
            // The two inputs are 46 units apart at Y 22, with port 0 centred between them at X 25.
            PortsDic.Add(2, new PortItem(2, new Point(2+46, 22), PortTypeEnum.In1));
            PortsDic.Add(0, new PortItem(0, new Point(25, 2), PortTypeEnum.OutNo));

            Location = new Point(125, 2);
        }

        public override System.Windows.Controls.UserControl CreateCtrl()
        {
            ConnectCtl ctrl = new ConnectCtl();
            ctrl.Margin = new Thickness()
            {
                Left = this.Location.X,
                Top = this.Location.Y
            };
            ctrl.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            ctrl.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            // The 180-degree RenderTransform turns around the control's top-left corner, so the
            // drawing extends up and left of the Margin point; layout is not affected.
            ctrl.RenderTransform = new RotateTransform(180.0);
            return ctrl;
        }
    }
}
