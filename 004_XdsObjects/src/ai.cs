/*
 * Builds an HL7 PRPA_IN201301UV02 patient registry message from an XdsPatient and sends it to the
 * domain's PIX manager through an XmlPatReg client. The message is assembled top-down in one
 * method: the transmission wrapper, the control act, the registration event, the person and the
 * organizations. The two XmlObjectSerializer subclasses write a message body in two ways.
 * WsBusSerializer serializes an object of type T with XmlSerializer, and RawBodyBinding copies the
 * text of a file into the body unchanged.
 */
using System;
using XdsObjects.XML_InnerObjects;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Runtime.Serialization;
using XdsObjects.Dsub;

namespace XdsObjects
{
    internal static class PatientRegistryFunctions
    {
        #region Routines direct talking to the server.
        /// <summary>
        /// Nothing is returned, and any reply is left to XmlPatReg. The patient's identifier,
        /// names, sex, birth date and address come from xPatient. The receiver, sender and
        /// organization details are fixed literals, and xDomain supplies only the PIX manager
        /// endpoint. xPatient.DOB must hold a DateTime value, because the explicit cast below fails
        /// otherwise.
        /// </summary>
        internal static void PIXreceive(XdsDomain xDomain, XdsPatient xPatient)
        {
            // Step 1: Set up variables that are retrieved by the server to perform its chores.

            PRPA_IN201301UV02 Hl7PatReg_SND = new PRPA_IN201301UV02();
            Hl7PatReg_SND.id = new II();
            // A new GUID is used on every call, so each message gets a distinct id root even
            // though the extension is always "1".
            Hl7PatReg_SND.id.root = System.Guid.NewGuid().ToString();
            Hl7PatReg_SND.id.extension = "1";
            Hl7PatReg_SND.interactionId = new II();
            Hl7PatReg_SND.creationTime = new TS();
            Hl7PatReg_SND.processingCode = new CS();
            Hl7PatReg_SND.processingModeCode = new CS();
            Hl7PatReg_SND.acceptAckCode = new CS();
            // Uses local time rather than UTC, as 14 digits with no zone offset, in the order
            // year, month, day, hour, minute, second.
            Hl7PatReg_SND.creationTime.value = DateTime.Now.ToString("yyyyMMddHHmmss");
            Hl7PatReg_SND.interactionId.root = "2.16.840.1.113883.1.6";
            Hl7PatReg_SND.interactionId.extension = "PRPA_IN201301UV02";
            Hl7PatReg_SND.processingCode.code = "P";
            Hl7PatReg_SND.processingModeCode.code = "T";
            Hl7PatReg_SND.acceptAckCode.code = "AL";
            // The receiver array holds exactly one element, and temp_Receiver is filled in before
            // being stored in it further down.
            Hl7PatReg_SND.receiver = new MCCI_MT000100UV01Receiver[1];
            MCCI_MT000100UV01Receiver temp_Receiver = new MCCI_MT000100UV01Receiver();
            temp_Receiver.typeCode = CommunicationFunctionType.RCV;
            temp_Receiver.device = new MCCI_MT000100UV01Device();
            temp_Receiver.device.classCode = EntityClassDevice.DEV;
            temp_Receiver.device.determinerCode = "INSTANCE";
            temp_Receiver.device.id = new II[1];
            temp_Receiver.device.id[0] = new II();
            temp_Receiver.device.id[0].root = "2.16.840.1.113883.3.72.6.5.178"; // HARDCODED TO THE POI Server Device ID.
            temp_Receiver.device.telecom = new TEL[1];
            temp_Receiver.device.telecom[0] = new TEL();
            // The receiver's telecom address is a fixed literal and is not read from xDomain.
            temp_Receiver.device.telecom[0].value = "https://example.org/PatientFeed";

            Hl7PatReg_SND.receiver[0] = temp_Receiver;

            // Setup sender
            Hl7PatReg_SND.sender = new MCCI_MT000100UV01Sender();
            // Unlike the receiver, the sender device carries an id but no telecom address.
            Hl7PatReg_SND.sender.typeCode = CommunicationFunctionType.SND;
            Hl7PatReg_SND.sender.device = new MCCI_MT000100UV01Device();
            Hl7PatReg_SND.sender.device.id = new II[1];
            Hl7PatReg_SND.sender.device.id[0] = new II();
            Hl7PatReg_SND.sender.device.id[0].root = "2.16.840.1.113883.3.72.6.1"; // HARDCODED TO THE Play Device client device.
            Hl7PatReg_SND.sender.device.classCode = EntityClassDevice.DEV;
            Hl7PatReg_SND.sender.device.determinerCode = "INSTANCE";

            // Setup control act.
            Hl7PatReg_SND.controlActProcess = new PRPA_IN201301UV02MFMI_MT700701UV01ControlActProcess();
            Hl7PatReg_SND.controlActProcess.classCode = ActClassControlAct.ACTN;
            Hl7PatReg_SND.controlActProcess.moodCode = x_ActMoodIntentEvent.EVN;
            Hl7PatReg_SND.controlActProcess.code = new CD();
            // The trigger event code pairs with the interaction id extension set above, and both
            // name the same 201301 event.
            Hl7PatReg_SND.controlActProcess.code.code = "PRPA_TE201301UV02";

            // Setup subject of data.
            Hl7PatReg_SND.controlActProcess.subject = new PRPA_IN201301UV02MFMI_MT700701UV01Subject1[1];
            Hl7PatReg_SND.controlActProcess.subject[0] = new PRPA_IN201301UV02MFMI_MT700701UV01Subject1();
            Hl7PatReg_SND.controlActProcess.subject[0].typeCode = "SUBJ";
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent = new PRPA_IN201301UV02MFMI_MT700701UV01RegistrationEvent();
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.classCode = "REG";
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.moodCode = "EVN";
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.statusCode = new CS();
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.statusCode.code = "active";
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.subject1 = new PRPA_IN201301UV02MFMI_MT700701UV01Subject2();
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.subject1.typeCode = ParticipationTargetSubject.SBJ;
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.subject1.patient = new PRPA_MT201301UV02Patient();
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.subject1.patient.classCode = "PAT";
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.subject1.patient.id = new II[1];
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.subject1.patient.id[0] = new II();
            // ID_Root and ID_Extension are copied unchanged into the patient's single identifier.
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.subject1.patient.id[0].root = xPatient.ID_Root;
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.subject1.patient.id[0].extension = xPatient.ID_Extension;
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.subject1.patient.statusCode = new CS();
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.subject1.patient.statusCode.code = "active";

            // Setup patient information.
            PRPA_MT201301UV02Person Hl7Person_snd = new PRPA_MT201301UV02Person();

            Hl7Person_snd.name = new PN[1];
            Hl7Person_snd.name[0] = new PN();
            // The two name parts are stored in a fixed order, family at index 0 and given at index
            // 1, and XmlSerializer writes them in that order.
            Hl7Person_snd.name[0].Items = new ENXP[2];
            enfamily MyEnFamily = new enfamily();
            MyEnFamily.Text = new string[] { xPatient.FamilyName };
            engiven MyEnGiven = new engiven();
            MyEnGiven.Text = new string[] { xPatient.GivenName };
            Hl7Person_snd.name[0].Items[0] = MyEnFamily;
            Hl7Person_snd.name[0].Items[1] = MyEnGiven;


            Hl7Person_snd.administrativeGenderCode = new CE();
            // Sex is passed straight through as the gender code, with no mapping or check of its
            // value.
            Hl7Person_snd.administrativeGenderCode.code = xPatient.Sex;

            Hl7Person_snd.birthTime = new TS();

            DateTime DOB = (DateTime)xPatient.DOB;
            // Only the date part is kept as eight digits, year then month then day, so any time of
            // day in DOB is dropped.
            Hl7Person_snd.birthTime.value = DOB.ToString("yyyyMMdd");

            Hl7Person_snd.addr = new AD[1];
            Hl7Person_snd.addr[0] = new AD();
            adxpstreetAddressLine MyEnAdxpstreetAddressLine = new adxpstreetAddressLine();
            // The whole Address string goes into a single street line, with no split into city,
            // postal code or other parts.
            MyEnAdxpstreetAddressLine.Text = new string[] { xPatient.Address };

            Hl7Person_snd.addr[0].Items = new ADXP[1];
            Hl7Person_snd.addr[0].Items[0] = MyEnAdxpstreetAddressLine;

            // The person is placed in the patient's Item slot rather than in a typed member.
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.subject1.patient.Item = Hl7Person_snd;

            // The provider organization's id, name and contact number are fixed literals, whatever
            // the patient or domain.
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization = new COCT_MT150003UV03Organization();
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.classCode = "NAT";
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.determinerCode = "INSTANCE";
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.id = new II[1];
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.id[0] = new II();
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.id[0].root = "1.2.840.114350.1.13.99998.8734";
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.name = new ON[1];
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.name[0] = new ON();
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.name[0].Text = new string[1];
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.name[0].Text[0] = "Good Health Clinic";

            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.contactParty = new COCT_MT150003UV03ContactParty[1];
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.contactParty[0] = new COCT_MT150003UV03ContactParty();
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.contactParty[0].telecom = new TEL[1];
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.contactParty[0].telecom[0] = new TEL();
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.contactParty[0].telecom[0].value = "tel:+1-342-555-8394";

            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.custodian = new MFMI_MT700701UV01Custodian();
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.custodian.typeCode = "CST";
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.custodian.assignedEntity = new COCT_MT090003UV01AssignedEntity();
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.custodian.assignedEntity.classCode = "ASSIGNED";
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.custodian.assignedEntity.id = new II[1];
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.custodian.assignedEntity.id[0] = new II();
            // The custodian uses the same fixed id root as the provider organization above.
            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.custodian.assignedEntity.id[0].root = "1.2.840.114350.1.13.99998.8734";

            COCT_MT090003UV01Organization custodianOrganization = new COCT_MT090003UV01Organization();
            custodianOrganization.classCode = "ORG";
            custodianOrganization.determinerCode = "INSTANCE";
            custodianOrganization.name = new EN[1];
            custodianOrganization.name[0] = new EN();
            custodianOrganization.name[0].Text = new string[1];
            custodianOrganization.name[0].Text[0] = "Good Health Clinic";

            Hl7PatReg_SND.controlActProcess.subject[0].registrationEvent.custodian.assignedEntity.Item = custodianOrganization;

            // The client is built from the domain's PixManager, and the call sends the finished
            // message graph.
            XmlPatReg mySoapClient = new XmlPatReg(xDomain.PixManager, false, xDomain);
            mySoapClient.PRPA_IN201301UV02 (Hl7PatReg_SND);

        }


