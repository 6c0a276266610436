/*
 * Plain data holder for one medicine entry tied to a StudID; Quantity is text, Amount a double.
 */
namespace Velbeno.Mediclaim
{
    public  class GETmedicine
    {
        public int MedicineID { get; set; }
        public string Dieseas { get; set; }
        public string MedicineName { get; set; }
        public string Quantity { get; set; }
        public double Amount { get; set; }
        public int StudID { get; set; }
    }
}
