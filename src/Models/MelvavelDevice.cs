/*
 * Plain device record that links a string Id and a serial number to an account, a location name, a
 * group and a CalibrationStatus value.
 */
namespace Melvavel.Models
{
    public class MelvavelDevice
    {
        public string Id { get; set; }
        public long AccountId { get; set; }
        public string Name { get; set; }
        public string SerialNumber { get; set; }
        public string DeviceModelId { get; set; }
        public string LocationName { get; set; }
        public CalibrationStatus CalibrationStatus { get; set; }
        public string GroupId { get; set; }

    }
}
