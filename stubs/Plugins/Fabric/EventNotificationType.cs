// Stand-in for Fabric's EventNotificationType: the kind of news a notify callback brings.
namespace Fabric
{
    public enum EventNotificationType
    {
        OnFinished
    }
}
