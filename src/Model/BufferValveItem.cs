/*
 * Models a multi-port valve on the flow diagram. The constructor lays out a ring of In1 ports
 * around a central OutNo port 0 and picks a canvas location from the business role. GetLinesData
 * turns a position text into one line between the centre and a selected port. CreateCtrl builds a
 * BufferValve control of the same port count at that location. The port count, electric-valve flag
 * and collector flag stored by the constructor decide how GetLinesData reads its parameter.
 */
using CDSystem.FlowScheme.Device;
using CDSystem.Parameter;
using System;
using System.Collections.Generic;
using System.Linq;
using CDSystem.FlowScheme;
using System.Windows;
using CDSystem.FlowScheme.PanelBase;
using System.Windows.Controls;

namespace ValleVia.Model
{
    public class BufferValveItem : DeviceItem
    {
        /// <summary>
        /// Only read when the role is BufferValve and there is no electric valve; it shifts parsed
        /// port numbers by 2 instead of 1.
        /// </summary>
        private bool _collectorExist = false;
        /// <summary>
        /// When true, GetLinesData takes the port number from the text after the first two
        /// characters; otherwise it uses the name rules.
        /// </summary>
        private bool _hasElecValve = false;
        private int _portNum = 0;
        /// <summary>
        /// The port count must be 6, 8, 9 or 10 to get any ports. Every layout fits an 80-unit box
        /// with centre port 0 at (40, 40).
        /// </summary>
        public BufferValveItem(int portNum, BusinessRoleEnum role, bool hasElecValve, bool collectorExist)
            : base(role)
        {
            _collectorExist = collectorExist;
            // A port count outside these four cases leaves PortsDic empty.
            switch (portNum)
            {
                case 6:
                    PortsDic.Add(1, new PortItem(1, new Point(24, 16), PortTypeEnum.In1));
                    PortsDic.Add(2, new PortItem(2, new Point(56, 16), PortTypeEnum.In1));
                    PortsDic.Add(3, new PortItem(3, new Point(70, 40), PortTypeEnum.In1));
                    PortsDic.Add(4, new PortItem(4, new Point(56, 66), PortTypeEnum.In1));
                    PortsDic.Add(5, new PortItem(5, new Point(24, 66), PortTypeEnum.In1));
                    PortsDic.Add(6, new PortItem(6, new Point(10, 40), PortTypeEnum.In1));
                    PortsDic.Add(0, new PortItem(0, new Point(40, 40), PortTypeEnum.OutNo));
                    break;
                case 8:
                    PortsDic.Add(1, new PortItem(1, new Point(28, 14), PortTypeEnum.In1));
                    PortsDic.Add(2, new PortItem(2, new Point(53, 14), PortTypeEnum.In1));
                    PortsDic.Add(3, new PortItem(3, new Point(68, 31), PortTypeEnum.In1));
                    PortsDic.Add(4, new PortItem(4, new Point(68, 52), PortTypeEnum.In1));
                    PortsDic.Add(5, new PortItem(5, new Point(54, 66), PortTypeEnum.In1));
                    PortsDic.Add(6, new PortItem(6, new Point(28, 66), PortTypeEnum.In1));
                    PortsDic.Add(7, new PortItem(7, new Point(11, 52), PortTypeEnum.In1));
                    PortsDic.Add(8, new PortItem(8, new Point(11, 31), PortTypeEnum.In1));
                    PortsDic.Add(0, new PortItem(0, new Point(40, 40), PortTypeEnum.OutNo));
                    break;
                case 9:
                    PortsDic.Add(1, new PortItem(1, new Point(31, 8), PortTypeEnum.In1));
                    PortsDic.Add(2, new PortItem(2, new Point(51, 8), PortTypeEnum.In1));
                    PortsDic.Add(3, new PortItem(3, new Point(67, 20), PortTypeEnum.In1));
                    PortsDic.Add(4, new PortItem(4, new Point(73, 39), PortTypeEnum.In1));
                    PortsDic.Add(5, new PortItem(5, new Point(66, 60), PortTypeEnum.In1));
                    PortsDic.Add(6, new PortItem(6, new Point(51, 72), PortTypeEnum.In1));
                    PortsDic.Add(7, new PortItem(7, new Point(31, 72), PortTypeEnum.In1));
                    PortsDic.Add(8, new PortItem(8, new Point(14, 60), PortTypeEnum.In1));
                    PortsDic.Add(9, new PortItem(9, new Point(7, 40), PortTypeEnum.In1));
                    PortsDic.Add(0, new PortItem(0, new Point(40, 40), PortTypeEnum.OutNo));
                    break;
                // The keys are added from 10 down to 1. Lookups go by key, so this order has no
                // effect on GetLinesData.
                case 10:
                    PortsDic.Add(10, new PortItem(10, new Point(51, 8), PortTypeEnum.In1));
                    PortsDic.Add(9, new PortItem(9, new Point(67, 20), PortTypeEnum.In1));
                    PortsDic.Add(8, new PortItem(8, new Point(73, 39), PortTypeEnum.In1));
                    PortsDic.Add(7, new PortItem(7, new Point(66, 60), PortTypeEnum.In1));
                    PortsDic.Add(6, new PortItem(6, new Point(51, 72), PortTypeEnum.In1));
                    PortsDic.Add(5, new PortItem(5, new Point(31, 72), PortTypeEnum.In1));
                    PortsDic.Add(4, new PortItem(4, new Point(14, 60), PortTypeEnum.In1));
                    PortsDic.Add(3, new PortItem(3, new Point(7, 40), PortTypeEnum.In1));
                    PortsDic.Add(2, new PortItem(2, new Point(14, 21), PortTypeEnum.In1));
                    PortsDic.Add(1, new PortItem(1, new Point(31, 8), PortTypeEnum.In1));
                    PortsDic.Add(0, new PortItem(0, new Point(40, 40), PortTypeEnum.OutNo));
                    break;
            }

            //设定位置
            switch (role)
            {
                // Each valve role sits 180 units to the right of the previous one at Y 300. Any
                // other role keeps the base default Location.
                case BusinessRoleEnum.A2Valve:
                    Location = new Point(120, 300);
                    break;
                case BusinessRoleEnum.A3Valve:
                    Location = new Point(300, 300);
                    break;
                case BusinessRoleEnum.A4Valve:
                    Location = new Point(480, 300);
                    break;
                case BusinessRoleEnum.B1Valve:
                    Location = new Point(660, 300);
                    break;
                case BusinessRoleEnum.BufferValve:
                    Location = new Point(840, 300);
                    break;
            }

            _portNum = portNum;
            _hasElecValve = hasElecValve;
        }


