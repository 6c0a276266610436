/*
 * Pairs an integer SubDistrictsId with a SubDistrictsName; unset, they read zero and null.
 */
namespace Velbeno
{
    class City
    {
        public int SubDistrictsId { get; set; }
        public string SubDistrictsName { get; set; }
    }
}
