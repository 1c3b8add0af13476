/*
 * Records one connection entry of a component: its number and name, a reference designator, and
 * the name and designator of the component at the other end.
 */
namespace Garredex
{
    internal class ConnectionData : Components
    {

        public long ConnectionEntryNumber { get; set; }
        public string ConnectionEntryName { get; set; } = "";
        public string ReferenceDesignator { get; set; } = "";
        public string ReciprocalComponentName { get; set; } = "";
        public string ReciprocalReferenceDesignator { get; set; } = "";
        /// <summary>
        /// Stored as a short; it stays zero unless the constructor's optional last argument is
        /// given.
        /// </summary>
        public short IsAuto { get; set; } = 0;

        public ConnectionData(string componentName, char componentType, long connectionEntryNumber, string connectionEntryName, string referenceDesignator, string reciprocalComponentName, string reciprocalReferenceDesignator, short is_auto = 0)
        {
            ComponentName = componentName;
            // Unlike the other subclasses, the type code comes from the caller rather than being
            // fixed.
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
