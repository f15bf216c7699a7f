/*
 * Plain record of an equation: its type, its concentration unit and a list of numeric factors.
 */
using System.Collections.Generic;

namespace Melvavel.Models
{
    public class EquationVm
    {
        public string ConcentrationUnit { get; set; }

        public string EquationType { get; set; }

        public List<double> Factors { get; set; }
    }
}
