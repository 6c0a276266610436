/*
 * Holds one settable string, Branch, which reads null until assigned.
 */
namespace Velbeno
{
    class BankBranch
    {
        public string Branch { get; set; }
    }
}
