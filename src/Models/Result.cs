/*
 * Plain record of one measurement result, tied to a method, a device model, a location and a user.
 * A result can carry a single reading, a wavelength series held as a list of readings, and a curve
 * of x/y points with unit names. Each of these is a reference that may be null, so any of them can
 * be absent. The nested types are plain data with no logic.
 */
using System;
using System.Collections.Generic;

namespace Melvavel.Models
{
    public class Result
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public long AccountId { get; set; }
        public string MethodModeName { get; set; }
        public string DeviceModelName { get; set; }
        public string SerialNumber { get; set; }
        public string LocationName { get; set; }
        public bool IsDeleted { get; set; }
        /// <summary>
        /// The two result shapes are separate properties, and nothing here forces exactly one of
        /// them to be set.
        /// </summary>
        public SingleDataPointResult SingleDataPointResult { get; set; }
        public MultipleDataPointResultVm MultipleDataPointResult { get; set; }
        public string Username { get; set; }
        public string PostConcentrationUnits { get; set; }
        public DateTime Date { get; set; }
        public DataCurve Curve { get; set; }
        public Method Method { get; set; }

    }
    public class DataCurve
    {
        public List<DataPoint> Points { get; set; }
        public string XUnitsName { get; set; }
        public string YUnitsName { get; set; }
    }
    public class DataPoint
    {
        public double XValue { get; set; }
        public double YValue { get; set; }
    }

    public class SingleDataPointResult
    {
        /// <summary>
        /// Nullable, so a single-point result may have no wavelength.
        /// </summary>
        public int? Wavelength { get; set; }
        public string ResultModeName { get; set; }
        public Reading Reading { get; set; }
        public MeasurementFactor Factor { get; set; }
    }

    public class Reading
    {
        public string MeasurementMode { get; set; }
        public double Value { get; set; }
    }

    public class MeasurementFactor
    {
        public string UnitLabel { get; set; }
        /// <summary>
        /// This Value is a string, not a number, unlike Reading.Value.
        /// </summary>
        public string Value { get; set; }
    }

    public class MultipleDataPointResultVm
    {
        /// <summary>
        /// Start, end and interval are all nullable ints, and nothing here checks their ranges.
        /// </summary>
        public int? EndWavelength { get; set; }
        public int? Interval { get; set; }
        public List<Reading> Readings { get; set; }
        public string ResultModeName { get; set; }
        public int? StartWavelength { get; set; }
    }
}
