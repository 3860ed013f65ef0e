namespace Obsalin
{
    /// <summary>Finds the targets that have one ExtId.</summary>
    public class TargetFilter
    {
        public string ExtId { get; set; }

        public bool Matches(LeadTarget target)
        {
            return target.ExtId == ExtId;
        }
    }
}
