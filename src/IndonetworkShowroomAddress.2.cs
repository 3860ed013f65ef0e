/*
 * Plain data holder for a showroom's address and map coordinates, all settable strings.
 */
namespace Obsalin
{
    public class IndonetworkShowroomAddress
    {
        public string Pincode { get; set; }
        public string addressLine1 { get; set; }
        public string addressLine2 { get; set; }
        public string locality { get; set; }
        public string City { get; set; }
        public string state { get; set; }
        /// <summary>
        /// Stored as text, so no numeric range or format is enforced.
        /// </summary>
        public string latitude { get; set; }
        public string longitude { get; set; }
    }
}
