/*
 * Searches a form's control tree depth-first and returns the first control that is an instance of
 * the given type, or null when none matches. The Form overload tests each top-level control and
 * passes its children to the Control overload, which recurses the same way. Matches are therefore
 * found in pre-order: a control is tested before its own children, and its children before its
 * later siblings.
 */
using System;
using System.Windows.Forms;
using System.Reflection;


namespace Midavik.Framework.Gui.GuiHelper
{
    public class MidavikControlHelper
    {
        public static System.Windows.Forms.Control FindControlOfType (Type searchType, System.Windows.Forms.Form parentForm)
        {
            System.Windows.Forms.Control retControl=null;
            foreach (System.Windows.Forms.Control c in parentForm.Controls )
            {
                if (searchType.IsInstanceOfType(c))
                {
                    return c;
                }
                // c is typed as Control, so this call resolves to the Control overload below.
                retControl = FindControlOfType(searchType,c);
                if (retControl != null)
                {
                    return retControl;
                }
            }
            return null;
        }

        public static System.Windows.Forms.Control FindControlOfType(Type searchType, System.Windows.Forms.Control parent)
        {
            System.Windows.Forms.Control created;

            foreach (System.Windows.Forms.Control c in parent.Controls)
            {
                if (searchType.Equals(c.GetType()))
                {
                    return c;
                }
                if (searchType.IsInstanceOfType(c))
                {
                    return c;
                }
                created = FindControlOfType(searchType, c);
                if (created != null)
                {
                    return created;
                }
            }
            return null;
        }
    }
}
