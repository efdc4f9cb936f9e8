// Stand-in for the licence library, whose key scheme is not in this repository: it reads the
// licence file but accepts no licence, so the program always runs unregistered; DecodeBuf leaves
// the map buffers as they are.
using System.Collections.Generic;
using System.IO;

namespace Midavik.Framework.LicenseLib
{
    /// <summary>
    /// Holds the licences of the licence file and tells whether this copy is registered.
    /// </summary>
    public class LicenseMan
    {
        private static readonly LicenseMan _instance = new LicenseMan();
        private readonly List<string> _licences = new List<string>();

        private LicenseMan()
        {
        }

        public static LicenseMan Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Reads one licence key a line; none can be verified here, so none is kept.
        /// </summary>
        public void LoadLicences(Stream stream)
        {
            var reader = new StreamReader(stream);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (IsValidLicence(line.Trim()))
                    _licences.Add(line.Trim());
            }
        }

        /// <summary>
        /// A licence key is refused: the scheme that would verify it is unknown.
        /// </summary>
        public bool IsValidLicence(string licenceKey)
        {
            return false;
        }

        public bool IsRegistered()
        {
            return _licences.Count > 0;
        }

        /// <summary>
        /// Map files are read and written as they are: no decoding.
        /// </summary>
        public void DecodeBuf(byte[] buf, int pos, int len, ushort mapId)
        {
        }
    }
}
