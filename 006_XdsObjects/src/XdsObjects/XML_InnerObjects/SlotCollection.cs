using System;
using System.Collections.Generic;
using XdsObjects.Dsub;

namespace XdsObjects.XML_InnerObjects
{
    public class SlotCollection : List<Slot>
    {
        public Slot this[string Name] 
        {
            get { return this.Find(slot => slot.name == Name); }
        }
        /// <summary>
        /// Adds a slot with a given name and value to the collection if the value is valid
        /// </summary>
        /// <param name="name">the slot name</param>
        /// <param name="value">slot value</param>
        public void AddIfNotNull(string name, string value)
        {
            if (string.IsNullOrEmpty(value))
                return;
                this.Add(new Slot(name, value));
        }
                /// <summary>
        /// Adds a slot with a given name and DateTime value to the collection 
        /// </summary>
        /// <param name="name">the slot name</param>
        /// <param name="dt">slot value</param>
        public void AddIfNotNull(string name, DateTime? dt)
        {
            if (dt.HasValue && dt.Value != DateTime.MinValue)
                this.Add(new Slot(name, dt.Value));
        }
        /// <summary>
        /// Adds a slot with a given name and MultiString value to the collection 
        /// </summary>
        /// <param name="name">the slot name</param>
        /// <param name="value">slot value</param>
        public void AddIfNotNull(string name, XdsMultiString value)
        {
            if (value != null && !string.IsNullOrEmpty(value.AllValues))
                this.Add(new Slot(name, value));
        }
        public Slot GetAndRemove(string s)
        {
            Slot ret = this[s];
            if (ret != null)
            {
                this.Remove(ret);
            }
            return ret;
        }

        internal void Add(List<XdsSlot> slots)
        {
            if (null != slots)
            {
                foreach (var s in slots)
                {
                    this.Add(new Slot(s));
                }
            }
        }
    }
}
