/*
 * Builds a WPF application around one ValleVia1 control and drives it only through IFlowScheme, in
 * a host's order: hook device clicks, Init with the fitted roles, set flow values, set valve paths
 * and sensor readings, then show the control in a window. Every call runs before the message loop
 * starts, and closing the window calls Close.
 */
using CDSystem.Common.Interface;
using CDSystem.FlowScheme.PanelBase;
using CDSystem.Parameter;
using System;
using System.Collections.Generic;
using System.Windows;

namespace ValleVia.Example
{
    /// <summary>
    /// Does the host program's part: loads the scheme through IFlowScheme, feeds it and shows it.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// WPF needs a single-threaded apartment; creating an Application or Window on another
        /// thread throws.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application application = new Application();
            ValleVia1 control = new ValleVia1();
            IFlowScheme scheme = control;
            scheme.DeviceClick += (sender, e) =>
            {
                // Only senders that implement ICommandKey carry a command; any other sender shows
                // its class name instead.
                ICommandKey key = sender as ICommandKey;
                MessageBox.Show(key != null ? key.Command.ToString() : sender.GetType().Name);
            };

            // Several of these names are aliases in BusinessRoleEnum, so PumpA is the same value
            // as A1Pump and Valve2 the same as B1Valve.
            scheme.Init(new List<BusinessRoleEnum>()
            {
                BusinessRoleEnum.PumpA,
                BusinessRoleEnum.PumpB,
                BusinessRoleEnum.Valve1,
                BusinessRoleEnum.Valve2,
                BusinessRoleEnum.Valve8,
                BusinessRoleEnum.OvalveA1,
                BusinessRoleEnum.OvalveOutlet,
                BusinessRoleEnum.ValveL2004,
                BusinessRoleEnum.Valve5,
                BusinessRoleEnum.CondensityCell,
                BusinessRoleEnum.PdaCondenser1
            });

            scheme.SystemFlow = 1.0;
            scheme.PercentB = 30;
            scheme.PreColumnPressure = 0.35;
            scheme.SampleFlow = 0.5;

            scheme.UpdatePath(CommandKeyEnum.OvalveA1, new object[] { "A23" });
            scheme.UpdatePath(CommandKeyEnum.Valve2, new object[] { "B12" });
            scheme.UpdatePath(CommandKeyEnum.OvalveOutlet, new object[] { "Out1" });
            scheme.UpdatePath(CommandKeyEnum.ValveL2004, new object[] { "Load" });
            scheme.UpdatePath(CommandKeyEnum.Valve5, new object[] { "DownFlow" });
            scheme.UpdatePath(CommandKeyEnum.WorkMix, new object[] { "On" });

            // Readings are passed as text, not numbers; ValveA below gets "F3", which is not
            // numeric.
            scheme.UpdateSensorValue(SignalEnum.FlowRate, "0.42");
            scheme.UpdateSensorValue(SignalEnum.Pressure, "0.35");
            scheme.UpdateSensorValue(SignalEnum.FlowRateAssit, "0.10");
            scheme.UpdateSensorValue(SignalEnum.Cond, "12.5");
            scheme.UpdateSensorValue(SignalEnum.PH, "7.02");
            scheme.UpdateSensorValue(SignalEnum.PdaRef, "15.3");
            scheme.UpdateSensorValue(SignalEnum.ValveA, "F3");

            Window window = new Window() { Title = "ValleVia", Content = control, Width = 1220, Height = 570 };
            // Run makes this window the main window, so closing it both calls Close and ends the
            // application.
            window.Closed += (sender, e) => scheme.Close();
            application.Run(window);
        }
    }
}
