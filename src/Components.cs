/*
 * Defines the data records the program stores, each with a name and a one-character type code. The
 * numeric, text and date-time entries set their codes to 'n', 't' and 'd' in their constructors. A
 * connection entry takes its code from the caller and pairs a reference designator with a
 * reciprocal component and designator. The base default 'z' stays only when no constructor assigns
 * a code.
 */
namespace Garredex
{
    internal abstract class Components
    {
        public string ComponentName { get; set; } = "";
        public char ComponentType { get; set; } = 'z';
    }

    internal class NumericData: Components
    {
        /// <summary>
        /// Decimal holds base-ten values such as 0.1 exactly, and Units is free text stored beside
        /// the number.
        /// </summary>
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

    internal class TextData: Components
    {
        public string TextValue { get; set; } = "";

        public TextData(string componentName, string textValue)
        {
            ComponentName = componentName;
            ComponentType = 't';
            TextValue = textValue;
        }
    }

    internal class TheDateTime: Components
    {
        public long DateTimeTicks { get; set; }

        public TheDateTime(string componentName, long dateTimeTicks)
        {
            ComponentName = componentName;
            ComponentType = 'd';
            DateTimeTicks = dateTimeTicks;
        }
    }

    internal class ConnectionData: Components
    {
        public long ConnectionEntryNumber { get; set; }
        public string ConnectionEntryName { get; set; } = "";
        public string ReferenceDesignator { get; set; } = "";
        public string ReciprocalComponentName { get; set; } = "";
        public string ReciprocalReferenceDesignator { get; set; } = "";
        /// <summary>
        /// Defaults to 0 through the optional constructor parameter, so callers may leave it out.
        /// </summary>
        public short IsAuto { get; set; } = 0;

        public ConnectionData(string componentName, char componentType, long connectionEntryNumber, string connectionEntryName, 
            string referenceDesignator, string reciprocalComponentName, string reciprocalReferenceDesignator, short is_auto = 0)
        {
            ComponentName = componentName;
            ComponentType = componentType;
            ConnectionEntryNumber = connectionEntryNumber;
            ConnectionEntryName = connectionEntryName;
            ReferenceDesignator = referenceDesignator;
            ReciprocalComponentName = reciprocalComponentName;
            ReciprocalReferenceDesignator = reciprocalReferenceDesignator;
            IsAuto = is_auto;
        }
    }
}
