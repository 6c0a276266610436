/*
 * Plain data holder for a person's details: names, contact and address fields, family size and
 * income figures, an identity document and bank account details. It only stores and returns values
 * and has no behavior.
 */
namespace Velbeno.Mediclaim
{
   public class GETpersonal
    {
        public string Fname { get; set; }
        public string Mname { get; set; }
        public string Lname { get; set; }
        public string MobNo { get; set; }
        public string Jamat { get; set; }
        public string Mother_Name { get; set; }
        public string Gender { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string Pincode { get; set; }
        /// <summary>
        /// Held as a string here, while the other record classes carry StudID as an int.
        /// </summary>
        public string Stud_Id { get; set; }
        public string Occptn_Head_Family { get; set; }
        public int No_of_Eaerning_Person { get; set; }
        public int Total_Family_Member { get; set; }
        /// <summary>
        /// Money fields here are decimal, unlike the double amounts in the follow-up and medicine
        /// holders.
        /// </summary>
        public decimal Total_Amount_Requird { get; set; }
        public string telno { get; set; }
        public string State { get; set; }
        public string DistrictName { get; set; }
        public string DocumentName { get; set; }
        public string DocumentNo { get; set; }
        public int ID_Increment { get; set; }
        public string BankAccountName { get; set; }
        public string Bank_Name { get; set; }
        public string Branch_Name { get; set; }
        public string Bank_IFSC_Code { get; set; }
        public string BankCity { get; set; }
        public string BankAccNo { get; set; }
        public decimal Total_Family_Income { get; set; }
    }
}
