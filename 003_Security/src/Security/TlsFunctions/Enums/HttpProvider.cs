namespace ValreTix.Security.Enums
{
    public enum HttpProvider
    {
        Windows,

        SolmeRa,

        Custom
    }
}
