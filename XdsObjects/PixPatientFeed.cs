/*
 * Builds a patient-add message object tree from an XdsPatient and sends it through
 * WebServicesClient to the domain's PixManager. SendPatientAdd is the sending path: it calls
 * PatientAdd to build the whole tree first, and only then creates the client and hands the tree to
 * PatientIdentityFeed. PatientAdd does no I/O. Apart from a fresh Guid and a clock reading, its
 * output depends only on the patient's fields, and every header, routing and organisation value is
 * a literal in code. Each nested element object is assigned to its parent before its own fields
 * are set, so no step writes through an unset member.
 */
using System;
using System.Security.Cryptography.X509Certificates;

using System.Management;
using XdsObjects.XML_InnerObjects;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography;

namespace XdsObjects
{
    internal static class PixPatientFeed
    {
        /// <summary>
        /// Sends one add message for the patient to domain.PixManager; nothing here catches
        /// exceptions, so failures while building or sending reach the caller.
        /// </summary>
        public static void SendPatientAdd(
            XdsDomain domain,
            XdsPatient patient)
        {
            // The message is built completely before the client is constructed, so a failure while
            // reading patient fields happens before any WebServicesClient exists.
            PRPA_IN201301UV02 oPatientRegistryRecordAdded = PatientAdd(patient);

            // A new client is created for each call and not kept, so every send uses a fresh
            // instance built from the domain.
            WebServicesClient oPatientRegistryRecordAdded_Object =
                new WebServicesClient(
                    domain.PixManager,
                    false,
                    domain
                    );

            // The finished tree is passed as is; any result of PatientIdentityFeed is not used
            // here.
            oPatientRegistryRecordAdded_Object.PatientIdentityFeed(
                oPatientRegistryRecordAdded
                );
        }

