/*
 * Describes a pump with a single In1 port at its origin, placed by role. CreateCtrl builds a Pump
 * control whose command key is KPump for the KPump role and A1Pump for every other role.
 */
using CDSystem.Common;
using CDSystem.FlowScheme;
using CDSystem.FlowScheme.Device;
using CDSystem.Parameter;
using System.Windows;
using System.Windows.Controls;

namespace ValleVia.Model
{
    public class PumpItem : DeviceItem
    {
        /// <summary>
        /// 创建泵结构
        /// </summary>
        public PumpItem(BusinessRoleEnum role)
            : base(role)
        {
            // Only A1Pump and A2Pump get fixed locations; any other role keeps the base default.
            if (role == BusinessRoleEnum.A1Pump)
            {
                Location = new Point(100, 98);
            }
            else if (role == BusinessRoleEnum.A2Pump)
            {
                Location = new Point(260, 131);
            }
            PortsDic.Add(1, new PortItem(1, new Point(0, 0), PortTypeEnum.In1));
        }


        public override System.Windows.Controls.UserControl CreateCtrl()
        {
            // Every role other than KPump, A2Pump included, gets the A1Pump command key.
            CommandKeyEnum cmdKey = CommandKeyEnum.A1Pump;
            if (Role == BusinessRoleEnum.KPump) cmdKey = CommandKeyEnum.KPump;
            Pump ctrl = new Pump(Role, cmdKey);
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
