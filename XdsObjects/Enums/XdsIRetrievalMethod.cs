/*
 * Lists the ways an image document can be retrieved.
 */
using System.Xml.Serialization;

namespace XdsObjects.Enums
{
    /// <summary>
    /// Members take implicit values 0 to 4 in declaration order.
    /// </summary>
    public enum XdsIRetrievalMethod
    {
        C_Move,
        Wado_Jpg,
        Wado_Dicom,
        Rad69,
        Rad75,
    }
}
