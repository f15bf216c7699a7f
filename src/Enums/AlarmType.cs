/*
 * Kinds of device and logging alarm or event; members take values from 0 upward in order, so
 * inserting one renumbers every later member.
 */
namespace Melvavel.Enums
{
    public enum AlarmType
    {
        AlarmOut,
        AlarmIn,
        AlarmAcknowledge,
        LowBattery,
        LostConnectivity,
        NoAlarm,
        MaxAlarmOut,
        MinAlarmOut,
        MaxAlarmIn,
        MinAlarmIn,
        ConnectvityRestored,
        SettingChanged,
        DeviceChecked,
        LoggingStarted,
        PumpOffline,
        DispenseOn,
        DispenseOff,
        PumpHeadOpen,
        AuxInputOpen,
        AuxInputClosed
    }
}
