using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace XdsObjects;

/// <summary>
///     Represents a patient for an XDS query. This class is used for the RespondingGateway_CrossGatewayPatientDiscovery
///     request type.
///     Use XdsDomain.QueryPatient to find matching patients.
/// </summary>
public class XdsPatient : XdsPerson
{
    /// <summary>
    ///     Creates an XDS patient object.
    /// </summary>
    public XdsPatient()
    {
    }

    /// <summary>
    ///     Creates an XDS patient object with the specified name
    /// </summary>
    /// <param name="Name">The name of the patient, separated using ^</param>
    public XdsPatient(string Name) : base(Name)
    {
    }

    /// <summary>
    /// Each entry is "PID-n|value", in fixed field order; a missing field is left out, not added
    /// blank.
    /// </summary>
    internal List<string> HCElements()
    {
        var HC = new List<string>();

        addElement(HC, CompositeId, "PID-3");
        addElement(HC, StructuredNameHl7, "PID-5");
        addElement(HC, DOB, "PID-7");
        addElement(HC, Sex, "PID-8");
        addElement(HC, Address, "PID-11");
        addElement(HC, PhoneNumber, "PID-13");

        return HC;
    }

    /// <summary>
    /// Adds an entry only when the string is neither null nor empty.
    /// </summary>
    private void addElement(List<string> HC, string str, string value)
    {
        if (str != null)
            if (str.Length > 0) HC.Add(value + "|" + str);
    }

    private void addElement(List<string> HC, DateTime? dt, string value)
    {
        // A DOB of 5 March 1980 becomes "PID-7|19800305"; the time part is dropped.
        if (dt.HasValue) HC.Add(value + "|" + dt.Value.ToString("yyyyMMdd"));
    }

    internal XdsPatient Cast()
    {
        // MemberwiseClone is a shallow copy, so reference-type fields stay shared with this
        // patient.
        return MemberwiseClone() as XdsPatient;
    }

    /// <summary>
    ///     Returns the first ID found in the patient that is within the wanted domain
    ///     Returns null if no ID match the specified domain
    /// </summary>
    /// <param name="WantedRoot">The wanted root. It is valid to use values of either FIELD_PATIENT_ID_XDS_HIE or FIELD_PATIENT_ID_XDS_BASE</param>
    public string WithRoot(string WantedRoot, XdsDomain xds)
    {
        return PixQuery.GetID(xds, WantedRoot, this);
    }

    /// <summary>
    ///     The address of the patient
    /// </summary>
    [XmlIgnore]
    public string Address
    {
        get => address;
        set => address = value;
    }

    private string address;
}
