/*
 * Holds one bank account's details as settable strings, and GetBanks lets one instance carry a
 * list of further records.
 */
using System.Collections.Generic;

namespace Velbeno
{
    public class GetBank
    {
        public string BankAccNo { get; set; }
        public string Bank_Name { get; set; }
        public string BankCity { get; set; }
        public string Branch_Name { get; set; }
        public string Bank_IFSC_Code { get; set; }
        public string BankAccountName { get; set; }
        public List<GetBank> GetBanks { get; set; }
    }
}
