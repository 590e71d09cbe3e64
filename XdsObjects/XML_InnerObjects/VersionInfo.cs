/*
 * Carries only a versionName XML attribute, which stays null unless set.
 */
namespace XdsObjects.XML_InnerObjects
{
    public class VersionInfo
    {
        [System.Xml.Serialization.XmlAttribute()]
        public string versionName;

        public VersionInfo()
        {

        }
    }
}
