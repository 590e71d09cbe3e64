/*
 * Holds the three identifiers that locate one document for retrieval, either copied from an
 * XdsDocument or set one at a time through plain properties.
 */
namespace XdsObjects
{
   public class XdsRetrieveItem
   {
      /// <summary>
      /// Leaves all three identifiers null until the properties are assigned.
      /// </summary>
      public XdsRetrieveItem()
      {
      }
      /// <summary>
      /// Copies the document's identifiers once, so later reassignments on the document are not
      /// seen here; a null Document throws NullReferenceException.
      /// </summary>
      public XdsRetrieveItem(XdsDocument Document)
      {
         DocumentUniqueID = Document.UniqueID;
         RepositoryUniqueID = Document.RepositoryUniqueId;
         HomeCommunityID = Document.HomeCommunityID;
      }
      private string HomeCommunityID_Field;
      public string HomeCommunityID
      {
         get
         {
            return HomeCommunityID_Field;
         }
         set
         {
            HomeCommunityID_Field = value;
         }
      }
      private string RepositoryUniqueID_Field;
      public string RepositoryUniqueID
      {
         get
         {
            return RepositoryUniqueID_Field;
         }
         set
         {
            RepositoryUniqueID_Field = value;
         }
      }
      private string DocumentUniqueID_Field;
      public string DocumentUniqueID
      {
         get
         {
            return DocumentUniqueID_Field;
         }
         set
         {
            DocumentUniqueID_Field = value;
         }
      }
   }
}