        #endregion
    }

    /// <summary>
    /// Adapts XmlSerializer for type T to the XmlObjectSerializer contract, so a body is written
    /// and read with XmlSerializer's layout. The XmlSerializer is created once in the constructor
    /// and reused for every read and write.
    /// </summary>
    internal class WsBusSerializer<T> : XmlObjectSerializer
    {
        System.Xml.Serialization.XmlSerializer xs;

        public WsBusSerializer()
        {
            xs = new System.Xml.Serialization.XmlSerializer(typeof(T));
        }

        public override bool IsStartObject(System.Xml.XmlDictionaryReader reader)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public override object ReadObject(System.Xml.XmlDictionaryReader reader, bool verifyObjectName)
        {
            // Only the local name is checked, so an element named Fault in any namespace triggers
            // the exception instead of being deserialized.
            if (reader.LocalName == "Fault")
            {
            throw new System.Exception("SOAP error:\n\r" + reader.ToString());
            }

            // Deserializes a T from the reader's current position, and any XML that XmlSerializer
            // rejects raises its own exception.
            return xs.Deserialize(reader);
        }

        /// <summary>
        /// Writes nothing, so the element that XmlSerializer writes in WriteObjectContent forms the
        /// entire body.
        /// </summary>
        public override void WriteEndObject(System.Xml.XmlDictionaryWriter writer)
        {
        }

