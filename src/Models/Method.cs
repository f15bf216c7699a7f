/*
 * Plain record of a measurement method with no logic: its account, accessory setup, wavelengths,
 * parameters, standard curves and an optional equation.
 */
using System;
using System.Collections.Generic;

namespace Melvavel.Models
{
    public class Method
    {
        public string Name { get; set; }
        public string Username { get; set; }
        public long AccountId { get; set; }
        public AccessoryVm Accessory { get; set; }
        public DateTime Date { get; set; }
        public string Id { get; set; }
        public List<int> Wavelengths { get; set; }
        public bool RereadReplicates { get; set; }
        public string MethodMode { get; set; }
        public string SerialNumber { get; set; }
        /// <summary>
        /// A list of pairs rather than a dictionary, so duplicate keys can coexist.
        /// </summary>
        public List<KeyValuePair<string, string>> Parameters { get; set; }
        public List<StandardCurveModel> StandardCurves { get; set; }
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Starts as null, so code that reads Equation must handle methods that carry none.
        /// </summary>
        public EquationVm Equation { get; set; } = null;
    }
}