        // the message, apart from the licence-checked feed (so that it can be tested behind the check)
        internal static PRPA_IN201301UV02 PatientAdd(XdsPatient patient)
        {
            // Builds the message top-down in this order: header identifiers and codes, one
            // receiver and the sender, then the control act. The control act has one subject whose
            // registration event carries the patient, the person, the provider organisation and
            // the custodian. The patient is read but never changed.
            PRPA_IN201301UV02 oPatientRegistryRecordAdded =

                        new PRPA_IN201301UV02();



            oPatientRegistryRecordAdded.id =
                new II();

            // A new Guid string on every call, so two messages for the same patient still get
            // different ids, while the extension stays the constant one.
            oPatientRegistryRecordAdded.id.root = System.Guid.NewGuid().ToString();

            oPatientRegistryRecordAdded.id.extension = "1";

            oPatientRegistryRecordAdded.interactionId =
                new II();

            // The TS and CS objects are created here, before the lines that fill them; filling
            // them first would write through unset members.
            oPatientRegistryRecordAdded.creationTime =
                new TS();

            oPatientRegistryRecordAdded.processingCode =
                new CS();

            oPatientRegistryRecordAdded.processingModeCode =
                new CS();

            oPatientRegistryRecordAdded.acceptAckCode =
                new CS();


            // This is local time with no offset appended, on a 24-hour clock. For example, a
            // reading of 14:05:09 ends the value with 140509, and a 2 pm reading never becomes 02.
            oPatientRegistryRecordAdded.creationTime.value =
                DateTime.Now.ToString("yyyyMMddHHmmss");

            // Fixed interaction identifiers; the extension repeats the message type's own name.
            oPatientRegistryRecordAdded.interactionId.root =
                "2.16.840.1.113883.1.6";

            oPatientRegistryRecordAdded.interactionId.extension =
                "PRPA_IN201301UV02";

            // The processing code, mode code and ack code are constants, the same for every
            // patient and domain.
            oPatientRegistryRecordAdded.processingCode.code =
                "P";

            oPatientRegistryRecordAdded.processingModeCode.code =
                "T";

            oPatientRegistryRecordAdded.acceptAckCode.code =
                "AL";

            // Array of length one; its only slot stays null until the finished receiver is stored
            // into it further down.
            oPatientRegistryRecordAdded.receiver =
                new MCCI_MT000100UV01Receiver[1];

            MCCI_MT000100UV01Receiver oPatientRegistryRecordAdded_receiver =
                new MCCI_MT000100UV01Receiver();

            oPatientRegistryRecordAdded_receiver.typeCode =
                CommunicationFunctionType.RCV;

            oPatientRegistryRecordAdded_receiver.device =
                new MCCI_MT000100UV01Device();

            oPatientRegistryRecordAdded_receiver.device.classCode =
                EntityClassDevice.DEV;

            oPatientRegistryRecordAdded_receiver.device.determinerCode =
                "INSTANCE";

            oPatientRegistryRecordAdded_receiver.device.id =
                new II[1];

            oPatientRegistryRecordAdded_receiver.device.id[0] =
                new II();

            // The receiver device id and telecom are literals, and PatientAdd is not given the
            // domain. The address inside the message therefore does not follow domain.PixManager,
            // which only the client in SendPatientAdd uses.
            oPatientRegistryRecordAdded_receiver.device.id[0].root =
                "2.16.840.1.113883.3.72.6.5.178";

            oPatientRegistryRecordAdded_receiver.device.telecom =
                new TEL[1];

            oPatientRegistryRecordAdded_receiver.device.telecom[0] =
                new TEL();

            oPatientRegistryRecordAdded_receiver.device.telecom[0].value =
                "https://example.org/PatientFeed";

            // The receiver is stored only after all of its parts are set.
            oPatientRegistryRecordAdded.receiver[0] =
                oPatientRegistryRecordAdded_receiver;


            // The sender is a single object rather than an array like receiver, and its device
            // gets an id but no telecom.
            oPatientRegistryRecordAdded.sender =
                new MCCI_MT000100UV01Sender();

            oPatientRegistryRecordAdded.sender.typeCode =
                CommunicationFunctionType.SND;

            oPatientRegistryRecordAdded.sender.device =
                new MCCI_MT000100UV01Device();

            oPatientRegistryRecordAdded.sender.device.id =
                new II[1];

            oPatientRegistryRecordAdded.sender.device.id[0] =
                new II();

            oPatientRegistryRecordAdded.sender.device.id[0].root =
                "2.16.840.1.113883.3.72.6.1";

            oPatientRegistryRecordAdded.sender.device.classCode =
                EntityClassDevice.DEV;

            oPatientRegistryRecordAdded.sender.device.determinerCode =
                "INSTANCE";



            // The control act has event mood and a fixed trigger code; like receiver, it holds a
            // one-element subject array.
            oPatientRegistryRecordAdded.controlActProcess =
                new PRPA_IN201301UV02MFMI_MT700701UV01ControlActProcess();

            oPatientRegistryRecordAdded.controlActProcess.classCode =
                ActClassControlAct.ACTN;

            oPatientRegistryRecordAdded.controlActProcess.moodCode =
                x_ActMoodIntentEvent.EVN;

            oPatientRegistryRecordAdded.controlActProcess.code =
                new CD();

            oPatientRegistryRecordAdded.controlActProcess.code.code =
                "PRPA_TE201301UV02";



            oPatientRegistryRecordAdded.controlActProcess.subject =
                new PRPA_IN201301UV02MFMI_MT700701UV01Subject1[1];

            oPatientRegistryRecordAdded.controlActProcess.subject[0] =
                new PRPA_IN201301UV02MFMI_MT700701UV01Subject1();

            oPatientRegistryRecordAdded.controlActProcess.subject[0].typeCode =
                "SUBJ";



            // The registration event's status is active; the patient below gets its own separate
            // active status object.
            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent =
                new PRPA_IN201301UV02MFMI_MT700701UV01RegistrationEvent();

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.classCode =
                "REG";

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.moodCode =
                "EVN";

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.statusCode =
                new CS();

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.statusCode.code =
                "active";



            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.subject1 =
                new PRPA_IN201301UV02MFMI_MT700701UV01Subject2();

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.subject1.typeCode =
                ParticipationTargetSubject.SBJ;



            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.subject1.patient =
                new PRPA_MT201301UV02Patient();

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.subject1.patient.classCode =
                "PAT";



            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.subject1.patient.id =
                new II[1];

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.subject1.patient.id[0] =
                new II();

            // This is the first read of patient, so a null patient reference would fail here,
            // after the whole header is built. Root and extension are copied as given, with no
            // checking of empty or null values.
            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.subject1.patient.id[0].root =
                patient.ID_Root;

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.subject1.patient.id[0].extension =
                patient.ID_Extension;

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.subject1.patient.statusCode =
                    new CS();

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.subject1.patient.statusCode.code =
                    "active";





            // The person is built in a separate variable and attached to the patient's Item only
            // after its name, gender, birth time and address are set.
            PRPA_MT201301UV02Person oPatientRegistryRecordAdded_Person =
                    new PRPA_MT201301UV02Person();

            oPatientRegistryRecordAdded_Person.name =
                new PN[1];

            oPatientRegistryRecordAdded_Person.name[0] =
                new PN();

            // There are two name parts in fixed order: family at index 0 and given at 1. Whatever
            // string GivenName holds goes into one given element.
            oPatientRegistryRecordAdded_Person.name[0].Items =
                new ENXP[2];

            enfamily oPatientRegistryRecordAdded_Person_name_FamilyName =
                new enfamily();

            oPatientRegistryRecordAdded_Person_name_FamilyName.Text =
                new string[1];

            oPatientRegistryRecordAdded_Person_name_FamilyName.Text[0] =
                patient.FamilyName;

            engiven oPatientRegistryRecordAdded_Person_name_GivenName =
                new engiven();

            oPatientRegistryRecordAdded_Person_name_GivenName.Text =
                new string[1];

            oPatientRegistryRecordAdded_Person_name_GivenName.Text[0] =
                patient.GivenName;

            oPatientRegistryRecordAdded_Person.name[0].Items[0] =
                oPatientRegistryRecordAdded_Person_name_FamilyName;

            oPatientRegistryRecordAdded_Person.name[0].Items[1] =
                oPatientRegistryRecordAdded_Person_name_GivenName;

            oPatientRegistryRecordAdded_Person.administrativeGenderCode =
                new CE();

            // Sex is copied unchanged as the code, with no mapping or validation.
            oPatientRegistryRecordAdded_Person.administrativeGenderCode.code =
                patient.Sex;

            // birthTime is always created, so without a DOB the element is still present, with a
            // null value rather than left out.
            oPatientRegistryRecordAdded_Person.birthTime =
                new TS();

            // Only the date part is kept: the year, then a two-digit month and day. A month of 3
            // and a day of 7 end the value with 0307, and any time of day is dropped.
            if (patient.DOB.HasValue)
                oPatientRegistryRecordAdded_Person.birthTime.value =
                    patient.DOB.Value.ToString("yyyyMMdd");

            oPatientRegistryRecordAdded_Person.addr =
                new AD[1];

            oPatientRegistryRecordAdded_Person.addr[0] =
                new AD();

            // The whole Address string becomes one street line; nothing here splits it into
            // further address parts.
            adxpstreetAddressLine oPatientRegistryRecordAdded_Person_addr_Line =
                new adxpstreetAddressLine();

            oPatientRegistryRecordAdded_Person_addr_Line.Text =
                new string[1];

            oPatientRegistryRecordAdded_Person_addr_Line.Text[0] =
                patient.Address;

            oPatientRegistryRecordAdded_Person.addr[0].Items =
                new ADXP[1];

            oPatientRegistryRecordAdded_Person.addr[0].Items[0] =
                oPatientRegistryRecordAdded_Person_addr_Line;


            // Attaching the person completes the patient element under subject1.
            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.subject1.patient.Item =
                oPatientRegistryRecordAdded_Person;

            // Every provider organisation value is a literal, the same for every patient.
            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization =
                new COCT_MT150003UV03Organization();

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.classCode =
                "NAT";

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.determinerCode =
                "INSTANCE";

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.id =
                new II[1];

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.id[0] =
                new II();

            // The custodian's assigned entity below uses an identical id root, but as a separate
            // literal, so changing one leaves the other as it was.
            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.id[0].root =
                "1.2.840.114350.1.13.99998.8734";

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.name =
                new ON[1];

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.name[0] =
                new ON();

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.name[0].Text =
                new string[1];

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.name[0].Text[0] =
                "Good Health Clinic";

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.contactParty =
                new COCT_MT150003UV03ContactParty[1];

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.contactParty[0] =
                new COCT_MT150003UV03ContactParty();

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.contactParty[0].telecom =
                new TEL[1];

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.contactParty[0].telecom[0] =
                new TEL();

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.subject1.patient.providerOrganization.contactParty[0].telecom[0].value =
                "tel:+1-342-555-8394";

            // The custodian hangs off the registration event rather than the patient, and it is
            // also built only from literals.
            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.custodian =
                new MFMI_MT700701UV01Custodian();

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.custodian.typeCode =
                "CST";

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.custodian.assignedEntity =
                new COCT_MT090003UV01AssignedEntity();

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.custodian.assignedEntity.classCode =
                "ASSIGNED";

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.custodian.assignedEntity.id =
                new II[1];

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.custodian.assignedEntity.id[0] =
                new II();

            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.custodian.assignedEntity.id[0].root =
                "1.2.840.114350.1.13.99998.8734";

            // The custodian organisation is built separately and stored into assignedEntity.Item
            // last. Its name uses EN, where the provider organisation's name uses ON.
            COCT_MT090003UV01Organization oPatientRegistryRecordAdded_custodian_Org =
                new COCT_MT090003UV01Organization();

            oPatientRegistryRecordAdded_custodian_Org.classCode =
                "ORG";

            oPatientRegistryRecordAdded_custodian_Org.determinerCode =
                "INSTANCE";

            oPatientRegistryRecordAdded_custodian_Org.name =
                new EN[1];

            oPatientRegistryRecordAdded_custodian_Org.name[0] =
                new EN();

            oPatientRegistryRecordAdded_custodian_Org.name[0].Text =
                new string[1];

            oPatientRegistryRecordAdded_custodian_Org.name[0].Text[0] =
                "Good Health Clinic";






            oPatientRegistryRecordAdded.controlActProcess.subject[0].registrationEvent.custodian.assignedEntity.Item =
                    oPatientRegistryRecordAdded_custodian_Org;

            // The tree is returned without being serialised or sent; SendPatientAdd is the caller
            // that sends it.
            return oPatientRegistryRecordAdded;
        }
    }
}
