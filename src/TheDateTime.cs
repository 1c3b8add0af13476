/*
 * Stores a named moment as a long tick count, always tagged with type code 'd'.
 */
namespace Garredex
{
    internal class TheDateTime : Components
    {

        public long DateTimeTicks { get; set; }

        public TheDateTime(string componentName, long dateTimeTicks)
        {
            ComponentName = componentName;
            ComponentType = 'd';
            DateTimeTicks = dateTimeTicks;
        }
    }
}
