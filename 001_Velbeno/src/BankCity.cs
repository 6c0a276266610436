/*
 * Carries a single settable City string that stays null if never set.
 */
namespace Velbeno
{
    class BankCity
    {
        public string City { get; set; }
    }
}