        public override void WriteObjectContent(System.Xml.XmlDictionaryWriter writer, object graph)
        {
            // XmlSerializer writes its own root element for T here, which is why the start and end
            // methods write nothing.
            xs.Serialize(writer, graph);
        }

        public override void WriteStartObject(System.Xml.XmlDictionaryWriter writer, object graph)
        {
            return;
        }
    }


    /// <summary>
    /// Writes a message body by copying a file's text unchanged. The file is read again on each
    /// WriteObjectContent call, so edits made between sends take effect.
    /// </summary>
    class RawBodyBinding : System.Runtime.Serialization.XmlObjectSerializer
    {
        string filename;
        public RawBodyBinding(string filename)
        {
            this.filename = filename;
        }

        public override bool IsStartObject(System.Xml.XmlDictionaryReader reader)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override object ReadObject(System.Xml.XmlDictionaryReader reader, bool verifyObjectName)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void WriteEndObject(System.Xml.XmlDictionaryWriter writer)
        {
        }

        public override void WriteObjectContent(System.Xml.XmlDictionaryWriter writer, object graph)
        {
            string s = System.IO.File.ReadAllText(filename);
            // WriteRaw inserts the text without escaping or checking it, so the file must already
            // hold the exact body markup. Read errors such as a missing file propagate out of this
            // call.
            writer.WriteRaw(s);
        }

        public override void WriteStartObject(System.Xml.XmlDictionaryWriter writer, object graph)
        {
        }
    }
}
