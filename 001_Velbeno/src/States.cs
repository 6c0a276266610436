/*
 * Pairs a numeric state identifier with its display name as a plain data holder.
 */
namespace Velbeno
{
    class states
    {
        public int StateId { get; set; }
        public string StateName { get; set; }
    }
}
