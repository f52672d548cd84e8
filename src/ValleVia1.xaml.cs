/*
 * Draws a flow diagram of pumps, buffer valves, an inject valve, a column select valve, a column
 * and an outlet valve on mainGrid, with polyline pipes between them, and animates the pipes that
 * carry liquid. Init builds device items from the business role list, then lays connecting pipes
 * between their ports, then adds everything to the grid in layer order and sets starting valve
 * positions. After that, UpdatePath moves the valve-path pipes, and SystemFlow, PercentB and
 * PreColumnPressure feed RefreshScheme, which restarts pipe animation from the flow rate and the B
 * percentage. Valve state lives in _valvePosDic, _currentInjectPos and _currentColumnSelectPos,
 * which the start methods read; UpdateSensorValue writes readings to labels and sensor cells.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace ValleVia
{
    /// <summary>
    /// ValleVia1
    /// </summary>
    public partial class ValleVia1 : System.Windows.Controls.UserControl, CDSystem.Common.Interface.IFlowScheme
    {
        /////////////////////////////////////////////////////////////
        ///变量设定
        /// 
        /// <summary>
        /// 缓冲液阀到色谱柱
        /// </summary>
        private CDSystem.FlowScheme.CustomPipe _point1ToColumn1;
        /// <summary>
        /// Pipe fields below are created only when Init sees the devices they join, so several may
        /// stay null, and later code tests them before use.
        /// </summary>
        private CDSystem.FlowScheme.CustomPipe _connectorToPoint1;
        private CDSystem.FlowScheme.CustomPipe _pumpBToInject1;
        private CDSystem.FlowScheme.CustomPipe _point2ToInject2;
        private CDSystem.FlowScheme.CustomPipe _inject3ToPoint2Below;
        private CDSystem.FlowScheme.CustomPipe _bufferBToInject0;
        private CDSystem.FlowScheme.CustomPipe _point2BelowToOutlet;
        private CDSystem.FlowScheme.CustomPipe _bufferEx10ToInletA8;
        private CDSystem.FlowScheme.CustomPipe _bufferA0ToInletA2;
        /// <summary>
        /// The valve-path pipes (outlet, buffer B, buffer A, Valve8 buffer, electric valve A) each
        /// hold two points, the first line segment a valve item returns for its position;
        /// SetValvePos rewrites Points[0] and Points[1] in place when the position changes.
        /// </summary>
        private CDSystem.FlowScheme.CustomPipe _outletValvePipe;
        private CDSystem.FlowScheme.CustomPipe _bufferValveBPipe;
        private CDSystem.FlowScheme.CustomPipe _bufferValveAPipe;
        private CDSystem.FlowScheme.CustomPipe _bufferValveExPipe;
        private CDSystem.FlowScheme.CustomPipe _elecValveAPipe;
        private CDSystem.FlowScheme.CustomPipe _outlet2Collector;
        /// <summary>
        /// Sensor items whose controls show readings; UpdateSensorValue writes into their
        /// TextContent.
        /// </summary>
        private CDSystem.FlowScheme.Model.SensorItem deteCell;
        private CDSystem.FlowScheme.Model.SensorItem condCell;
        private CDSystem.FlowScheme.Model.SensorItem phCell;
        private CDSystem.FlowScheme.CustomPipe _columnIn3ToPoint2;
        private CDSystem.FlowScheme.CustomPipe _columnSelectValveToColumn;

        #region  初始化所需
        /// <summary>
        /// Devices keyed by role that Add2MainGrid places beneath the pipes: buffer valves, the
        /// outlet valve, the electric valve, the inject valve and the column select valve.
        /// </summary>
        private Dictionary<CDSystem.Parameter.BusinessRoleEnum, CDSystem.FlowScheme.DeviceItem> _bottomDeviceItemDic = new Dictionary<CDSystem.Parameter.BusinessRoleEnum, CDSystem.FlowScheme.DeviceItem>();
        /// <summary>
        /// Devices keyed by role that are drawn above the pipes: the pumps and the connector stored
        /// under WorkMixLess, which Init_DeviceItems always adds and StartMixer and StopMixer look
        /// up.
        /// </summary>
        private Dictionary<CDSystem.Parameter.BusinessRoleEnum, CDSystem.FlowScheme.DeviceItem> _systemTopDeviceItemDic = new Dictionary<CDSystem.Parameter.BusinessRoleEnum, CDSystem.FlowScheme.DeviceItem>();

        /// <summary>
        /// 初始化其他顶部所需的设备显示
        /// </summary>
        private List<CDSystem.FlowScheme.DeviceItem> _otherTopDeviceItems = new List<CDSystem.FlowScheme.DeviceItem>();


        /// <summary>
        /// vallevia.xaml新增布局元素
        /// </summary>
        private List<CDSystem.FlowScheme.CustomPipe> _customPipes = new List<CDSystem.FlowScheme.CustomPipe>();

        /// <summary>
        /// 色谱柱到最后设备的的管路
        /// </summary>
        private List<CDSystem.FlowScheme.CustomPipe> _column2FinalDevicePipes = new List<CDSystem.FlowScheme.CustomPipe>();

        /// <summary>
        /// 泵A到流路的管路
        /// </summary>
        private List<CDSystem.FlowScheme.CustomPipe> _pumpAPipes = new List<CDSystem.FlowScheme.CustomPipe>();

        /// <summary>
        /// 泵B到流路的管路
        /// </summary>
        private List<CDSystem.FlowScheme.CustomPipe> _pumpBPipes = new List<CDSystem.FlowScheme.CustomPipe>();

        /// <summary>
        /// 注入阀获取阀位对应的管路
        /// </summary>
        private List<CDSystem.FlowScheme.CustomPipe> _injectValveCnts = new List<CDSystem.FlowScheme.CustomPipe>();
        /// <summary>
        /// 色谱柱选择阀-对应于色谱柱和阀位的管路
        /// </summary>
        private List<CDSystem.FlowScheme.CustomPipe> _columnDirectValveCnts = new List<CDSystem.FlowScheme.CustomPipe>();

        private CDSystem.FlowScheme.CustomPipe _fcPipe = new CDSystem.FlowScheme.CustomPipe();


        /// <summary>
        /// Fixed junction points in grid coordinates. The connector path ends at _point1 and the
        /// column select valve path starts there; the inject port 2 path and the column select port
        /// 3 path both end at _point2, and the waste route runs 30 units below _point2.
        /// </summary>
        private Point _point1 = new Point(500, 34);
        private Point _point2 = new Point(750, 220);

        #endregion

        #region  阀门位置
        /// <summary>
        /// Last outlet valve position received through UpdatePath.
        /// </summary>
        private String _outletValvePos = "Waste";
        /// <summary>
        /// Last known position per valve role. Create_DeviceItems seeds it with starting positions,
        /// and SetValvePos writes through the indexer, so a role not yet present is added.
        /// StartPumpA reads the OvalveA1 entry to pick which buffer inlet animates.
        /// </summary>
        private Dictionary<CDSystem.Parameter.BusinessRoleEnum, String> _valvePosDic = new Dictionary<CDSystem.Parameter.BusinessRoleEnum, String>();
        #endregion

        #region 流动参数

        /// <summary>
        /// Current positions of the column select and inject valves, read with Contains checks by
        /// StartColumnPipes and StartInjectPipes; Init replaces these starting values through
        /// UpdatePath.
        /// </summary>
        private string _currentColumnSelectPos = "Bypass";
        private string _currentInjectPos = "On";
        /// <summary>
        /// With _systemFlow above zero, _percentB below 100 runs the pump A route and above 0 runs
        /// the pump B route.
        /// </summary>
        private double _percentB = 0.0;

        private double _systemFlow = 0;
        private double _preColumnPressure = 0;
        #endregion

        /// <summary>
        /// 二次开发，当点击流路方案中控件时调用
        /// </summary>
        public event EventHandler DeviceClick;

        public ValleVia1()
        {
            InitializeComponent();
            // InitializeComponent must run first so mainGrid exists; this half-size scale applies
            // until mainGrid_SizeChanged sets a fitted scale.
            mainGrid.LayoutTransform = new System.Windows.Media.ScaleTransform(0.5, 0.5);
        }

        private void mainGrid_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            // A zero-sized control would give a zero scale and collapse the drawing, so the
            // handler waits until both sizes are non-zero.
            if (Math.Abs(ActualHeight) <= float.Epsilon || Math.Abs(ActualWidth) <= float.Epsilon) return;
            // Fits the 1198 by 515 design canvas into the control while keeping the aspect ratio,
            // by taking the smaller ratio. Example: 599 wide and 515 high give scaleX 0.5 and
            // scaleY 1.0, so both grids scale by 0.5.
            double scaleX = ActualWidth / 1198.0;
            double scaleY = ActualHeight / 515.0;
            double scale = scaleX > scaleY ? scaleY : scaleX;
            System.Windows.Media.ScaleTransform st = new System.Windows.Media.ScaleTransform(scale, scale);
            // labelGrid and mainGrid share one transform, so labels stay aligned with the drawing.
            labelGrid.LayoutTransform = st;
            mainGrid.LayoutTransform = st;
        }

        /// <summary>
        /// 初始化方案
        /// </summary>
        /// <param name="businesses">设备列表</param>
        public void Init(List<CDSystem.Parameter.BusinessRoleEnum> businesses)
        {
            // These must exist before Create_DeviceItems, whose CondensityCell and PdaCondenser1
            // cases call CreateCtrl on them.
            deteCell = new CDSystem.FlowScheme.Model.SensorItem(CDSystem.Parameter.SignalEnum.PdaRef, 950, 186);
            condCell = new CDSystem.FlowScheme.Model.SensorItem(CDSystem.Parameter.SignalEnum.Cond, 950, 84);
            phCell = new CDSystem.FlowScheme.Model.SensorItem(CDSystem.Parameter.SignalEnum.PH, 950, 35);


            // Order matters: Create_DeviceItems fills the device dictionaries and valve-path
            // pipes, Init_DeviceItems reads those dictionaries to lay pipes between ports, and
            // Add2MainGrid can only add pipes that already exist.
            Create_DeviceItems(businesses);
            Init_DeviceItems(businesses);
            Add2MainGrid();

            // Starting positions go through UpdatePath, so pipe geometry, stored positions and
            // animation are set the same way as for later commands; each call ends in
            // StopSystemFlow and RefreshScheme when its device is present.
            UpdatePath(CDSystem.Parameter.CommandKeyEnum.ValveL2004, new List<object>() { "Off" }); // 进样阀
            UpdatePath(CDSystem.Parameter.CommandKeyEnum.Valve5, new List<object>() { "Bypass", "DownFlow" }); // 色谱柱选择阀
            // Only the first value is used; it is stored in _outletValvePos even when no outlet
            // valve is present.
            UpdatePath(CDSystem.Parameter.CommandKeyEnum.OvalveOutlet, new List<object>() { "Out2" }); // 出口阀
        }

        #region   布局设计
        /// <summary>
        /// 添加到主视图的mainGrid
        /// </summary>

        private void Add2MainGrid()
        {
            #region 放置底部设备UserControl
            // In a WPF Grid, children with equal ZIndex that are added later draw above earlier
            // ones. This order sets the layers: bottom devices, fixed pipes, column route pipes,
            // custom pipes, pump pipes, valve highlight pipes, and top devices last. Each device
            // control gets the MouseUp handler that raises DeviceClick.
            foreach (var item in _bottomDeviceItemDic)
            {
                var child = item.Value.Control;
                child.MouseUp += UserControl_MouseUp;
                mainGrid.Children.Add(child);
            }
            #endregion

            #region 放置过滤层元素
            // A null pipe belongs to a device absent from the business list and is skipped.
            if (_connectorToPoint1 != null) mainGrid.Children.Add(_connectorToPoint1);
            if (_point2ToInject2 != null) mainGrid.Children.Add(_point2ToInject2);

            if (_inject3ToPoint2Below != null) mainGrid.Children.Add(_inject3ToPoint2Below);
            if (_point2BelowToOutlet != null) mainGrid.Children.Add(_point2BelowToOutlet);

            if (_bufferA0ToInletA2 != null) mainGrid.Children.Add(_bufferA0ToInletA2);
            if (_bufferEx10ToInletA8 != null) mainGrid.Children.Add(_bufferEx10ToInletA8);
            if (_bufferBToInject0 != null) mainGrid.Children.Add(_bufferBToInject0);

            if (_point1ToColumn1 != null) mainGrid.Children.Add(_point1ToColumn1);
            if (_columnIn3ToPoint2 != null) mainGrid.Children.Add(_columnIn3ToPoint2);
            if (_columnSelectValveToColumn != null) mainGrid.Children.Add(_columnSelectValveToColumn);
            if (_outletValvePipe != null) mainGrid.Children.Add(_outletValvePipe);

            if (_bufferValveAPipe != null) mainGrid.Children.Add(_bufferValveAPipe);
            if (_bufferValveExPipe != null) mainGrid.Children.Add(_bufferValveExPipe);
            if (_bufferValveBPipe != null) mainGrid.Children.Add(_bufferValveBPipe);

            #endregion
            foreach (var item in _column2FinalDevicePipes)
            {
                mainGrid.Children.Add(item);
            }


            #region 添加基础图形设置定义的流路覆盖层

            foreach (var item in _customPipes)
            {
                mainGrid.Children.Add(item);
            }

            #endregion

            #region 添加泵到对应位置的管路

            foreach (var item in _pumpAPipes)
            {
                mainGrid.Children.Add(item);
            }

            foreach (var item in _pumpBPipes)
            {
                mainGrid.Children.Add(item);
            }

            #endregion

            #region 注入阀的流路凸显管路
            // Highlight pipes are added after the pipes they overlay, so a valve's current path
            // draws over the base connections.
            foreach (var item in _injectValveCnts)
            {
                mainGrid.Children.Add(item);
            }
            #endregion

            #region 色谱柱选择阀的流路凸显管路
            foreach (var item in _columnDirectValveCnts)
            {
                mainGrid.Children.Add(item);
            }
            #endregion

            #region 放置顶部设备UserControl

            // _otherTopDeviceItems holds the column item; null entries are skipped.
            foreach (var item in _otherTopDeviceItems)
            {
                if (item == null) continue;

                var child = item.Control;
                child.MouseUp += UserControl_MouseUp;
                mainGrid.Children.Add(child);
            }
            foreach (var item in _systemTopDeviceItemDic)
            {
                var child = item.Value.Control;
                child.MouseUp += UserControl_MouseUp;
                mainGrid.Children.Add(child);
            }

            #endregion


        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void Close()
        {
            // Stops pipe animation and the mixer animation. StopMixer looks up the WorkMixLess
            // entry, so Init must have run before Close.
            StopSystemFlow();
            StopMixer();
        }

        // 二次开发 流路方案中设备或者地方的点击事件
        private void UserControl_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Raises DeviceClick with the clicked device control as sender and the original mouse
            // arguments. Only the controls wired in Add2MainGrid reach here, so sensor cells and
            // pipes do not.
            if (DeviceClick != null)
            {
                DeviceClick(sender, e);
            }
        }
        #endregion


        #region 初始化实现
        /// <summary>
        /// 初始化设备列表
        /// </summary>
        /// <param name="businesses"></param>
        private void Create_DeviceItems(List<CDSystem.Parameter.BusinessRoleEnum> businesses)
        {
            // isV2Buffer is true when Condenser is in the list, and it is passed to every buffer
            // valve item built below.
            bool isV2Buffer = businesses.Contains(CDSystem.Parameter.BusinessRoleEnum.Condenser);
            // Each recognized role builds its device item and, for valves, the pipe that shows the
            // valve's current path; roles with no case fall to default and add nothing. A role
            // listed twice makes Dictionary.Add throw.
            foreach (var item in businesses)
            {
                switch (item)
                {
                    case CDSystem.Parameter.BusinessRoleEnum.PumpA:
                        _systemTopDeviceItemDic.Add(CDSystem.Parameter.BusinessRoleEnum.PumpA, new Model.PumpItem(CDSystem.Parameter.BusinessRoleEnum.PumpA));
                        break;
                    case CDSystem.Parameter.BusinessRoleEnum.PumpB:
                        _systemTopDeviceItemDic.Add(CDSystem.Parameter.BusinessRoleEnum.PumpB, new Model.PumpItem(CDSystem.Parameter.BusinessRoleEnum.PumpB));
                        break;

                    case CDSystem.Parameter.BusinessRoleEnum.Valve1:
                        // When electric valve OvalveA1 is present, buffer valve A starts at A21
                        // instead of A1, and the same flag goes into the item. The first line
                        // segment that GetLinesData returns for that position, shifted by the
                        // item's Location into grid coordinates, becomes the two-point pipe that
                        // SetValvePos later moves.
                        bool hasElecValveA = businesses.Contains(CDSystem.Parameter.BusinessRoleEnum.OvalveA1);
                        Model.BufferValveItem bufferAItem = new Model.BufferValveItem(10, CDSystem.Parameter.BusinessRoleEnum.Valve1, hasElecValveA, isV2Buffer);

                        string initValveAPos = hasElecValveA ? "A21" : "A1";
                        var aPipeLine = bufferAItem.GetLinesData(initValveAPos);

                        _bufferValveAPipe = new CDSystem.FlowScheme.CustomPipe()
                        {
                            Points = new PointCollection()
                            {
                              new Point(aPipeLine[0].Start.X + bufferAItem.Location.X,  aPipeLine[0].Start.Y + bufferAItem.Location.Y),
                              new Point(aPipeLine[0].End.X + bufferAItem.Location.X,  aPipeLine[0].End.Y + bufferAItem.Location.Y)
                            }
                        };

                        // Both the item and its starting position are recorded; SetValvePos and
                        // StartPumpA read them back by role.
                        _bottomDeviceItemDic.Add(CDSystem.Parameter.BusinessRoleEnum.Valve1, bufferAItem);
                        _valvePosDic.Add(CDSystem.Parameter.BusinessRoleEnum.Valve1, initValveAPos);
                        break;
                    case CDSystem.Parameter.BusinessRoleEnum.Valve2:
                        // Buffer valve B follows the same pattern, keyed on OvalveB1 and starting
                        // at B11 or B1.
                        bool hasElecValveB = businesses.Contains(CDSystem.Parameter.BusinessRoleEnum.OvalveB1);
                        Model.BufferValveItem bufferBItem = new Model.BufferValveItem(10, CDSystem.Parameter.BusinessRoleEnum.Valve2, hasElecValveB, isV2Buffer);

                        string initValveBPos = hasElecValveB ? "B11" : "B1";
                        var bPipeLine = bufferBItem.GetLinesData(initValveBPos);

                        _bufferValveBPipe = new CDSystem.FlowScheme.CustomPipe()
                        {
                            Points = new PointCollection()
                            {
                              new Point(bPipeLine[0].Start.X + bufferBItem.Location.X,  bPipeLine[0].Start.Y+bufferBItem.Location.Y),
                              new Point(bPipeLine[0].End.X+ bufferBItem.Location.X,  bPipeLine[0].End.Y+bufferBItem.Location.Y)
                            }
                        };

                        _bottomDeviceItemDic.Add(CDSystem.Parameter.BusinessRoleEnum.Valve2, bufferBItem);
                        _valvePosDic.Add(CDSystem.Parameter.BusinessRoleEnum.Valve2, initValveBPos);
                        break;
                    case CDSystem.Parameter.BusinessRoleEnum.Valve8:
                        // The Valve8 buffer takes its flag from OvalveA1 and starts at B11 or B1;
                        // UpdatePath moves its pipe when an OvalveA1 position has 8 as its second
                        // character.
                        bool hasElecValveEx = businesses.Contains(CDSystem.Parameter.BusinessRoleEnum.OvalveA1);
                        Model.BufferValveItem bufferExItem = new Model.BufferValveItem(10, CDSystem.Parameter.BusinessRoleEnum.Valve8, hasElecValveEx, isV2Buffer);

                        string initValveExPos = hasElecValveEx ? "B11" : "B1";
                        var exPipeLine = bufferExItem.GetLinesData(initValveExPos);

                        _bufferValveExPipe = new CDSystem.FlowScheme.CustomPipe()
                        {
                            Points = new PointCollection()
                            {
                              new Point(exPipeLine[0].Start.X + bufferExItem.Location.X,  exPipeLine[0].Start.Y + bufferExItem.Location.Y),
                              new Point(exPipeLine[0].End.X + bufferExItem.Location.X,  exPipeLine[0].End.Y + bufferExItem.Location.Y)
                            }
                        };

                        _bottomDeviceItemDic.Add(CDSystem.Parameter.BusinessRoleEnum.Valve8, bufferExItem);
                        _valvePosDic.Add(CDSystem.Parameter.BusinessRoleEnum.Valve8, initValveExPos);
                        break;
                    case CDSystem.Parameter.BusinessRoleEnum.OvalveOutlet:
                        // The outlet valve's flag comes from Syringe2. Its position is not stored
                        // in _valvePosDic here; UpdatePath stores it in _outletValvePos, and
                        // SetValvePos adds it to _valvePosDic.
                        bool hasElecValveOutlet = businesses.Contains(CDSystem.Parameter.BusinessRoleEnum.Syringe2);
                        var outletItem = new Model.BufferValveItem(10, CDSystem.Parameter.BusinessRoleEnum.OvalveOutlet, hasElecValveOutlet, isV2Buffer);
                        var outletLineData = outletItem.GetLinesData(hasElecValveOutlet ? "O11" : "O1");

                        _outletValvePipe = new CDSystem.FlowScheme.CustomPipe()
                        {
                            Points = new PointCollection()
                            {
                              new Point(outletLineData[0].Start.X + outletItem.Location.X,  outletLineData[0].Start.Y + outletItem.Location.Y),
                              new Point(outletLineData[0].End.X + outletItem.Location.X,  outletLineData[0].End.Y + outletItem.Location.Y)
                            }
                        };

                        _bottomDeviceItemDic.Add(CDSystem.Parameter.BusinessRoleEnum.OvalveOutlet, outletItem);
                        break;

                    case CDSystem.Parameter.BusinessRoleEnum.OvalveA1:
                        //阀A1
                        Model.BufferValveItem elecValveItem = new Model.BufferValveItem(10, CDSystem.Parameter.BusinessRoleEnum.OvalveA1, false, isV2Buffer);
                        // The electric valve is built with its flag false and always starts at
                        // A21. Its pipe also joins _pumpAPipes, so StartPumpA and StopPumpA
                        // animate it with the pump A route.
                        var elecValveLineData = elecValveItem.GetLinesData("A21");

                        _elecValveAPipe = new CDSystem.FlowScheme.CustomPipe()
                        {
                            Points = new PointCollection()
                            {
                              new Point(elecValveLineData[0].Start.X + elecValveItem.Location.X,  elecValveLineData[0].Start.Y + elecValveItem.Location.Y),
                              new Point(elecValveLineData[0].End.X + elecValveItem.Location.X,  elecValveLineData[0].End.Y + elecValveItem.Location.Y)
                            }
                        };

                        _pumpAPipes.Add(_elecValveAPipe);// 加入泵A对应的底层流路

                        _bottomDeviceItemDic.Add(CDSystem.Parameter.BusinessRoleEnum.OvalveA1, elecValveItem);
                        _valvePosDic.Add(CDSystem.Parameter.BusinessRoleEnum.OvalveA1, "A21");

                        break;
                    case CDSystem.Parameter.BusinessRoleEnum.ValveL2004:
                        //主进样阀
                        Model.InjectValveItem injectValveItem = new Model.InjectValveItem(item);


                        // The Off layout sets how many highlight pipes exist. SetInjectValve later
                        // rewrites the first three by index, so this layout must supply at least
                        // three lines.
                        var linesAtStart = injectValveItem.GetLinesData("Off");

                        foreach (var line in linesAtStart)
                        {
                            _injectValveCnts.Add(new CDSystem.FlowScheme.CustomPipe()
                            {
                                Points = new PointCollection()
                                {
                                    new Point(line.Start.X + injectValveItem.Location.X,  line.Start.Y + injectValveItem.Location.Y),
                                    new Point(line.End.X + injectValveItem.Location.X,  line.End.Y + injectValveItem.Location.Y)
                                }
                            });

                        }

                        _bottomDeviceItemDic.Add(CDSystem.Parameter.BusinessRoleEnum.ValveL2004, injectValveItem);

                        break;
                    case CDSystem.Parameter.BusinessRoleEnum.Valve5:
                        // The column position label appears only when a column select valve is
                        // present, though UpdatePath writes its content either way.
                        columnPosLabel.Visibility = System.Windows.Visibility.Visible; // 显示阀位
                        var V5Item = new Model.FourPortValveItem();
                        // One highlight pipe is made per line of the ByPass layout.
                        // SetColumnSelectValve rewrites each one by index, so every later layout
                        // must return at least as many lines.
                        var V5LinesAtStart = V5Item.GetLinesData("ByPass");

                        foreach (var line in V5LinesAtStart)
                        {
                            // 一些默认线条初始化
                            _columnDirectValveCnts.Add(new CDSystem.FlowScheme.CustomPipe()
                            {
                                Points = new PointCollection()
                                {
                                    new Point(line.Start.X + V5Item.Location.X,  line.Start.Y + V5Item.Location.Y),
                                    new Point(line.End.X + V5Item.Location.X,  line.End.Y + V5Item.Location.Y)
                                }
                            });
                        }

                        _bottomDeviceItemDic.Add(item, V5Item);

                        break;
                    case CDSystem.Parameter.BusinessRoleEnum.CondensityCell:
                        // Sensor controls go straight onto mainGrid here, before Add2MainGrid
                        // runs, so they sit beneath every device and pipe. The conductivity role
                        // adds both the conductivity and the pH cell.
                        var m_cond_cell = condCell.CreateCtrl();
                        m_cond_cell.Visibility = System.Windows.Visibility.Visible;
                        mainGrid.Children.Add(m_cond_cell);

                        var m_ph_cell = phCell.CreateCtrl();
                        mainGrid.Children.Add(m_ph_cell);

                        break;
                    case CDSystem.Parameter.BusinessRoleEnum.PdaCondenser1:
                        // The detector role also reveals the mAU label.
                        var m_detect_cell = deteCell.CreateCtrl();
                        m_detect_cell.Visibility = System.Windows.Visibility.Visible;
                        mainGrid.Children.Add(m_detect_cell);
                        mAU_Label.Visibility = System.Windows.Visibility.Visible;
                        break;

                    default:
                        break;
                }
            }
        }



        /// <summary>
        /// Routes a reading to its display, and signals with no case are ignored. Pressure also
        /// makes the pre-column label visible; Cond, PH and PdaRef go into the sensor items'
        /// TextContent rather than labels.
        /// </summary>
        public void UpdateSensorValue(CDSystem.Parameter.SignalEnum signal, string data)
        {
            switch (signal)
            {
                case CDSystem.Parameter.SignalEnum.FlowRate:
                    systemPressureLabel.Content = data + "MPa";
                    break;
                case CDSystem.Parameter.SignalEnum.Pressure:
                    PreColumnPressureLabel.Visibility = System.Windows.Visibility.Visible;//显示柱前压
                    PreColumnPressureLabel.Content = data + "MPa";
                    break;
                case CDSystem.Parameter.SignalEnum.FlowRateAssit:
                    samplePumpPressureLabel.Content = data + "MPa";
                    break;
                case CDSystem.Parameter.SignalEnum.Cond:
                    condCell.TextContent = data;
                    break;
                case CDSystem.Parameter.SignalEnum.PH:
                    phCell.TextContent = data;
                    break;
                case CDSystem.Parameter.SignalEnum.PdaRef:
                    deteCell.TextContent = data;
                    break;
                case CDSystem.Parameter.SignalEnum.ValveA:
                    fracPosLabel.Content = data;
                    break;
            }

        }
        /// <summary>
        /// 初始化设备与设备之间的关联管路
        /// </summary>
        /// <param name="businesses"></param>
        private void Init_DeviceItems(List<CDSystem.Parameter.BusinessRoleEnum> businesses)
        {
            // The column and connector are always created, whatever the business list, and the
            // connector is stored under WorkMixLess so the mixer methods find it. Ports are
            // addressed as item[n], and each port's Position is added to the item's Location to
            // get grid coordinates.
            Model.ColumnItem _columnItem = new Model.ColumnItem();// 色谱柱
            _otherTopDeviceItems.Add(_columnItem);

            Model.ConnectorItem _connectorItem = new Model.ConnectorItem();//接头
            _systemTopDeviceItemDic.Add(CDSystem.Parameter.BusinessRoleEnum.WorkMixLess, _connectorItem);


            // _pumpItem is reused: it holds pump A here and pump B further down.
            CDSystem.FlowScheme.DeviceItem _pumpItem = null;
            if (_systemTopDeviceItemDic.ContainsKey(CDSystem.Parameter.BusinessRoleEnum.PumpA)) _pumpItem = _systemTopDeviceItemDic[CDSystem.Parameter.BusinessRoleEnum.PumpA];
            if (_pumpItem != null) // 泵A接到mixerless
            {

                // bPipeY is the height of the horizontal run that feeds pump A's port 1. With the
                // electric valve or buffer A present, it is the midpoint between that valve's port
                // 0 and the pump port: ports at y 400 and 200 give 300. Otherwise it is 80 below
                // the pump port.
                double bPipeY = 0;

                if (_bottomDeviceItemDic.ContainsKey(CDSystem.Parameter.BusinessRoleEnum.OvalveA1))
                {
                    var elecItem = _bottomDeviceItemDic[CDSystem.Parameter.BusinessRoleEnum.OvalveA1];
                    bPipeY = (elecItem[0].Position.Y + elecItem.Location.Y + _pumpItem[1].Position.Y + _pumpItem.Location.Y) / 2;
                }
                else if (_bottomDeviceItemDic.ContainsKey(CDSystem.Parameter.BusinessRoleEnum.Valve1))
                {
                    var bufferAItem = _bottomDeviceItemDic[CDSystem.Parameter.BusinessRoleEnum.Valve1];
                    bPipeY = (bufferAItem[0].Position.Y + bufferAItem.Location.Y + _pumpItem[1].Position.Y + _pumpItem.Location.Y) / 2;
                }
                else // 普通初始化
                    bPipeY = _pumpItem[1].Position.Y + _pumpItem.Location.Y + 80;

                // A vertical segment from bPipeY to pump A's port 1; the inlet pipes below meet it
                // at bPipeY.
                _pumpAPipes.Add(new CDSystem.FlowScheme.CustomPipe()
                {
                    Points = new System.Windows.Media.PointCollection()
                       {
                           new Point(_pumpItem[1].Position.X + _pumpItem.Location.X, bPipeY),
                           new Point(_pumpItem[1].Position.X + _pumpItem.Location.X, _pumpItem[1].Position.Y + _pumpItem.Location.Y ),
                       }
                });


                if (_bottomDeviceItemDic.ContainsKey(CDSystem.Parameter.BusinessRoleEnum.Valve1))
                {
                    InitBufferALabels();

                    var bufferAItem = _bottomDeviceItemDic[CDSystem.Parameter.BusinessRoleEnum.Valve1];
                    if (_bottomDeviceItemDic.ContainsKey(CDSystem.Parameter.BusinessRoleEnum.OvalveA1))
                    {
                        var elecItem = _bottomDeviceItemDic[CDSystem.Parameter.BusinessRoleEnum.OvalveA1];

                        // The route from buffer A port 0 goes up 50, takes a 10-unit diagonal,
                        // runs across to 20 left of electric valve port 2 and then into that port.
                        // It animates in StartPumpA when the OvalveA1 position has 2 as its second
                        // character.
                        _bufferA0ToInletA2 = new CDSystem.FlowScheme.CustomPipe()
                        {
                            Points = new PointCollection()
                            {
                             new Point(bufferAItem[0].Position.X + bufferAItem.Location.X, bufferAItem[0].Position.Y + bufferAItem.Location.Y),
                             new Point(bufferAItem[0].Position.X + bufferAItem.Location.X, bufferAItem[0].Position.Y + bufferAItem.Location.Y - 50),
                             new Point(bufferAItem[0].Position.X + bufferAItem.Location.X + 10, bufferAItem[0].Position.Y + bufferAItem.Location.Y - 60),
                             new Point(elecItem[2].Position.X + elecItem.Location.X - 20, bufferAItem[0].Position.Y + bufferAItem.Location.Y - 60),
                             new Point(elecItem[2].Position.X + elecItem.Location.X, elecItem[2].Position.Y + elecItem.Location.Y),
                            }
                        };



                        // Runs from electric valve port 0 to bPipeY, then across to pump A's x,
                        // meeting the vertical segment above.
                        _pumpAPipes.Add(new CDSystem.FlowScheme.CustomPipe()
                        {
                            Points = new System.Windows.Media.PointCollection()
                            {
                                new Point(elecItem[0].Position.X + elecItem.Location.X, elecItem[0].Position.Y + elecItem.Location.Y),
                                new Point(elecItem[0].Position.X + elecItem.Location.X, bPipeY),
                                new Point(_pumpItem[1].Position.X + _pumpItem.Location.X, bPipeY)
                            }
                        });

                        if (_bottomDeviceItemDic.ContainsKey(CDSystem.Parameter.BusinessRoleEnum.Valve8))
                        {
                            var bufferExItem = _bottomDeviceItemDic[CDSystem.Parameter.BusinessRoleEnum.Valve8];
                            // Mirrors the buffer A route, from the Valve8 buffer into electric
                            // valve port 8 with the turn on the other side; it animates when the
                            // OvalveA1 position has 8 as its second character.
                            _bufferEx10ToInletA8 = new CDSystem.FlowScheme.CustomPipe()
                            {
                                Points = new PointCollection()
                                {
                                 new Point(bufferExItem[0].Position.X + bufferExItem.Location.X, bufferExItem[0].Position.Y + bufferExItem.Location.Y),
                                 new Point(bufferExItem[0].Position.X + bufferExItem.Location.X, bufferExItem[0].Position.Y + bufferExItem.Location.Y - 50),
                                 new Point(bufferExItem[0].Position.X + bufferExItem.Location.X - 10, bufferExItem[0].Position.Y + bufferExItem.Location.Y - 60),
                                 new Point(elecItem[8].Position.X + elecItem.Location.X + 20, bufferExItem[0].Position.Y + bufferExItem.Location.Y - 60),
                                 new Point(elecItem[8].Position.X + elecItem.Location.X, elecItem[8].Position.Y + elecItem.Location.Y),
                                }
                            };
                        }
                    }
                    else
                    {
                        // Without the electric valve, one straight segment joins buffer A port 0
                        // to pump A port 1.
                        _pumpAPipes.Add(new CDSystem.FlowScheme.CustomPipe()
                        {
                            Points = new System.Windows.Media.PointCollection()
                            {
                                new Point(bufferAItem[0].Position.X + bufferAItem.Location.X, bufferAItem[0].Position.Y + bufferAItem.Location.Y),
                                new Point(_pumpItem[1].Position.X + _pumpItem.Location.X, _pumpItem[1].Position.Y + _pumpItem.Location.Y),
                            }
                        });
                    }
                }
                // Runs from pump A port 1 to near connector port 1's height, turns through a short
                // diagonal, then goes across into connector port 1.
                _pumpAPipes.Add(new CDSystem.FlowScheme.CustomPipe()
                {
                    Points = new System.Windows.Media.PointCollection()
                        {
                            new Point(_pumpItem[1].Position.X + _pumpItem.Location.X , _pumpItem[1].Position.Y + _pumpItem.Location.Y),
                            new Point(_pumpItem[1].Position.X + _pumpItem.Location.X , _connectorItem[1].Position.Y + _connectorItem.Location.Y + 10),
                            new Point(_pumpItem[1].Position.X + _pumpItem.Location.X + 10 , _connectorItem[1].Position.Y + _connectorItem.Location.Y),
                            new Point(_connectorItem[1].Position.X + _connectorItem.Location.X , _connectorItem[1].Position.Y + _connectorItem.Location.Y),

                        }
                });

            }

            //  泵B
            _pumpItem = null;
            // _pumpItem stays null when pump B is absent, and the inject valve section below tests
            // that.
            if (_systemTopDeviceItemDic.ContainsKey(CDSystem.Parameter.BusinessRoleEnum.PumpB)) _pumpItem = _systemTopDeviceItemDic[CDSystem.Parameter.BusinessRoleEnum.PumpB];
            if (_pumpItem != null) // 泵B需要经过阀接到流路
            {
                // The buffer B to inject port 0 pipe needs both buffer valve B and the inject
                // valve; it runs to 50 below inject port 0 before turning in.
                if (_bottomDeviceItemDic.ContainsKey(CDSystem.Parameter.BusinessRoleEnum.Valve2) && _bottomDeviceItemDic.ContainsKey(CDSystem.Parameter.BusinessRoleEnum.ValveL2004))
                {
                    var valveInject = _bottomDeviceItemDic[CDSystem.Parameter.BusinessRoleEnum.ValveL2004];
                    var valveB2 = _bottomDeviceItemDic[CDSystem.Parameter.BusinessRoleEnum.Valve2];


                    _bufferBToInject0 = new CDSystem.FlowScheme.CustomPipe()// 缓冲液B阀到注入阀 - 底层
                    {
                        Points = new PointCollection()
                        {
                            new Point(valveB2[0].Position.X+valveB2.Location.X,
                                     valveB2[0].Position.Y+valveB2.Location.Y),
                            new Point(valveB2[0].Position.X+valveB2.Location.X,
                                     valveInject[0].Position.Y+valveInject.Location.Y+50),
                            new Point(valveInject[0].Position.X+valveInject.Location.X,
                                     valveInject[0].Position.Y+valveInject.Location.Y)
                        }
                    };
                }

                if (_systemTopDeviceItemDic.ContainsKey(CDSystem.Parameter.BusinessRoleEnum.PumpB))
                {
                    // Pump B to connector port 2, mirroring the pump A route with the corner on
                    // the other side.
                    _pumpBPipes.Add(new CDSystem.FlowScheme.CustomPipe()
                    {
                        Points = new System.Windows.Media.PointCollection()
                        {
                            new Point(_pumpItem[1].Position.X + _pumpItem.Location.X, _pumpItem[1].Position.Y + _pumpItem.Location.Y),
                            new Point(_pumpItem[1].Position.X + _pumpItem.Location.X, _connectorItem[2].Position.Y + _connectorItem.Location.Y + 10),
                            new Point(_pumpItem[1].Position.X + _pumpItem.Location.X - 10, _connectorItem[2].Position.Y + _connectorItem.Location.Y),
                            new Point(_connectorItem[2].Position.X + _connectorItem.Location.X, _connectorItem[2].Position.Y + _connectorItem.Location.Y),
                        }
                    });
                }

            }
            //  接头到固定点的管线
            _connectorToPoint1 = new CDSystem.FlowScheme.CustomPipe()
            {
                Points = new PointCollection()
                {
                    new Point(_connectorItem[0].Position.X + _connectorItem.Location.X, _connectorItem[0].Position.Y + _connectorItem.Location.Y),
                    new Point(_connectorItem[0].Position.X+ _connectorItem.Location.X, _connectorItem[0].Position.Y + _connectorItem.Location.Y - 15),
                    new Point(_connectorItem[0].Position.X +5+ _connectorItem.Location.X, _connectorItem[0].Position.Y + _connectorItem.Location.Y -20),
                    _point1 // 固定坐标点
                }

            };

            // With no pump or syringe pump entry, the flow, pressure and percent B labels are
            // hidden.
            if (!_systemTopDeviceItemDic.ContainsKey(CDSystem.Parameter.BusinessRoleEnum.PumpA) && !_systemTopDeviceItemDic.ContainsKey(CDSystem.Parameter.BusinessRoleEnum.PumpB) && !_systemTopDeviceItemDic.ContainsKey(CDSystem.Parameter.BusinessRoleEnum.SyringePump))
            {
                systemFlowLabel.Visibility = System.Windows.Visibility.Hidden;
                systemPressureLabel.Visibility = System.Windows.Visibility.Hidden;
                percentB.Visibility = System.Windows.Visibility.Hidden;
            }

            //  初始化注入阀和分析阀、3的连线
            #region 注入阀相关管路
            if (_bottomDeviceItemDic.ContainsKey(CDSystem.Parameter.BusinessRoleEnum.ValveL2004))
            {
                // From here on, _pumpItem holds pump B, or null if pump B is absent. The path to
                // inject port 1 starts from its outlet, so it is drawn only when pump B is present.
                var injectItem = _bottomDeviceItemDic[CDSystem.Parameter.BusinessRoleEnum.ValveL2004];

                if (_pumpItem != null)
                    _pumpBPipes.Add(new CDSystem.FlowScheme.CustomPipe()
                    {
                        Points = new PointCollection()
                        {
                            new Point(_pumpItem[1].Position.X + _pumpItem.Location.X,_pumpItem[1].Position.Y + _pumpItem.Location.Y),
                            new Point(_pumpItem[1].Position.X + _pumpItem.Location.X,_pumpItem[1].Position.Y + _pumpItem.Location.Y + 20),
                            new Point(_pumpItem[1].Position.X + _pumpItem.Location.X + 10, _pumpItem[1].Position.Y + _pumpItem.Location.Y + 30),
                            new Point(injectItem[1].Position.X + injectItem.Location.X - 100, _pumpItem[1].Position.Y +_pumpItem.Location.Y  + 30),
                            new Point(injectItem[1].Position.X + injectItem.Location.X - 100, injectItem[1].Position.Y + injectItem.Location.Y),
                            new Point(injectItem[1].Position.X + injectItem.Location.X , injectItem[1].Position.Y + injectItem.Location.Y)
                        }
                    });
 
                // Inject port 2 joins _point2 with a detour 50 units to the left. This pipe is in
                // _column2FinalDevicePipes, so StartColumnPipes animates it with the column route.
                _column2FinalDevicePipes.Add(new CDSystem.FlowScheme.CustomPipe()// 进样阀到固定点2
                {
                    Points = new PointCollection()
                        {
                            new Point(injectItem[2].Position.X+injectItem.Location.X,
                                injectItem[2].Position.Y+injectItem.Location.Y),
                            new Point(injectItem[2].Position.X+injectItem.Location.X-50,
                                injectItem[2].Position.Y+injectItem.Location.Y),
                            new Point(injectItem[2].Position.X+injectItem.Location.X-50, _point2.Y),
                            _point2,
                        }
                });

                // Inject port 3 runs down to 30 below _point2, where _point2BelowToOutlet begins,
                // so the two form one waste route when an outlet valve exists.
                _inject3ToPoint2Below = new CDSystem.FlowScheme.CustomPipe()// 废弃阀 - 底层连线
                {
                    Points = new PointCollection()
                        {
                            new Point(injectItem[3].Position.X+injectItem.Location.X,
                                    injectItem[3].Position.Y+injectItem.Location.Y),
                            new Point(injectItem[3].Position.X+injectItem.Location.X,_point2.Y + 30),
                            new Point( _point2.X, _point2.Y+30)
                        }
                };
            }
            else
            {
                // Without an inject valve, the connector path built above is replaced by one
                // straight segment to _point1.
                _connectorToPoint1 = new CDSystem.FlowScheme.CustomPipe()
                {
                    Points = new PointCollection()
                    {
                        new Point(_connectorItem[0].Position.X + _connectorItem.Location.X, _connectorItem[0].Position.Y + _connectorItem.Location.Y),
                        _point1
                    }
                };
            }


            #endregion


            #region 色谱柱选择阀与色谱柱的连接线
            if (_bottomDeviceItemDic.ContainsKey(CDSystem.Parameter.BusinessRoleEnum.Valve5))
            {
                CDSystem.FlowScheme.DeviceItem _valve5Item = _bottomDeviceItemDic[CDSystem.Parameter.BusinessRoleEnum.Valve5];

                // The path goes from _point1 across to 35 left of column select port 1, then
                // diagonally into the port. Without Valve5, this pipe and the two below stay null
                // and nothing continues past _point1.
                _point1ToColumn1 = new CDSystem.FlowScheme.CustomPipe()// 线条1
                {
                    Points = new System.Windows.Media.PointCollection()
                    {
                      _point1,
                      new Point(_valve5Item[1].Position.X + _valve5Item.Location.X-35, _point1.Y),
                      new Point(_valve5Item[1].Position.X + _valve5Item.Location.X, _valve5Item[1].Position.Y + _valve5Item.Location.Y),
                    }
                };

                // A loop from valve port 2 out to the column inlet and back from the column outlet
                // to valve port 4, offset 10 units above and below the column ports; it animates
                // only when the column select position is not Bypass.
                _columnSelectValveToColumn = new CDSystem.FlowScheme.CustomPipe()// 色谱柱选择阀到色谱柱 - 底层
                {
                    Points = new PointCollection()
                    {
                      new Point(_valve5Item[2].Position.X+_valve5Item.Location.X,_valve5Item[2].Position.Y+ _valve5Item.Location.Y),
                      new Point(_valve5Item[2].Position.X+_valve5Item.Location.X + 70,_columnItem[1].Position.Y + _columnItem.Location.Y -10),
                      new Point(_columnItem[1].Position.X + _columnItem.Location.X, _columnItem[1].Position.Y + _columnItem.Location.Y-10),
                      new Point(_columnItem[2].Position.X + _columnItem.Location.X, _columnItem[2].Position.Y + _columnItem.Location.Y+10),
                      new Point(_valve5Item[4].Position.X+_valve5Item.Location.X + 70, _columnItem[2].Position.Y + _columnItem.Location.Y +10),
                      new Point(_valve5Item[4].Position.X+_valve5Item.Location.X, _valve5Item[4].Position.Y + _valve5Item.Location.Y),
                        }
                };

                // Column select port 3 to _point2, a junction shared with the inject valve's port
                // 2 pipe.
                _column2FinalDevicePipes.Add(new CDSystem.FlowScheme.CustomPipe()// 色谱柱到进样阀接口 - 底层
                {
                    Points = new PointCollection()
                        {
                            new Point(_valve5Item[3].Position.X+_valve5Item.Location.X,_valve5Item[3].Position.Y+_valve5Item.Location.Y),
                            new Point(_valve5Item[3].Position.X+_valve5Item.Location.X - 35, _point2.Y),
                            _point2,
                        }
                });
            }
            #endregion

            #region 出口阀出口的管线
            if (_bottomDeviceItemDic.ContainsKey(CDSystem.Parameter.BusinessRoleEnum.OvalveOutlet))
            {
                CDSystem.FlowScheme.DeviceItem outletItem = _bottomDeviceItemDic[CDSystem.Parameter.BusinessRoleEnum.OvalveOutlet];

                // Starts 30 below _point2, where _inject3ToPoint2Below ends, then runs across and
                // into outlet valve port 0.
                _point2BelowToOutlet = new CDSystem.FlowScheme.CustomPipe()// 固定点2下方接到出口阀
                {
                    Points = new PointCollection()
                    {
                        new Point(_point2.X, _point2.Y+30),
                        new Point(outletItem[0].Position.X + outletItem.Location.X, _point2.Y+30),
                        new Point(outletItem[0].Position.X + outletItem.Location.X, outletItem[0].Position.Y + outletItem.Location.Y),
                    }
                };
            }
            #endregion
        }

        private void InitOutletLabels()
        {

        }
        private void InitBufferALabels()
        {

        }
        private void InitBufferBLabels()
        {

        }
        #endregion


        /// <summary>
        /// 更新路径
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="param"></param>
        public void UpdatePath(CDSystem.Parameter.CommandKeyEnum cmd, object[] param)
        {
            // The cases read only param[0], and SetColumnSelectValve also uses only the first
            // element. Null or empty input is ignored, and IsStop, IsRun and unlisted commands do
            // nothing.
            if (param == null || param.Length == 0) return;

            switch (cmd)
            {
                case CDSystem.Parameter.CommandKeyEnum.ValveL2004:
                    SetInjectValve(param[0].ToString());
                    break;

                case CDSystem.Parameter.CommandKeyEnum.OvalveA1:
                    // The electric valve pipe moves first, then the position's second character
                    // picks a buffer. For example, A21 gives 2 and moves the Valve1 pipe to A21,
                    // while a value with 8 moves the Valve8 pipe. Positions need at least two
                    // characters, or Substring throws.
                    SetValvePos(_elecValveAPipe, CDSystem.Parameter.BusinessRoleEnum.OvalveA1, param[0].ToString());
                    string bufferApos = param[0].ToString().Substring(1, 1);
                    if (bufferApos == "2")
                    {
                        SetValvePos(_bufferValveAPipe, CDSystem.Parameter.BusinessRoleEnum.Valve1, param[0].ToString());
                    }
                    else if (bufferApos == "8")
                    {
                        SetValvePos(_bufferValveExPipe, CDSystem.Parameter.BusinessRoleEnum.Valve8, param[0].ToString());
                    }
                    break;
                case CDSystem.Parameter.CommandKeyEnum.Valve2:
                    SetValvePos(_bufferValveBPipe, CDSystem.Parameter.BusinessRoleEnum.Valve2, param[0].ToString());
                    break;
                case CDSystem.Parameter.CommandKeyEnum.OvalveOutlet:
                    _outletValvePos = param[0].ToString();
                    SetValvePos(_outletValvePipe, CDSystem.Parameter.BusinessRoleEnum.OvalveOutlet, param[0].ToString());
                    break;
                case CDSystem.Parameter.CommandKeyEnum.Valve5:
                    // The column valve moves only when present, but the label always shows the
                    // requested position.
                    if (_bottomDeviceItemDic.ContainsKey(CDSystem.Parameter.BusinessRoleEnum.Valve5)) SetColumnSelectValve(param);
                    columnPosLabel.Content = param[0].ToString();
                    break;
                case CDSystem.Parameter.CommandKeyEnum.WorkMix:
                    // Any value containing On starts the connector's mixer animation; anything
                    // else stops it.
                    if (param[0].ToString().Contains("On"))
                        StartMixer();
                    else
                        StopMixer();
                    break;
                case CDSystem.Parameter.CommandKeyEnum.IsStop:
                case CDSystem.Parameter.CommandKeyEnum.IsRun:
                default:
                    break;
            }
        }

        /// <summary>
        /// 切换阀门阀位
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="role"></param>
        /// <param name="position"></param>
        public void SetValvePos(CDSystem.FlowScheme.CustomPipe pipe, CDSystem.Parameter.BusinessRoleEnum role, string position)
        {
            // Returns early for an absent valve or a null pipe. The new position is stored before
            // its geometry is looked up, so it is kept even when GetLinesData returns no lines and
            // the pipe stays where it was.
            if (!_bottomDeviceItemDic.ContainsKey(role) || pipe == null) return;

            _valvePosDic[role] = position;
            var item = _bottomDeviceItemDic[role];
            var linesData = item.GetLinesData(position);
            if (linesData.Count == 0) return;

            // Only the first line segment is used, shifted by the item's Location. The two
            // existing points are replaced in place, so the pipe must still hold the two points
            // from Create_DeviceItems.
            pipe.Points[0] = new Point(linesData[0].Start.X + item.Location.X, linesData[0].Start.Y + item.Location.Y);
            pipe.Points[1] = new Point(linesData[0].End.X + item.Location.X, linesData[0].End.Y + item.Location.Y);

            // Stopping every pipe before RefreshScheme clears the old path's animation, so only
            // routes valid for the new state restart.
            StopSystemFlow();
            RefreshScheme();
        }

        /// <summary>
        /// 设置色谱柱选择阀
        /// </summary>
        /// <param name="param"></param>
        private void SetColumnSelectValve(object[] param)
        {
            // Bypass stops the column loop pipe. Any other position, such as DownFlow, sets it
            // flowing and goes to GetLinesData unchanged. StopSystemFlow below clears the flag
            // again, and with flow above zero StartColumnPipes sets it back for non-Bypass
            // positions.
            string pos;
            if (param[0].ToString() == "Bypass")
            {
                _columnSelectValveToColumn.IsFlowing = false;
                pos = "Bypass";
            }
            else// 下流
            {
                _columnSelectValveToColumn.IsFlowing = true;
                pos = param[0].ToString();
            }
            _currentColumnSelectPos = pos;

            var item = _bottomDeviceItemDic[CDSystem.Parameter.BusinessRoleEnum.Valve5];
            var linesData = item.GetLinesData(pos);

            // Highlight pipe i takes line i of the new layout, so linesData needs at least
            // _columnDirectValveCnts.Count entries.
            for (int i = 0; i < _columnDirectValveCnts.Count; i++)
            {
                _columnDirectValveCnts[i].Points[0] = new Point(linesData[i].Start.X + item.Location.X, linesData[i].Start.Y + item.Location.Y);
                _columnDirectValveCnts[i].Points[1] = new Point(linesData[i].End.X + item.Location.X, linesData[i].End.Y + item.Location.Y);
            }

            // The same stop-then-refresh sequence as in SetValvePos.
            StopSystemFlow();
            RefreshScheme();
        }

        /// <summary>
        /// 设置进样阀
        /// </summary>
        /// <param name="position"></param>
        private void SetInjectValve(string position)
        {
            if (!_bottomDeviceItemDic.ContainsKey(CDSystem.Parameter.BusinessRoleEnum.ValveL2004)) return;

            var item = _bottomDeviceItemDic[CDSystem.Parameter.BusinessRoleEnum.ValveL2004];
            var linesData = item.GetLinesData(position);

            // The position is stored before the refresh, so StartInjectPipes, reached through
            // RefreshScheme, sees the new value.
            _currentInjectPos = position;
            // Exactly the first three highlight pipes move, so both _injectValveCnts and the new
            // layout need at least three entries.
            for (int i = 0; i < 3; i++)
            {
                _injectValveCnts[i].Points[0] = new Point(linesData[i].Start.X + item.Location.X, linesData[i].Start.Y + item.Location.Y);
                _injectValveCnts[i].Points[1] = new Point(linesData[i].End.X + item.Location.X, linesData[i].End.Y + item.Location.Y);
            }

            StopSystemFlow();
            RefreshScheme();
        }

        /// <summary>
        /// 停止泵A流动
        /// </summary>
        private void StopPumpA()
        {
            // Stops only pump A's own pipes, including the electric valve pipe; shared pipes such
            // as the connector and column route are left as they are.
            foreach (var pipe in _pumpAPipes)
            {
                if (pipe.IsFlowing) pipe.IsFlowing = false;
            }
        }

        /// <summary>
        /// 停止泵B流动
        /// </summary>
        private void StopPumpB()
        {
            foreach (var pipe in _pumpBPipes)
            {
                if (pipe.IsFlowing) pipe.IsFlowing = false;
            }
        }

        /// <summary>
        /// 开始A流动
        /// </summary>
        private void StartPumpA()
        {
            // Animates pump A's pipes and the shared route after the connector. Init_DeviceItems
            // always creates _connectorToPoint1, so it is used here without a null test.
            foreach (var pipe in _pumpAPipes)
            {
                if (!pipe.IsFlowing) pipe.IsFlowing = true;
            }

            _connectorToPoint1.IsFlowing = true; // 接头到芯片的管线打开
            if (_point1ToColumn1 != null) _point1ToColumn1.IsFlowing = true;     // 芯片到色谱阀1的管路

            // The same second-character rule as in UpdatePath decides which buffer inlet animates.
            // Create_DeviceItems adds the OvalveA1 entry to _valvePosDic only when OvalveA1 is in
            // the business list; without it no buffer inlet animates. Pipes of absent buffer
            // valves are null and skipped.
            string bufferApos = _valvePosDic.ContainsKey(CDSystem.Parameter.BusinessRoleEnum.OvalveA1) ? _valvePosDic[CDSystem.Parameter.BusinessRoleEnum.OvalveA1].Substring(1, 1) : "";
            if (bufferApos == "2")
            {
                if (_bufferA0ToInletA2 != null) _bufferA0ToInletA2.IsFlowing = true;
                if (_bufferValveAPipe != null) _bufferValveAPipe.IsFlowing = true;
            }
            else if (bufferApos == "8")
            {
                if (_bufferEx10ToInletA8 != null) _bufferEx10ToInletA8.IsFlowing = true;
                if (_bufferValveExPipe != null) _bufferValveExPipe.IsFlowing = true;
            }

            // The column and inject routes are shared with pump B, and both StartPumpA and
            // StartPumpB start them.
            StartColumnPipes(); // 色谱柱对应的流路

            StartInjectPipes();  // 进样阀对应的流路
        }

        /// <summary>
        /// 联动-切换阀开启流动
        /// </summary>
        private void StartInletToBufferValvePipe()
        {
        }

        /// <summary>
        /// 开始B流动
        /// </summary>
        private void StartPumpB()
        {
            // The same shared route as StartPumpA, without the buffer A inlet pipes; buffer B's
            // pipes animate from StartInjectPipes.
            foreach (var pipe in _pumpBPipes)
            {
                if (!pipe.IsFlowing) pipe.IsFlowing = true;
            }

            _connectorToPoint1.IsFlowing = true;

            if (_point1ToColumn1 != null) _point1ToColumn1.IsFlowing = true;

            StartColumnPipes();

            StartInjectPipes();
        }

        /// <summary>
        /// 将所有流路停止
        /// </summary>
        private void StopSystemFlow()
        {
            // Turns off the fixed pipes, the column and inject lists and the valve-path pipes. The
            // pump lists are left to StopPumpA and StopPumpB, except the electric valve pipe,
            // which is also in _pumpAPipes.
            foreach (var pipe in _customPipes)
            {
                pipe.IsFlowing = false;
            }

            if (_point1ToColumn1 !=null)
                _point1ToColumn1.IsFlowing = false;

            foreach (var pipe in _column2FinalDevicePipes)
            {
                pipe.IsFlowing = false;
            }

            foreach (var pipe in _injectValveCnts)
            {
                pipe.IsFlowing = false;
            }

            foreach (var pipe in _columnDirectValveCnts)
            {
                pipe.IsFlowing = false;
            }

            if (_connectorToPoint1 != null) _connectorToPoint1.IsFlowing = false;

            if (_point1ToColumn1 != null) _point1ToColumn1.IsFlowing = false;

            if (_point2ToInject2 != null) _point2ToInject2.IsFlowing = false;



            if (_columnIn3ToPoint2 != null) _columnIn3ToPoint2.IsFlowing = false;
            if (_columnSelectValveToColumn != null) _columnSelectValveToColumn.IsFlowing = false;
            if (_outletValvePipe != null) _outletValvePipe.IsFlowing = false;
            if (_outlet2Collector != null) _outlet2Collector.IsFlowing = false;

            if (_inject3ToPoint2Below != null) _inject3ToPoint2Below.IsFlowing = false;
            if (_point2BelowToOutlet != null) _point2BelowToOutlet.IsFlowing = false;

            if(_bufferBToInject0 != null) _bufferBToInject0.IsFlowing = false;


            if (_elecValveAPipe != null) _elecValveAPipe.IsFlowing = false;
            if (_bufferValveAPipe != null) _bufferValveAPipe.IsFlowing = false;
            if (_bufferValveExPipe != null) _bufferValveExPipe.IsFlowing = false;
            if (_bufferValveBPipe != null) _bufferValveBPipe.IsFlowing = false;

            if (_bufferA0ToInletA2 != null) _bufferA0ToInletA2.IsFlowing = false;
            if (_bufferEx10ToInletA8 != null) _bufferEx10ToInletA8.IsFlowing = false;
        }
        /// <summary>
        /// 开启搅拌
        /// </summary>
        public void StartMixer()
        {
            // Requires Init to have stored the connector under WorkMixLess, with a control of type
            // Devices.Connector.
            var mixer = _systemTopDeviceItemDic[CDSystem.Parameter.BusinessRoleEnum.WorkMixLess].Control as ValleVia.Devices.Connector;
            mixer.StartMix();
        }

        /// <summary>
        /// 结束搅拌
        /// </summary>
        public void StopMixer()
        {
            // The same lookup as in StartMixer.
            var mixer = _systemTopDeviceItemDic[CDSystem.Parameter.BusinessRoleEnum.WorkMixLess].Control as ValleVia.Devices.Connector;
            mixer.StopMix();
        }

        #region   流动参数
        public double PercentB
        {
            set
            {
                // Comparing against double.Epsilon treats only an exactly equal value as
                // unchanged, so almost any new value repaints.
                if (Math.Abs(_percentB - value) < double.Epsilon) return;
                _percentB = value;

                percentB.Content = _percentB.ToString("0.0") + "%";

                // With flow above zero, pump A runs below 100 percent B and pump B above 0
                // percent: 30 runs both, 0 runs only A and 100 runs only B. Unlike RefreshScheme,
                // this path does not call StopSystemFlow first.
                if (_systemFlow > 0)
                {
                    if (_percentB < 100)
                        StartPumpA();
                    else
                        StopPumpA();

                    if (_percentB > 0)
                        StartPumpB();
                    else
                        StopPumpB();
                }
                else
                {
                    // With no flow, both pump routes stop and the connector and _point1 pipes are
                    // cleared; other shared pipes are not touched here.
                    StopPumpA();
                    StopPumpB();

                    _connectorToPoint1.IsFlowing = false;
                    if (_point1ToColumn1 != null) _point1ToColumn1.IsFlowing = false;
                }
            }
        }

        /// <summary>
        /// 开始注入阀芯
        /// </summary>
        private void StartInjectPipes()
        {
            // An absent inject valve leaves its pipes alone. On animates only highlight pipe 1.
            // Off animates pipes 0 and 1 plus the buffer B, waste and outlet route, and any other
            // position starts nothing.
            if (!_bottomDeviceItemDic.ContainsKey(CDSystem.Parameter.BusinessRoleEnum.ValveL2004))
            {
            }
            else if (_currentInjectPos.Contains("On"))
            {
                _injectValveCnts[1].IsFlowing = true;
            }
            else
            {
                if (_currentInjectPos.Contains("Off") && _percentB > 0) // 这里如果B路为0 打开会出问题
                {
                    _injectValveCnts[0].IsFlowing = true;
                    _injectValveCnts[1].IsFlowing = true;

                    // _inject3ToPoint2Below is created whenever the inject valve is present, so it
                    // needs no null test.
                    _inject3ToPoint2Below.IsFlowing = true;  // 废弃阀 - 底层连线
                    if (_point2BelowToOutlet != null) _point2BelowToOutlet.IsFlowing = true;  // 废弃阀 - 底层连线

                    if (_bufferBToInject0 != null) _bufferBToInject0.IsFlowing = true;

                    if (_outletValvePipe != null) _outletValvePipe.IsFlowing = true;
                    if (_bufferValveBPipe != null) _bufferValveBPipe.IsFlowing = true;
                }
            }
        }

        /// <summary>
        /// 开始色谱柱选择阀的流动
        /// </summary>
        private void StartColumnPipes()
        {
            if (_point1ToColumn1 != null) _point1ToColumn1.IsFlowing = true;

            // These pipes always animate, since both the inject port 2 pipe and the column port 3
            // pipe lead to _point2.
            foreach (var pipe in _column2FinalDevicePipes)
            {
                pipe.IsFlowing = true;
            }

            if (_bottomDeviceItemDic.ContainsKey(CDSystem.Parameter.BusinessRoleEnum.Valve5))
            {
                // Bypass animates only highlight pipe 0. Any other position also animates pipe 1
                // and the column loop, so the layout must have supplied at least two pipes.
                if (_currentColumnSelectPos.Contains("Bypass"))
                {
                    _columnDirectValveCnts[0].IsFlowing = true;
                }
                else
                {
                    _columnDirectValveCnts[0].IsFlowing = true;
                    _columnDirectValveCnts[1].IsFlowing = true;
                    _columnSelectValveToColumn.IsFlowing = true;
                }
            }
        }

        public double SystemFlow
        {
            private get { return _systemFlow; }
            set
            {
                // Changes under 0.001 are ignored: going from 1.0000 to 1.0005 keeps the old value
                // and label.
                if (Math.Abs(value - _systemFlow) < 0.001) return;
                _systemFlow = value;

                systemFlowLabel.Content = _systemFlow.ToString("0.000") + "ml/min";

                // A new flow rate re-evaluates which routes animate.
                RefreshScheme();
            }
        }

        /// <summary>
        /// 刷新界面
        /// </summary>
        private void RefreshScheme()
        {
            // Reapplies animation from the stored state. With flow above zero it runs the pump
            // routes chosen by percent B; otherwise it stops everything. The valve setters call it
            // after StopSystemFlow, so stale routes do not remain.
            if (_systemFlow > 0)
            {
                if (_percentB < 100)
                    StartPumpA();
                else
                    StopPumpA();

                if (_percentB > 0)
                {
                    StartPumpB();

                    StartInjectPipes();
                }
                else
                    StopPumpB();
            }
            else
            {
                StopPumpA();
                StopPumpB();
                StopSystemFlow();

                if(_connectorToPoint1 !=null)
                _connectorToPoint1.IsFlowing = false;
                if(_point1ToColumn1!=null)
                _point1ToColumn1.IsFlowing = false;
            }
        }

        public double PreColumnPressure
        {
            private get { return _preColumnPressure; }
            set
            {
                // There is no change check, so every assignment refreshes the animation and then
                // writes the label with three decimals.
                _preColumnPressure = value;

                RefreshScheme();

                PreColumnPressureLabel.Content = _preColumnPressure.ToString("0.000") + "Mpa";
            }
        }

        /// <summary>
        /// Write-only; it only updates the sample flow label.
        /// </summary>
        public double SampleFlow { set { samplePumpFlowLabel.Content = value.ToString("0.000") + "ml/min"; } }

        #endregion


        public void UpdatePath(CDSystem.Parameter.CommandKeyEnum cmd, List<object> param)
        {
            // Init calls this overload with lists. A null list throws at ToArray, while an empty
            // one is ignored by the array overload.
            this.UpdatePath(cmd, param.ToArray());
        }


    }
}
