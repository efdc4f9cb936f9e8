/*
 * Declares an empty internal class whose only member is a parameterless constructor.
 */
namespace Midavik.Framework.BusinessObjects.Access
{
    class BoDataAdapter
    {
        public BoDataAdapter()
        {
        }
    }
}
