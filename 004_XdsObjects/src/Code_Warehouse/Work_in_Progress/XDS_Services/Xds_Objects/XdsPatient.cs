/*
 * Models a patient on top of XdsPerson with an extra address, and renders its identity fields as
 * HL7 PID entries, each written as field name, a pipe, then the value.
 */
using System;
using System.Collections.Generic;
using DicomObjects;

namespace XdsObjects
{
    public class XdsPatient: XdsPerson
    {
        public XdsPatient()
        {
        }

        public XdsPatient(string Name):
            base (Name)
        {
        }

        internal List<string> ToHl7Pid()
        {
            List<string> Pid;

            Pid = new List<string>();
            // Null or empty values are skipped, so only the fields that are set appear, in this
            // fixed order.
            AddHl7Segment(Pid, CompositeId, "PID-3");
            AddHl7Segment(Pid, StructuredNameHl7, "PID-5");
            AddHl7Segment(Pid, DOB, "PID-7");
            AddHl7Segment(Pid, Sex, "PID-8");
            AddHl7Segment(Pid, Address, "PID-11");
            AddHl7Segment(Pid, PhoneNumber, "PID-13");
            return(Pid);
        }

        private void AddHl7Segment(List<string> Pid, string Data, string Segment)
        {
            if ((Data != null) && (Data != ""))
                Pid.Add(Segment + "|" + Data);
        }

        private void AddHl7Segment(List<string> Pid, DateTime? DOB, string Segment)
        {
            if (DOB != null)
                Pid.Add(Segment + "|" + DOB.Value.ToString("yyyyMMdd"));
        }

        internal XdsPatient Clone()
        {
            XdsPatient O;

            // Shallow copy: the clone shares any reference-typed fields with the original.
            O = MemberwiseClone() as XdsPatient;
            return(O);
        }

        public string WithRoot(string WantedRoot, XdsDomain xds)
        {
            // Passes the domain, the wanted root and this patient to PixQuery.GetID and returns
            // its answer.
            return(PixQuery.GetID(xds, WantedRoot, this));
        }

        private string _Address;

        public string Address { set { _Address = value; } get { return (_Address); } }
    }
}
