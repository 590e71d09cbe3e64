/*
 * Maps each participant object ID type to the exact text XmlSerializer writes and reads, so the
 * XML carries that text rather than the member name. Values 1 to 12 serialize as their own number,
 * while the later members use fixed strings.
 */
using System.Xml.Serialization;

namespace XdsObjects.XML_InnerObjects.Enums
{
    public enum ParticipantObjectIDTypeCode
    {
        [XmlEnum("1")]Medical_Record_Number = 1,
        [XmlEnum("2")]Patient_Number = 2,
        [XmlEnum("3")]Encounter_Number = 3,
        [XmlEnum("4")]Enrollee_Number = 4,      
        [XmlEnum("5")]Social_Security_Number = 5,     
        [XmlEnum("6")]Account_Number = 6,        
        [XmlEnum("7")]Guarantor_Number = 7,        
        [XmlEnum("8")]Report_Name = 8,        
        [XmlEnum("9")]Report_Number = 9,
        [XmlEnum("10")] Search_Criteria = 10,
        [XmlEnum("11")] User_Identifier = 11,
        [XmlEnum("12")] URI = 12,
        //IHE
        [XmlEnum("ITI-18")] ITI_18 = 13,
        /// <summary>
        /// From ITI_18 on, the integer value and the XML text differ. For example, ITI_41 is 14 in
        /// code but is written as "ITI-41", so casting a number taken from the XML does not give
        /// the matching member.
        /// </summary>
        [XmlEnum("ITI-41")] ITI_41 = 14,
        [XmlEnum("ITI-42")] ITI_42 = 15,
        [XmlEnum("ITI-43")] ITI_43 = 16, 
        [XmlEnum("ITI-45")] ITI_45 = 17,
        //IHE XDS
        [XmlEnum("urn:uuid:a54d6aa5-d40d-43f9-88c5-b4633d873bdd")] IHE_XDS_Metadata = 18,
        /// <summary>
        /// Reading text that matches no XmlEnum string here makes deserialization throw.
        /// </summary>
        [XmlEnum("110180")] Code_110180 = 19,
        [XmlEnum("110181")] Code_110181 = 20,
        [XmlEnum("110182")] Code_110182 = 21
    }
}
