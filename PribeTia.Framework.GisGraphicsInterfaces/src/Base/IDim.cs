/*
 * One dimension entry, shown to the user through its editable label.
 */
namespace PribeTia.Framework.GisGraphicsInterfaces.Base
{
    public interface IDim
    {
        string Label { get; set; }
    }
}
