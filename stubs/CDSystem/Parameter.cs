// Stand-in for the CDSystem host program's parameter enums: only the members that ValleVia uses.

namespace CDSystem.Parameter
{
    /// <summary>
    /// Devices that the host fits. The Model classes place and orient a device by one name and
    /// ValleVia1 creates it by another, so each second name is an alias of the first.
    /// </summary>
    public enum BusinessRoleEnum
    {
        A1Pump,
        A2Pump,
        A2Valve,
        A3Valve,
        A4Valve,
        B1Valve,
        BufferValve,
        InjectValve,
        KPump,
        SyringePump,
        Syringe2,
        OvalveB1,
        Valve5,
        DirectColumn,
        Connector,
        WorkMixLess,
        Condenser,
        CondensityCell,
        PdaCondenser1,
        PumpA = A1Pump,
        PumpB = A2Pump,
        Valve1 = A2Valve,
        OvalveA1 = A3Valve,
        Valve8 = A4Valve,
        Valve2 = B1Valve,
        OvalveOutlet = BufferValve,
        ValveL2004 = InjectValve,
    }

    public enum CommandKeyEnum
    {
        A1Pump,
        KPump,
        MainValve,
        Connector,
        OvalveA1,
        OvalveOutlet,
        Valve2,
        Valve5,
        ValveL2004,
        WorkMix,
        IsRun,
        IsStop,
    }

    public enum SignalEnum
    {
        FlowRate,
        FlowRateAssit,
        Pressure,
        Cond,
        PH,
        PdaRef,
        ValveA,
    }

    public enum InjectValvePositionEnum
    {
        Inject,
        Load,
        Packaging,
        Direct,
    }
}
