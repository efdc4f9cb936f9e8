/*
 * Holds the package-relative URIs of the map control folder and the template configuration part.
 */
using System;

namespace Midavik.Framework.FileManager
{
    public class MidavikTemplateDefinition
    {
        public static readonly Uri MapControlFolder = new Uri(@"/MapInfo/", UriKind.Relative);
        public static readonly Uri TemplateConfigFile = new Uri(@"/templateInfo.xml", UriKind.Relative);
    }
}
