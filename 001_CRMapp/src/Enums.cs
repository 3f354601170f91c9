/*
 * Declares three enums naming activity statuses, priority levels and activity kinds; each defaults
 * to its first member.
 */
namespace CRMapp
{
    public enum ActivityStatus
    {
        Complete,Incomplete        
    }

    public enum ActivityPriority
    {
        Low, Normal, High
    }

    public enum ActivityType
    {
        Meeting,Call
    }
}
