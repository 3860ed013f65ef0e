namespace Obsalin
{
    /// <summary>Finds the targets that have one ExtId.</summary>
    public class TargetFilter
    {
        public string ExtId { get; set; }

        public bool fu(LeadTarget target)
        {
            return target.ExtId == ExtId;
        }
    }
}
