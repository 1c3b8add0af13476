/*
 * Stores a named text value, always tagged with type code 't'.
 */
namespace Garredex
{
    internal class TextData : Components
    {

        public string TextValue { get; set; } = "";

        public TextData(string componentName, string textValue)
        {
            ComponentName = componentName;
            ComponentType = 't';
            TextValue = textValue;
        }
    }
}
