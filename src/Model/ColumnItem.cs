/*
 * Describes a column device with one In1 port on top and one OutNo port at the bottom, placed at
 * (1100, 48). GetLinesData returns one line whose direction depends on whether the flow is
 * "UpFlow". CreateCtrl places a ColCtl control there.
 */
using CDSystem.FlowScheme;
using CDSystem.FlowScheme.ColumnDirectCtrl;
using CDSystem.Parameter;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ValleVia.Model
{
    public class ColumnItem : DeviceItem
    {
        public ColumnItem()
            : base(BusinessRoleEnum.DirectColumn)

        {
            PortsDic.Add(1, new PortItem(1, new Point(20, 5), PortTypeEnum.In1));//上面开口在左边
            // The bottom port sits 120 units below the top one on the same X of 20.
            PortsDic.Add(2, new PortItem(2, new Point(20, 125), PortTypeEnum.OutNo));

            Location = new Point(1100, 48);
        }

        public override List<LineStruct> GetLinesData(object param)
        {
            List<LineStruct> list = new List<LineStruct>();
            // The match is exact and case-sensitive. Any other text, including an unknown one,
            // draws top to bottom.
            if (param.ToString() == "UpFlow")
            {
                list.Add(new LineStruct() { Start = PortsDic[2].Position, End = PortsDic[1].Position });
            }
            else
            {
                list.Add(new LineStruct() { Start = PortsDic[1].Position, End = PortsDic[2].Position });
            }

            return list;
        }


        public override System.Windows.Controls.UserControl CreateCtrl()
        {
            ColCtl ctrl = new ColCtl();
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
