using SQLite;

namespace XamarinForms.SQLite
{
    public class SqlMediclaim
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int flag { get; set; }
        public string ID_Increment { get; set; }
        public string AadharNo { get; set; }
        public string School_Code { get; set; }
        public string Student_Code { get; set; }
        public string Age_Proof_Code { get; set; }
        public string Student_Name { get; set; }
        public string Date_of_Birth { get; set; }
        public string Academic_Year { get; set; }
        public string Class { get; set; }
        public string Section { get; set; }
        public string Contact_No { get; set; }
        public string Address_Line_1 { get; set; }
        public string Address_Line_2 { get; set; }
        public string State { get; set; }
        public string District { get; set; }
        public string City { get; set; }
        public string Pincode { get; set; }
        public string Father_Name { get; set; }
        public string Father_Contact_No { get; set; }
        public string Relative_Name { get; set; }
        public string Relative_Contact_No { get; set; }
        public string Rickshaw_Driver_Aadhar_card_no{ get;set; }
        public string Having_Rickshaw_insurance{ get; set; }
        public string PanCard{ get; set; }
        public string AC_Holder_Name{ get; set; }
        public string AC_No{ get; set; }
        public string Bank_Branch_Name{ get; set; }
        public string IFSC_Code{ get; set; }
        public string Reference_Contact_1{ get; set; }
        public string Aggent_Name{ get; set; }
        public string Reference_Contact_2{ get; set; }
        public string Entry_User{ get; set; }
    }
}
