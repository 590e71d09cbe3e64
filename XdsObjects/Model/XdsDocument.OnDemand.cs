namespace XdsObjects
{
    public partial class XdsDocument
    {
        /// <summary>
        /// True when the entry is an On-Demand Document Entry (ITI-61): its content is made when it is retrieved,
        /// so the entry carries the On-Demand object type and no creationTime, hash or size.
        /// </summary>
        public bool IsOnDemand { get; set; }
    }
}
