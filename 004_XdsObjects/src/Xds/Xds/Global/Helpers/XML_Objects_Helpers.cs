/*
 * Unpacks an ebXML RegistryObjectList from a registry response into Xds objects in caller-supplied
 * lists. Packages become folders or submission sets according to their classifications, and
 * document-entry extrinsic objects become documents. Relationship associations are attached to
 * those documents, and every association is also copied. Multi-language strings can be flattened
 * into one string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using XdsObjects.XML_InnerObjects;
using XdsObjects.Enums;
using System.ServiceModel;
namespace XdsObjects
{
    static  partial class GlobalHelpers
    {
        /// <summary>
        /// Results are appended, not cleared, and every list except objectRefs must be non-null.
        /// Folders are filled before documents so folder membership can be checked against them.
        /// </summary>
        internal static void SortResponse(RegistryObjectList rol, bool sortDocumentsParents,
            List<XdsSubmissionSet> submissionSets,
            List<XdsDocument> documents,
            List<XdsDocument> parents,
            List<XdsFolder> folders,
            List<XdsAssociation> associations,
            List<XdsObjectRef> objectRefs)
        {
            if (objectRefs != null)
            {
                foreach (ObjectRef obr in rol.ObjectRefs)
                {
                    objectRefs.Add(new XdsObjectRef(obr.id, obr.home));
                }
            }
            foreach (RegistryPackage rep in rol.RegistryPackages)
            {
                // Classifications are gathered from the package itself and from the list's top
                // level.
                List<Classification> classifications = GetRegPackClassifications(rol, rep);
                // A package is added once per matching classification, so two folder
                // classifications produce two XdsFolder entries.
                foreach (Classification cfc in classifications)
                {
                    if (cfc.classificationNode == VocabVersion.FolderClassification)
                    {
                        folders.Add(new XdsFolder(rep, classifications));
                    }
                    else if (cfc.classificationNode == VocabVersion.SubmissionSetClassification)
                    {
                        submissionSets.Add(new XdsSubmissionSet(rep, classifications));
                    }
                }
            }

            foreach (ExtrinsicObject ext in rol.ExtrinsicObjects)
            {
                // Extrinsic objects of any other type are skipped entirely.
                if (ext.objectType != VocabVersion.DocumentEntryClassification)
                    continue;
                XdsDocument xdsDoc = new XdsDocument(ext);
                bool inFolder = false;
                if (sortDocumentsParents)
                {
                    // A document linked from several folders is added to each of them.
                    foreach (XdsFolder fol in folders)
                    {
                        foreach (Association ass in rol.Associations)
                        {
                            if (ass.sourceObject == fol.UUID && ass.targetObject == xdsDoc.UUID)
                            {
                                fol.Documents.Add(xdsDoc);
                                inFolder = true;
                            }
                        }
                    }
                }
                foreach (Association ass in rol.Associations)
                {
                    // When several relationship associations have this document as source, the
                    // last one overwrites the earlier ones. The relationship gets a newly
                    // generated UUID, not the association's id.
                    if ((ass.associationType == "urn:ihe:iti:2007:AssociationType:XFRM" ||
                         ass.associationType == "urn:ihe:iti:2007:AssociationType:RPLC" ||
                         ass.associationType == "urn:ihe:iti:2007:AssociationType:APND" ||
                         ass.associationType == "urn:ihe:iti:2007:AssociationType:XFRM_RPLC") && ass.sourceObject == xdsDoc.UUID)
                    {
                        xdsDoc.DocumentRelationship = new XdsRelationship();
                        xdsDoc.DocumentRelationship.DocumentRelation = Wrappers.GetEnum<AssociationType>(ass.associationType);
                        xdsDoc.DocumentRelationship.ParentUuid = ass.targetObject;
                        xdsDoc.DocumentRelationship.UUID = GenerateGuid();
                        // A reason code is taken only when exactly one classification is present.
                        if (ass.Classifications.Count == 1)
                            xdsDoc.DocumentRelationship.Reason = new XdsCode(ass.Classifications[0]);
                    }
                }
                // With sortDocumentsParents false, inFolder stays false and every document also
                // lands in parents.
                if (!inFolder)
                {
                    parents.Add(xdsDoc);
                }
                documents.Add(xdsDoc);
            }
            // All associations are copied, including those already used for folders and
            // relationships.
            foreach (XML_InnerObjects.Association asoc in rol.Associations)
            {
                associations.Add(new XdsAssociation(asoc));
            }
        }
        /// <summary>
        /// A classification present in both places is returned twice.
        /// </summary>
        private static List<Classification> GetRegPackClassifications(RegistryObjectList rol, RegistryObject reg)
        {
            List<Classification> rlist = new List<Classification>();
            foreach (Classification clas in reg.Classifications)
            {
                if (clas.classifiedObject == reg.id)
                    rlist.Add(clas);
            }
            foreach (Classification clas in rol.Classifications)
            {
                if (clas.classifiedObject == reg.id)
                    rlist.Add(clas);
            }
            return rlist;
        }

        /// <summary>
        /// If the first entry contains '|', the caller's list is sorted in place and the text after
        /// each entry's first '|' is concatenated. For example, ["en|Hello","de|Hallo"] becomes
        /// "HalloHello".
        /// </summary>
        internal static string SingleLanguageString(XdsMultiString multiString)
        {
            StringBuilder bob;
            // An empty Strings list throws here.
            if (multiString.Strings[0].Contains('|'))
            {
                bob = new StringBuilder();
                multiString.Strings.Sort();
                foreach (string str in multiString.Strings)
                {

                    // An entry with no '|' makes index 1 out of range. Text after a second '|' is
                    // dropped.
                    bob.Append(str.Split('|')[1]);
                }
                return bob.ToString();
            }
            else
                // If only a single language return that language
                return multiString.Strings[0];
        }
    }
}
