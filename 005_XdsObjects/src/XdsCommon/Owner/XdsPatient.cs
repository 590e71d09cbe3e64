using System;
using System.Collections.Generic;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects;

/// <summary>
/// A medical person being a patient. Valid only for submission sets and document entries (using PID information)
/// </summary>
public class XdsPatient : XdsPerson
	{
	private string address;

	public XdsPatient()
		{
		}

	/// <summary>
	/// Create new XdsPatient instance
	/// </summary>
	/// <param name="Name">Patient name. Use "^" to separate blocks in name, eg "Surname^Givenname"</param>
	public XdsPatient(string Name) : base(Name)
		{
		}

	/// <summary>
	/// Patient address as a single string
	/// </summary>
	public string Address
		{
		get => address;
		set => address = value;
		}

	/// <summary>
	/// Creates the list of PID elements that represents the patient
	/// </summary>
	internal List<string> GetPidList()
		{
		List<string> list = new List<string>();
		AddPid(list, CompositeId, "PID-3");
		AddPid(list, StructuredNameHl7, "PID-5");
		AddPid(list, DOB, "PID-7");
		AddPid(list, Sex, "PID-8");
		AddPid(list, Address, "PID-11");
		AddPid(list, PhoneNumber, "PID-13");
		return list;
		}

	private void AddPid(List<string> list, string value, string field)
		{
		if (value != "")
			if (value != null)
				list.Add(field + "|" + value);
		}

	private void AddPid(List<string> list, DateTime? value, string field)
		{
		if (value.HasValue)
			list.Add(field + "|" + value.Value.ToString("yyyyMMdd"));
		}

	internal XdsPatient Copy()
		{
		return MemberwiseClone() as XdsPatient;
		}

	/// <summary>
	/// Look up this XdsPatient at a specified XDS server and return the ID at that server.
	/// </summary>
	/// <param name="WantedRoot">Look up this XDS.b domain</param>
	/// <param name="xds">XDS server info</param>
	public string WithRoot(string WantedRoot, XdsDomain xds)
		{
		return PixQuery.GetID(xds, WantedRoot, this);
		}
	}
