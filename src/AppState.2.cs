/*
 * Lists the three states the application can be in.
 */
namespace Garredex
{
    public enum AppState
    {
        Activated,
        Trial,
        ReadOnly
    }
}
