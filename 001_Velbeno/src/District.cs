/*
 * Pairs a DistrictId with a DistrictName; unset, they read zero and null.
 */
namespace Velbeno
{
    internal class District
    {
        public int DistrictId { get; set; }
        public string DistrictName { get; set; }
    }
}
