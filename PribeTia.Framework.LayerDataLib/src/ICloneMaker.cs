/*
 * Declares one untyped cloning operation that takes and returns object.
 */
namespace PribeTia.Framework.LayerDataLib
{
    public interface ICloneMaker
    {
        object Clone(object src);
    }
}
