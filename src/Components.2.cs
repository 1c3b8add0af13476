/*
 * Base for stored items: a name plus a one-character type code.
 */
namespace Garredex
{
    internal abstract class Components
    {

        public string ComponentName { get; set; } = "";
        public char ComponentType { get; set; } = 'z';

        protected Components()
        { }
    }
}
