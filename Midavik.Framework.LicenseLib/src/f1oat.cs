// Stand-in for a class of the licence library whose name is hidden; only its constructor is
// called and its work is unknown, so it does nothing.
namespace Midavik.Framework.LicenseLib
{
    public class f1oat
    {
    }
}
