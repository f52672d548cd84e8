/*
 * Describes a six-port injection valve. Ports alternate In1 and OutNo around a hexagon, with
 * centre port 0 at (50, 50). GetLinesData maps a position name to three line segments between port
 * pairs. CreateCtrl builds an UpDownValveCtl for the stored role at Location.
 */
using CDSystem.FlowScheme;
using CDSystem.Parameter;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CDSystem.FlowScheme.ColumnDirectCtrl;

namespace ValleVia.Model
{
    public class InjectValveItem : DeviceItem
    {
        /// <summary>
        /// Keeps the constructor's role so CreateCtrl can pass it to the control.
        /// </summary>
        private BusinessRoleEnum _role = BusinessRoleEnum.InjectValve;
        public InjectValveItem(BusinessRoleEnum role)
            : base(role)
        {
            _role = role;

            // Clockwise from the top-left, the ring is 1, 6, 5, 4, 3, 2. Odd ports are In1 and
            // even ports are OutNo.
            PortsDic.Add(6, new PortItem(6, new Point(67, 20), PortTypeEnum.OutNo));
            PortsDic.Add(5, new PortItem(5, new Point(85, 50), PortTypeEnum.In1));
            PortsDic.Add(4, new PortItem(4, new Point(67, 80), PortTypeEnum.OutNo));
            PortsDic.Add(3, new PortItem(3, new Point(33, 80), PortTypeEnum.In1));
            PortsDic.Add(2, new PortItem(2, new Point(15, 50), PortTypeEnum.OutNo));
            PortsDic.Add(1, new PortItem(1, new Point(33, 20), PortTypeEnum.In1));
            PortsDic.Add(0, new PortItem(0, new Point(50, 50), PortTypeEnum.OutNo));

            // Only the InjectValve role gets a fixed location; every other role keeps the base
            // default.
            if (role == BusinessRoleEnum.InjectValve)
                Location = new Point(570, 100);
        }

        /// <summary>
        /// 输入位置、打开输出开关、关闭输出开关
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public override List<LineStruct> GetLinesData(object param)
        {
            // Each key is compared exactly with an enum name or a literal, and each match adds
            // three lines. Text matching no branch returns an empty list.
            string key = param.ToString();
            List<LineStruct> list = new List<LineStruct>();
            if (key == InjectValvePositionEnum.Inject.ToString())//常规进样
            {
                // Inject: 4 to centre, 5 to 6, 1 to 2.
                list.Add(new LineStruct() { Start = PortsDic[4].Position, End = PortsDic[0].Position });
                list.Add(new LineStruct() { Start = PortsDic[5].Position, End = PortsDic[6].Position });
                list.Add(new LineStruct() { Start = PortsDic[1].Position, End = PortsDic[2].Position });
            } 
            else if (key == InjectValvePositionEnum.Load.ToString())//常规定量
            {
                // Load: 5 to centre, 1 to 6, 3 to 2.
                list.Add(new LineStruct() { Start = PortsDic[5].Position, End = PortsDic[0].Position });
                list.Add(new LineStruct() { Start = PortsDic[1].Position, End = PortsDic[6].Position });
                list.Add(new LineStruct() { Start = PortsDic[3].Position, End = PortsDic[2].Position });
            }
            else if (key == InjectValvePositionEnum.Packaging.ToString())//装袋
            {
                // Packaging: 3 to centre, 5 to 4, 1 to 6.
                list.Add(new LineStruct() { Start = PortsDic[3].Position, End = PortsDic[0].Position });
                list.Add(new LineStruct() { Start = PortsDic[5].Position, End = PortsDic[4].Position });
                list.Add(new LineStruct() { Start = PortsDic[1].Position, End = PortsDic[6].Position });
            }
            else if (key == InjectValvePositionEnum.Direct.ToString() || key == "Off")//直接离开
            {
                // "Off" draws the same lines as Direct: 1 to centre, 3 to 2, 5 to 4.
                list.Add(new LineStruct() { Start = PortsDic[1].Position, End = PortsDic[0].Position });
                list.Add(new LineStruct() { Start = PortsDic[3].Position, End = PortsDic[2].Position });
                list.Add(new LineStruct() { Start = PortsDic[5].Position, End = PortsDic[4].Position });
            }
            else if (key == "On") //装填色谱柱
            {
                // "On" is the only case drawn out of the centre, from port 0 to port 6, plus 1 to
                // 2 and 3 to 4.
                list.Add(new LineStruct() { Start = PortsDic[0].Position, End = PortsDic[6].Position });
                list.Add(new LineStruct() { Start = PortsDic[1].Position, End = PortsDic[2].Position });
                list.Add(new LineStruct() { Start = PortsDic[3].Position, End = PortsDic[4].Position });
            }
            return list;
        }


        public override UserControl CreateCtrl()
        {
            UpDownValveCtl ctrl = new UpDownValveCtl(_role);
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
