/*
 * Plain data holder for one user image: its identifiers, height and URL.
 */
namespace Obsalin
{
    public class IndonetworkUserImages
    {
        public string external_id { get; set; }
        public int height { get; set; }
        public long Id { get; set; }
        public string Url { get; set; }
    }
}
