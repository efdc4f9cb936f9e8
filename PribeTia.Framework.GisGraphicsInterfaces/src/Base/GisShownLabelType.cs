/*
 * Chooses which text, code or name, a layer's labels show.
 */
namespace PribeTia.Framework.GisGraphicsInterfaces.Base
{
    public enum GisShownLabelType
    {
        Code,
        Name,
    }
}
