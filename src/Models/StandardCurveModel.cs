/*
 * Plain record of one standard curve: a concentration value and its units, the curve fit as an
 * int, replicate settings and the curve's readings.
 */
using System.Collections.Generic;
namespace Melvavel.Models
{
    public class StandardCurveModel
    {
        public string ConcentrationUnits { get; set; }
        public double ConcentrationValue { get; set; }
        public int CurveFit { get; set; }
        public List<Reading> Readings { get; set; }
        public bool AutomaticReplicates { get; set; }
        public int ReplicateCount { get; set; }
    }
}