        /// <summary>
        /// Returns a single line for a recognised position. With an electric valve, text shorter
        /// than 3 characters gives an empty list.
        /// </summary>
        public override List<LineStruct> GetLinesData(object param)
        {
            int port;
            string p = param.ToString();
            if (_hasElecValve)
            {
                if (p.Length < 3) return new List<LineStruct>();
                // Everything after the first two characters must be an integer port key. For
                // example, "XY7" selects port 7.
                port = Convert.ToInt32(p.Substring(2));
            }
            else
            {
                // "Waste" is checked before "F", so a name containing both still maps to port 1.
                if (p.Contains("Waste")) port = 1;
                else if (p.Contains("F"))
                    port = 2;
                else
                {
                    // Text ending in "10" selects port 10; otherwise the last character is the port.
                    if (p.EndsWith("10")) port = 10;
                    else port = Convert.ToInt32(p.Substring(p.Length - 1, 1));
                    // Buffer valve names are offset past the fixed ports. For example, "S3" gives
                    // 3+2 = 5 with a collector, or 3+1 = 4 without one.
                    if (this.Role == BusinessRoleEnum.BufferValve)
                    {
                        if (_collectorExist)
                            port = port + 2;
                        else port = port + 1;
                    }
                    else if (this.Role == BusinessRoleEnum.A3Valve)
                    {
                        // For the A3 valve, the second character replaces the earlier result. For
                        // example, "P4x" selects port 4. It must be a digit, or Convert.ToInt32
                        // throws a FormatException.
                        port = Convert.ToInt32(p.Substring(1, 1));
                    }
                }
            }
            LineStruct l = new LineStruct();
            // A2 and B1 valves draw from the selected port into the centre; all other roles draw
            // from the centre out. The port key must exist in PortsDic.
            if (this.Role == BusinessRoleEnum.A2Valve || this.Role == BusinessRoleEnum.B1Valve)
            {
                l.Start = PortsDic[port].Position;
                l.End = PortsDic[0].Position;
            }
            else
            {
                l.Start = PortsDic[0].Position;
                l.End = PortsDic[port].Position;
            }
            return new List<LineStruct>() { l };
        }

        public override System.Windows.Controls.UserControl CreateCtrl()
        {
            // Left/top alignment makes the Margin act as an absolute offset equal to Location
            // inside the parent.
            BufferValve ctrl = new BufferValve(_portNum, base.Role);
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
