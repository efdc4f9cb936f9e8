/*
 * Returns two fixed caption strings from a property.
 */
namespace DevExpress.UserSkins  {
    public class PribeTiaSkin  {

        public PribeTiaSkin() { }

        public string[] SkinInfo1 {
            get {
                // Each read builds a new array, so changes a caller makes never reach later reads.
                string[] Caption = new string[2];
                Caption[0] = @"Office 2013 Delta";
                Caption[1] = @"office 2013 delta.";
                return Caption;
            }
        }

    }
}
