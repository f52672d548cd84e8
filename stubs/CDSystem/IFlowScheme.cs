// Stand-in for the CDSystem host program's interface through which it loads a flow scheme.
using CDSystem.Parameter;
using System;
using System.Collections.Generic;

namespace CDSystem.Common.Interface
{
    public interface IFlowScheme
    {
        event EventHandler DeviceClick;

        void Init(List<BusinessRoleEnum> businesses);

        void UpdatePath(CommandKeyEnum cmd, object[] param);

        void UpdateSensorValue(SignalEnum signal, string data);

        double SystemFlow { set; }

        double PercentB { set; }

        double PreColumnPressure { set; }

        double SampleFlow { set; }

        void Close();
    }
}
