/*
 * Stores a named decimal value with its units text, always tagged with type code 'n'.
 */
namespace Garredex
{
    internal class NumericData : Components
    {

        public decimal NumericValue { get; set; } = 0.0m;
        public string Units { get; set; } = "";

        public NumericData(string componentName, decimal numericValue, string units)
        {
            ComponentName = componentName;
            ComponentType = 'n';
            NumericValue = numericValue;
            Units = units;
        }
    }
}
