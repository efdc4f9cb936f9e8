/*
 * Declares dictionary operations Create and Load, each returning a bool.
 */
namespace Midavik.Plugins.DML.Common.Dictionaries
{
    interface IDMLDictionary
    {
        bool Create();
        bool Load();
    }
}
