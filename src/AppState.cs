/*
 * Defines an enum of three named values, Activated, Trial and ReadOnly, numbered 0 to 2.
 */
namespace Garredex
{
    public enum AppState
    {
        Activated = 0,
        Trial = 1,
        ReadOnly = 2,
    }
}
