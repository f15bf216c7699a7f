/*
 * Plain data shapes for a device accessory, with no logic. AccessoryVm nests optional cell-changer
 * and sipper-pump settings, a nullable cuvette limit and a list of turret states. Every property
 * is a settable auto-property, so references that are never set stay null.
 */
using System.Collections.Generic;

namespace Melvavel.Models
{
    public class AccessoryVm
    {
        public string AccessoryType { get; set; }
        public CellChangerProperties CellChangerProperties { get; set; }
        /// <summary>
        /// Nullable, so an accessory can carry no cuvette limit at all.
        /// </summary>
        public int? MaxCuvettes { get; set; }
        public SipperPumpProperties SipperPumpProperties { get; set; }
        public List<TurretState> Turrets { get; set; }
    }

    public class CellChangerProperties
    {
        public int DwellTime { get; set; }
        public int ManualCuvetteSelected { get; set; }
        public bool ManualOperation { get; set; }
    }

    public class SipperPumpProperties
    {
        public long Airgap { get; set; }
        public bool IsBidirectional { get; set; }
        public bool IsReversePumpDirection { get; set; }
        public bool ManualOperation { get; set; }
        public long Sample { get; set; }
    }

    public class TurretState
    {
        public string CuvetteStates { get; set; }
        public int CycleCount { get; set; }
    }
}
