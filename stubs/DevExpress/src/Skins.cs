// Stand-in for DevExpress.Skins and DevExpress.LookAndFeel (DevExpress WinForms is not served):
// there are no skins, so registering and choosing one does nothing.
using System.Reflection;

namespace DevExpress.Skins
{
    public class SkinManager
    {
        private static readonly SkinManager _default = new SkinManager();
        public static SkinManager Default { get { return _default; } }
        public void RegisterAssembly(Assembly assembly) { }
        public static void EnableFormSkins() { }
    }
}

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        private static readonly UserLookAndFeel _default = new UserLookAndFeel();
        public static UserLookAndFeel Default { get { return _default; } }
        public void SetSkinStyle(string skinName) { }
    }
}
