/*
 * Models three-part program versions and an XML update manifest listing published versions with
 * their change notes. jwVersion parses and formats "major.minor.release" text and compares
 * versions part by part through its operators. UpdateInfoVersion is one manifest entry; its
 * implicit conversion to jwVersion lets UpdateInfo run those comparisons to find the highest
 * listed version. UpdateInfo is read with XmlSerializer from an address or a file and written back
 * to a file.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;


namespace PRILARIX.Programs.Versions
{
    /// <summary>
    /// Comparisons go only through the operators: Equals and GetHashCode keep reference identity,
    /// so two equal versions can still be unequal to Equals and land in different hash buckets.
    /// </summary>
    public class jwVersion
    {
        int major;
        public int Major
        {
            get { return major; }
            set { major = value; }
        }
        int minor;
        public int Minor
        {
            get { return minor; }
            set { minor = value; }
        }
        int release;
        public int Release
        {
            get { return release; }
            set { release = value; }
        }

        public jwVersion(int major, int minor, int release)
        {
            Major = major;
            Minor = minor;
            Release = release;
        }
        public jwVersion(int major, int minor) : this(major, minor, 0) { }
        public jwVersion(string verze)
        {
            // A null string throws here on Split, before any part is parsed.
            string[] ver = verze.Split('.');
            if (ver.Length >= 2)
            {
                Major = short.Parse(ver[0]);
                Minor = short.Parse(ver[1]);
                if (ver.Length > 2)
                    Release = short.Parse(ver[2]);
                else
                    Release = 0;
            }
            else
            {
                // Text with no dot, such as "5" or an empty string, yields 0.0.0 instead of
                // throwing.
                Major = 0;
                Minor = 0;
                Release = 0;
            }
        }

        public override string ToString()
        {
            // Always prints three parts, so "1.2" parsed and printed comes back as "1.2.0".
            return Major + "." + Minor + "." + Release;
        }






        public static bool operator ==(jwVersion ver1, jwVersion ver2)
        {
            // A null on either side gives false, even when both are null, and != then gives true.
            if ((object)ver1 == null || (object)ver2 == null) return false;

            return ((ver1.Major == ver2.Major) && (ver1.Minor == ver2.Minor) && (ver1.Release == ver2.Release));

        }
        public static bool operator !=(jwVersion ver1, jwVersion ver2)
        {
            if ((object)ver1 == null || (object)ver2 == null) return true;

            return !((ver1.Major == ver2.Major) && (ver1.Minor == ver2.Minor) && (ver1.Release == ver2.Release));

        }
        public static bool operator >(jwVersion ver1, jwVersion ver2)
        {
            if ((object)ver1 == null || (object)ver2 == null) return false;

            // Compares numerically from the most significant part down: 1.10.0 > 1.9.5 because
            // Major ties and Minor 10 > 9, although the text "1.10" sorts before "1.9".
            return ((ver1.Major > ver2.Major) || ((ver1.Major == ver2.Major) && (ver1.Minor > ver2.Minor)) || ((ver1.Major == ver2.Major) && (ver1.Minor == ver2.Minor) && (ver1.Release > ver2.Release)));
        }
        public static bool operator <(jwVersion ver1, jwVersion ver2)
        {
            // With a null operand both < and > are false.
            if ((object)ver1 == null || (object)ver2 == null) return false;
            return (((ver2.Major > ver1.Major) || ((ver2.Major == ver1.Major) && (ver2.Minor > ver1.Minor)) || ((ver2.Major == ver1.Major) && (ver2.Minor == ver1.Minor) && (ver2.Release > ver1.Release))));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }
    }

    [Serializable]
    public class UpdateInfoVersion
    {
        int major;
        /// <summary>
        /// Major, Minor and Release serialize as attributes on the entry element rather than as
        /// child elements.
        /// </summary>
        [XmlAttribute]
        public int Major
        {
            get { return major; }
            set { major = value; }
        }

        int minor;
        [XmlAttribute]
        public int Minor
        {
            get { return minor; }
            set { minor = value; }
        }

        int release;
        [XmlAttribute]
        public int Release
        {
            get { return release; }
            set { release = value; }
        }
        List<string> changes = new List<string>();
        /// <summary>
        /// The list is written unwrapped, one Changes element per string.
        /// </summary>
        [XmlElement("Changes")]
        public List<string> Changes
        {
            get { return changes; }
            set { changes = value; }
        }

        public static implicit operator jwVersion(UpdateInfoVersion d)
        {
            // Builds a new jwVersion each time, carrying the numbers but not the change list.
            return new jwVersion(d.Major, d.Minor, d.Release);
        }




        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }
    }

    [Serializable]
    public class UpdateInfo
    {
        string program;
        public string Program
        {
            get { return program; }
            set { program = value; }
        }
        string url;
        public string Url
        {
            get { return url; }
            set { url = value; }
        }
        List<UpdateInfoVersion> versions = new List<UpdateInfoVersion>();
        /// <summary>
        /// Each entry appears as a repeated Version element directly under the root.
        /// </summary>
        [XmlElement("Version")]
        public List<UpdateInfoVersion> Versions
        {
            get { return versions; }
            set { versions = value; }
        }

        public jwVersion VerzeNaInternetu
        {
            get
            {
                if (versions.Count > 0)
                {
                    // Starts from the first entry; since the test is a strict >, an equal later
                    // entry never replaces it, and an empty list returns null.
                    jwVersion vv = versions[0];
                    foreach (UpdateInfoVersion uiv in versions)
                    {
                        if (uiv > vv) vv = uiv;
                    }
                    return vv;
                }
                return null;
            }
        }


        #region Komunikace s Internetem
        /// <summary>
        /// Aktualizuj data.
        /// </summary>
        /// <param name="adresa">Adresa XML souboru.</param>
        /// <returns>Vlastní aktualizační informace.</returns>
        public static UpdateInfo DownloadFromWeb(string adresa)
        {
            
            //Stáhnout nejnovější verzi vlastních informací
            try
            {
                // Any failure, whether network, missing file or malformed XML, is swallowed and
                // returns null, so callers must check for null.
                using (XmlReader read = XmlReader.Create(adresa))
                {
                    XmlSerializer xml = new XmlSerializer(typeof(UpdateInfo));
                    return (UpdateInfo)xml.Deserialize(read);
                }
            }
            catch { return null; }
        }
        #endregion

        #region Komunikace se soubory
        public void SaveToFile(string fileName)
        {
            XmlSerializer xml = new XmlSerializer(typeof(UpdateInfo));
            // File.Create overwrites an existing file.
            using (Stream outputs = File.Create(fileName))
            {
                xml.Serialize(outputs, this);
                outputs.Flush();
            }
        }
        public static UpdateInfo LoadFromFile(string fileName)
        {
            XmlSerializer xml = new XmlSerializer(typeof(UpdateInfo));
            // FileMode.Open needs the file to exist; unlike DownloadFromWeb, errors here propagate
            // to the caller.
            using (Stream inputs = File.Open(fileName, FileMode.Open))
            {
                return (UpdateInfo)xml.Deserialize(inputs);
            }
        }
        #endregion
    }
}
