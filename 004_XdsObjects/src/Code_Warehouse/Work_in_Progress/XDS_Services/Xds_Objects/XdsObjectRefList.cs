/*
 * Lets a list of XdsObjectRef be filled from UUID strings, one at a time or from any sequence, and
 * turned back into a plain UUID string list in the same order.
 */
using System.Collections.Generic;

namespace XdsObjects
{
    public class XdsObjectRefList: List<XdsObjectRef>
    {
        public void Add(string UUID)
        {
            Add(new XdsObjectRef(UUID));
        }

        public void Add(IEnumerable<string> List)
        {
            foreach (string UUID in List)
                Add(new XdsObjectRef(UUID));
        }

        internal List<string> ToUUIDList()
        {
            List<string> L;

            L = new List<string>();
            foreach (XdsObjectRef O in this)
                L.Add(O.UUID);
            return (L);
        }
    }
}
