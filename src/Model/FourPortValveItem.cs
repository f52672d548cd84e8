/*
 * Describes a four-port valve as a square of ports: In1 ports 1 and 3 on the left, OutNo ports 2
 * and 4 on the right, placed at (950, 67). GetLinesData returns two parallel lines whose pairing
 * depends on the position name. CreateCtrl builds a FourPortsValve control bound to the MainValve
 * command key.
 */
using CDSystem.Common;
using CDSystem.FlowScheme;
using CDSystem.FlowScheme.Device;
using CDSystem.Parameter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ValleVia.Model
{
    public class FourPortValveItem : DeviceItem
    {
        public FourPortValveItem()
            : base(BusinessRoleEnum.DirectColumn)
        {
            // Ports sit on a 42-unit square: 1 top-left, 2 top-right, 3 bottom-left, 4
            // bottom-right.
            PortsDic.Add(1, new PortItem(1, new Point(28,28), PortTypeEnum.In1));
            PortsDic.Add(2, new PortItem(2, new Point(70,28), PortTypeEnum.OutNo));
            PortsDic.Add(3, new PortItem(3, new Point(28, 70), PortTypeEnum.In1));
            PortsDic.Add(4, new PortItem(4, new Point(70,70), PortTypeEnum.OutNo));

            Location = new Point(950, 67);
        }


        public override List<LineStruct> GetLinesData(object param)
        {
            string name = param.ToString();
            List<LineStruct> list = new List<LineStruct>();
            // Any name containing "Bypass" joins the left ports (1 to 3) and the right ports (2 to
            // 4). Every other name, including an unknown one, joins across the square (1 to 2, 3
            // to 4).
            if (name.Contains("Bypass"))
            {
                list.Add(new LineStruct() { Start = PortsDic[1].Position, End = PortsDic[3].Position });
                list.Add(new LineStruct() { Start = PortsDic[2].Position, End = PortsDic[4].Position });
            }
            else
            {
                list.Add(new LineStruct() { Start = PortsDic[1].Position, End = PortsDic[2].Position });
                list.Add(new LineStruct() { Start = PortsDic[3].Position, End = PortsDic[4].Position });
            }
            return list;
        }


        public override System.Windows.Controls.UserControl CreateCtrl()
        {
            FourPortsValve ctrl = new FourPortsValve(CommandKeyEnum.MainValve);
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
