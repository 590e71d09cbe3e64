/*
 * Holds one participant of an audit message as an XML-serializable record. Its scalar values are
 * written as attributes on the element, and its role codes are written as repeated child elements.
 * The NetworkAccessPointTypeCode setter turns on a companion flag that decides whether that
 * attribute is written at all.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects {
    public class ActiveParticipant {
        
        private string userIDField;
        
        private string alternativeUserIDField;
        
        private string userNameField;
        
        private bool userIsRequestorField;
        
        private XdsObjects.XML_InnerObjects.Enums.NetworkAccessPointTypeCode networkAccessPointTypeCodeField;
        
        /// <summary>
        /// This follows the XmlSerializer "Specified" pattern: while it is false, the
        /// NetworkAccessPointTypeCode attribute is left out of the output. XmlIgnore keeps the flag
        /// itself from being written.
        /// </summary>
        [XmlIgnore()]
        public bool NetworkAccessPointTypeCodeSpecified;
        
        private string networkAccessPointIDField;
        
        /// <summary>
        /// The list starts empty, so callers can Add to it without a null check. An empty list
        /// writes no RoleIDCode elements.
        /// </summary>
        private List<CodedValueString> roleIDCodesField = new List<CodedValueString>();
        
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to build instances when
        /// reading XML.
        /// </summary>
        public ActiveParticipant() {
        }
        
        public ActiveParticipant(string UserID) {
            this.userIDField = UserID;
        }
        
        [XmlAttribute("UserID")]
        public string UserID {
            get {
                return this.userIDField;
            }
            set {
                this.userIDField = value;
            }
        }
        
        [XmlAttribute("AlternativeUserID")]
        public string AlternativeUserID {
            get {
                return this.alternativeUserIDField;
            }
            set {
                this.alternativeUserIDField = value;
            }
        }
        
        [XmlAttribute("UserName")]
        public string UserName {
            get {
                return this.userNameField;
            }
            set {
                this.userNameField = value;
            }
        }
        
        /// <summary>
        /// This is a plain bool with no Specified flag, so the attribute is always written, as
        /// "false" when it was never set.
        /// </summary>
        [XmlAttribute("UserIsRequestor")]
        public bool UserIsRequestor {
            get {
                return this.userIsRequestorField;
            }
            set {
                this.userIsRequestorField = value;
            }
        }
        
        /// <summary>
        /// Each item is written as its own RoleIDCode element directly under the participant, with
        /// no wrapping list element.
        /// </summary>
        [XmlElement("RoleIDCode")]
        public List<CodedValueString> RoleIDCodes {
            get {
                return this.roleIDCodesField;
            }
            set {
                this.roleIDCodesField = value;
            }
        }
        
        [XmlAttribute("NetworkAccessPointTypeCode")]
        public XdsObjects.XML_InnerObjects.Enums.NetworkAccessPointTypeCode NetworkAccessPointTypeCode {
            get {
                return this.networkAccessPointTypeCodeField;
            }
            set {
                // Any assignment sets the flag, even one of the enum's default value, so the
                // attribute is written from then on. The setter never clears the flag; reset the
                // field directly to omit the attribute again.
                NetworkAccessPointTypeCodeSpecified = true;
                this.networkAccessPointTypeCodeField = value;
            }
        }
        
        [XmlAttribute("NetworkAccessPointID")]
        public string NetworkAccessPointID {
            get {
                return this.networkAccessPointIDField;
            }
            set {
                this.networkAccessPointIDField = value;
            }
        }
    }
}
