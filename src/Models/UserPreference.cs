/*
 * Maps a user's stored unit name to and from unit enums. GetUomEnum and GetPressureUomEnum read
 * UnitName. UpdateUom writes UomId, UnitLabel and UnitName together from an enum value.
 * CreateUserPrefrence builds a new preference for a user by calling UpdateUom and then setting the
 * data type. A preference built from Celsius reads back as Celsius, because UpdateUom stores
 * UoM.Celsius.
 */
using Melvavel.Enums;
using Melvavel.Helper;

namespace Melvavel.Models
{
    public class UserPreference
    {
        public int UserId { get; set; }
        public string DataTypeName { get; set; }
        public string UnitName { get; set; }
        public string UnitLabel { get; set; }
        public int UomId { get; set; }
        public int Id { get; set; }

        /// <summary>
        /// A blank or Celsius name gives Celsius; any other name, whatever its data type, gives
        /// Fahrenheit.
        /// </summary>
        public UnitOfMeasure GetUomEnum()
        {
            if (string.IsNullOrWhiteSpace(this.UnitName))
                return UnitOfMeasure.Celsius;

            if (this.UnitName == UoM.Celsius)
                return UnitOfMeasure.Celsius;

            return UnitOfMeasure.Fahrenheit;
        }
        /// <summary>
        /// A blank or unmatched name falls back to Millibars; only the three listed names map to
        /// their own values.
        /// </summary>
        public PressureUnitOfMeasure GetPressureUomEnum()
        {
            if (string.IsNullOrWhiteSpace(this.UnitName))
                return PressureUnitOfMeasure.Millibars;

            if (this.UnitName == UoM.InchesMercury)
                return PressureUnitOfMeasure.InchesMercury;

            if (this.UnitName == UoM.Millibars)
                return PressureUnitOfMeasure.Millibars;

            if (this.UnitName == UoM.MillimetersMercury)
                return PressureUnitOfMeasure.MillimetersMercury;

            return PressureUnitOfMeasure.Millibars;
        }

        /// <summary>
        /// Takes an object so one method serves both enums. A value of any other type, or null,
        /// leaves all three fields untouched. Each branch sets the id, label and name as a group,
        /// so the three stay paired.
        /// </summary>
        public void UpdateUom(object uom)
        {
            if (uom is UnitOfMeasure)
            {
                // The checks aren't chained with else, but each value matches at most one branch.
                if ((UnitOfMeasure)uom == UnitOfMeasure.Celsius)
                {
                    this.UomId = 6;
                    this.UnitLabel = "C";
                    this.UnitName = UoM.Celsius;
                }

                if ((UnitOfMeasure)uom == UnitOfMeasure.Fahrenheit)
                {
                    this.UomId = 7;
                    this.UnitLabel = "F";
                    this.UnitName = UoM.Fahrenheit;
                }
            }
            else if (uom is PressureUnitOfMeasure)
            {
                if ((PressureUnitOfMeasure)uom == PressureUnitOfMeasure.Millibars)
                {
                    this.UomId = 11;
                    this.UnitLabel = "mb";
                    this.UnitName = UoM.Millibars;
                }

                if ((PressureUnitOfMeasure)uom == PressureUnitOfMeasure.InchesMercury)
                {
                    this.UomId = 12;
                    this.UnitLabel = " inHg";
                    this.UnitName = UoM.InchesMercury;
                }
                if ((PressureUnitOfMeasure)uom == PressureUnitOfMeasure.MillimetersMercury)
                {
                    this.UomId = 13;
                    this.UnitLabel = "mmHg";
                    this.UnitName = UoM.MillimetersMercury;
                }
            }
        }
        /// <summary>
        /// For a HumidityUnitOfMeasure, UpdateUom sets nothing, so only UserId and DataTypeName
        /// "Humidity" are filled in; for null, only UserId is.
        /// </summary>
        public static UserPreference CreateUserPrefrence(object uom, int id)
        {
            var userPreference = new UserPreference();
            userPreference.UpdateUom(uom);
            userPreference.UserId = id;

            if (uom is UnitOfMeasure)
            {
                userPreference.DataTypeName = "Temperature";
            }
            else if (uom is HumidityUnitOfMeasure)
            {
                userPreference.DataTypeName = "Humidity";
            }
            else if (uom is PressureUnitOfMeasure)
            {
                userPreference.DataTypeName = "Pressure";
            }
            return userPreference;
        }
    }
}
