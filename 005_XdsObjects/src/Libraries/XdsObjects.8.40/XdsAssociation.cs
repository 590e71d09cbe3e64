using System;
using System.Collections.Generic;
using System.Linq;
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects
{
  /// <summary>
  /// Wrapper class for an XDS Association
  /// </summary>
  public class XdsAssociation
  {
    /// <summary>
    /// Construct a null XDS association
    /// </summary>
    public XdsAssociation() 
    {
      ExtraSlots = new List<XdsSlot>();
    }

    /// <summary>
    /// Construct a new XDS association
    /// </summary>
    /// <param name="uuid">UUID to use in the association</param>
    /// <param name="sourceUUID">UUID of the source object</param>
    /// <param name="targetUUID">UUID of the target object</param>
    /// <param name="type">Type/purpose of the association</param>
    public XdsAssociation(string uuid, string sourceUUID, string targetUUID, AssociationType type)
    {
      UUID = uuid;
      SourceUUID = sourceUUID;
      TargetUUID = targetUUID;
      Type = type;
      ExtraSlots = new List<XdsSlot>();
    }

    /// <summary>
    /// Constructs an XDS Association from an XML association
    /// </summary>
    /// <param name="association">XML Association</param>
    internal XdsAssociation(XML_InnerObjects.Association association)
    {
      UUID = association.id;
      SourceUUID = association.sourceObject;
      TargetUUID = association.targetObject;
      Type = MCRInterperter.Interpert<AssociationType>(association.associationType);
      Slot tmp;
      if ((tmp = association.Slots.GetAndRemove("SubmissionSetStatus")) != null)
      {
        SubmissionSetStatus = tmp.ValueList[0];
      }

      var classification = association.Classifications.FirstOrDefault(x => x.classificationScheme == CodedValues.CodingScheme.EbRR_v3_Associations);
      if (classification != null)
      {
        var val = classification.Slots.GetAndRemove("codingScheme");
        if (val != null && classification.Name != null)
        {
          XdsRelationship = new XdsRelationship() { DocumentRelation = MCRInterperter.Interpert<AssociationType>(association.associationType), ParentUuid = TargetUUID };
          XdsRelationship.Reason = new XdsCode() { CodingScheme = classification.classificationScheme, CodeValue = val.ValueList[0], CodeMeaning = new XdsInternationalString(classification.Name) };
        }
      }

      ExtraSlots = new List<XdsSlot>();
      foreach (Slot i in association.Slots)
        ExtraSlots.Add(new XdsSlot(i));
    }

    /// <summary>
    /// UUID of the association
    /// </summary>
    public string UUID { get; set; }
    /// <summary>
    /// UUID of the metadata element that is the source of the association
    /// </summary>
    public string SourceUUID { get; set; }
    /// <summary>
    /// UUID of the metadata element that is the target of the association
    /// </summary>
    public string TargetUUID { get; set; }
    /// <summary>
    /// The type/purpose of the association
    /// </summary>
    public AssociationType Type { get; set; }
    /// <summary>
    /// The type (int) of the association
    /// </summary>
    public int TypeAsInt { get { return (int)Type; } set { Type = (XdsObjects.Enums.AssociationType)value; } }
    /// <summary>
    /// The submission set status - only relevant if the Association is of type AssociationType.SnapshotOf
    /// </summary>
    public string SubmissionSetStatus { get; set; }
    public List<XdsSlot> ExtraSlots { get; private set; }
    public XdsRelationship XdsRelationship { get; set; }
  }
}
