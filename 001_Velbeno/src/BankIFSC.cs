/*
 * Wraps one IFSC string property that starts null and accepts any value.
 */
namespace Velbeno
{
    class BankIFSC
    {
        public string IFSC { get; set; }
    }
}
