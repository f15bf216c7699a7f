/*
 * Plain record of a country's code, name, dialing code and mask, with lowercase property names.
 */
namespace Melvavel.Models
{
    public class Country
    {
        public string code { get; set; }
        public string name { get; set; }
        public string dial_code { get; set; }  
        public string mask { get; set; }

    }
}
