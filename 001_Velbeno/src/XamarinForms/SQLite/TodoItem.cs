using System;
using SQLite;

namespace XamarinForms.SQLite
{
    public class TodoItem
    {
        /// <summary>
        /// Leave ID at 0 before inserting: sqlite-net leaves an AutoIncrement key out of the INSERT
        /// and copies the new rowid back, so the first row of an empty table normally gets 1.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        public string Text { get; set; }

        public string MedLogin { get; set; }

        public string MeritLogin { get; set; }

        /// <summary>
        /// sqlite-net stores a bool as an integer column, 0 or 1.
        /// </summary>
        public bool Done { get; set; }

        /// <summary>
        /// Stored as a BLOB column; a null array stays null in the row.
        /// </summary>
        public byte[] DBytes { get; set; }

        /// <summary>
        /// DBytes is passed as an object, so {2} prints the array's type name, System.Byte[], not
        /// its bytes. A null Text or DBytes prints as an empty string. ID is not part of the
        /// output.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Done : {0}, Text : {1}, DBytes : {2}", Done, Text, DBytes);
        }
    }

    /// <summary>
    /// Every column here is a string, including D_O_B, so dates and numbers are kept as text and
    /// are neither parsed nor checked. Mother_Name and Mthr_name are two separate columns.
    /// </summary>
    public class Stud_profile
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        public string Full_Name { get; set; }

        public string Mother_Name { get; set; }

        public string Email_ID { get; set; }

        public string Mobile_No { get; set; }

        public string D_O_B { get; set; }

        public string Gender { get; set; }

        public string Address { get; set; }

        public string Jamat { get; set; }

        public string Father_name { get; set; }

        public string F_Addrs { get; set; }

        public string f_No { get; set; }

        public string F_Email { get; set; }

        public string F_occ { get; set; }

        public string Mthr_name { get; set; }

        public string M_Addrs { get; set; }

        public string M_No { get; set; }

        public string M_Email { get; set; }

        public string M_occ { get; set; }

        /// <summary>
        /// Lists all 18 text fields in declaration order, with ID left out. If a placeholder is
        /// added past {17} without a matching argument, string.Format throws FormatException. An
        /// argument added without a placeholder is silently dropped.
        /// </summary>
        public string local()
        {
            return string.Format("Full_Name : {0},Mother_Name : {1} ,Email_ID : {2},Mobile_No : {3},D_O_B : {4},Gender : {5},Address : {6},Jamat : {7},Father_name :{8},F_Addrs :{9},f_No :{10},F_Email :{11},F_occ :{12},Mthr_name :{13},M_Addrs :{14},M_No :{15},M_Email :{16},M_occ :{17}",
                Full_Name, Mother_Name, Email_ID, Mobile_No, D_O_B, Gender, Address, Jamat, Father_name, F_Addrs, f_No, F_Email, F_occ, Mthr_name, M_Addrs, M_No, M_Email, M_occ);
        }
    }

    /// <summary>
    /// All columns are strings, so values such as account numbers keep leading zeros exactly as
    /// entered.
    /// </summary>
    public class bank
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        public string BankNameee1 { get; set; }

        public string City111 { get; set; }

        public string Bracnch1 { get; set; }

        public string IFSCCODE1 { get; set; }

        public string Bank_Account_No1 { get; set; }

        public string Bank_Account_Name1 { get; set; }

        public string local()
        {
            // Six fields map to placeholders {0} to {5}, in the order the properties are declared.
            return string.Format("BankNameee1 : {0}, City111 : {1}, Bracnch1 : {2}, IFSCCODE1 : {3} Bank_Account_No1 : {4},Bank_Account_Name1 : {5}",
                BankNameee1, City111, Bracnch1, IFSCCODE1, Bank_Account_No1, Bank_Account_Name1);
        }
    }
    /// <summary>
    /// The count columns and Total are plain strings. Nothing here derives Total from
    /// No_Of_Dependencies and No_of_Non_Dependencies, so it holds whatever was stored.
    /// </summary>
    public class famly11
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        public string Father_Name { get; set; }

        public string F_Address { get; set; }

        public string F_Mobile { get; set; }

        public string F_EmailId { get; set; }

        public string F_Occupation { get; set; }

        public string Mother_Name { get; set; }

        public string M_Address { get; set; }

        public string M_Mobile { get; set; }

        public string M_EmailId { get; set; }

        public string M_Occupation { get; set; }

        public string No_Of_Dependencies { get; set; }

        public string No_of_Non_Dependencies { get; set; }

        public string Total { get; set; }

        public string Members_Educated_till_10th { get; set; }

        public string Member_Currently_Persuing_Education { get; set; }

        public string Annual_Family_Income { get; set; }

        public string House_Own { get; set; }

        public string If_House_Rented_per_Month { get; set; }

        public string Electricity_Bill_Amt_Month { get; set; }

        public string local()
        {
            // Nineteen fields map to placeholders {0} to {18}; each argument must stay in the same
            // position as its label.
            return string.Format("Father_Name : {0}, F_Address : {1}, F_Mobile : {2},F_EmailId : {3} ,F_Occupation : {4},Mother_Name : {5},M_Address : {6},M_Mobile : {7},M_EmailId : {8},M_Occupation : {9},No_Of_Dependencies : {10},No_of_Non_Dependencies :{11},Total: {12},Members_Educated_till_10th :{13},Member_Currently_Persuing_Education : {14},Annual_Family_Income : {15},House_Own : {16},If_House_Rented_per_Month : {17},Electricity_Bill_Amt_Month : {18}",
                 Father_Name, F_Address, F_Mobile, F_EmailId, F_Occupation, Mother_Name, M_Address, M_Mobile, M_EmailId, M_Occupation, No_Of_Dependencies, No_of_Non_Dependencies, Total, Members_Educated_till_10th, Member_Currently_Persuing_Education, Annual_Family_Income, House_Own, If_House_Rented_per_Month, Electricity_Bill_Amt_Month);
        }
    }
    /// <summary>
    /// Twenty-three text columns besides ID; yes/no style answers and their follow-up details are
    /// stored as separate free-text strings.
    /// </summary>
    public class personal25
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        public string Last_Name { get; set; }

        public string First_Name { get; set; }

        public string Middle_Name { get; set; }

        public string Mother_Name { get; set; }

        public string Email_ID { get; set; }

        public string Mobile_No { get; set; }

        public string D_O_B { get; set; }

        public string Gender { get; set; }

        public string Address { get; set; }

        public string Landmark { get; set; }

        public string Area { get; set; }

        public string State { get; set; }

        public string District { get; set; }

        public string City { get; set; }

        public string Pincode { get; set; }

        public string Rented { get; set; }

        public string Jamat { get; set; }

        public string If_Single_Parent { get; set; }

        public string If_Single_Parent_Yes { get; set; }

        public string Handicapped { get; set; }

        public string Handicapped_Yes { get; set; }

        public string Aadhar_Card { get; set; }

        public string Telephone { get; set; }

        public string local()
        {
            // Twenty-three arguments fill placeholders {0} to {22}; a null property prints as an
            // empty value after its label.
            return string.Format("Last_Name : {0}, First_Name : {1}, Middle_Name : {2},Mother_Name : {3} ,Email_ID : {4},Mobile_No : {5},D_O_B : {6},Gender : {7},Address : {8},Landmark : {9},Area : {10},State :{11},District: {12},City :{13},Pincode : {14},Rented : {15},Jamat : {16},If_Single_Parent : {17},If_Single_Parent_Yes : {18},Handicapped :{19},Handicapped_Yes :{20},Aadhar_Card :{21},Telephone :{22}",
                Last_Name, First_Name, Middle_Name, Mother_Name, Email_ID, Mobile_No, D_O_B, Gender, Address, Landmark, Area, State, District, City, Pincode, Rented, Jamat, If_Single_Parent, If_Single_Parent_Yes, Handicapped, Handicapped_Yes, Aadhar_Card, Telephone);
        }

    }
    /// <summary>
    /// Unlike most classes here, local() is declared before the properties; member order has no
    /// effect in C#.
    /// </summary>
    public class school25
    {
        /// <summary>
        /// Covers 14 fields but not SchoolID or ID. School_Fees is a double formatted with the
        /// current culture, so 1500.5 prints as 1500,5 where the decimal separator is a comma.
        /// </summary>
        public string local()
        {
            return string.Format("Select_Academic_Year : {0}, School_Name : {1}, GRNO : {2},School_Tel : {3} ,School_Email_ID : {4},School_Address : {5},School_Type : {6},School_Fees : {7},School_Fees_Payment_Type : {8},Standard_Id : {9},Other_Standard : {10},Percentage :{11} ,IDD: {12},flag :{13}",
                Select_Academic_Year, School_Name, GRNO, School_Tel, School_Email_ID, School_Address, School_Type, School_Fees, School_Fees_Payment_Type, Standard_Id, Other_Standard, Percentage, IDD, flag);
        }

        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        public string Select_Academic_Year { get; set; }

        public string School_Name { get; set; }

        public string GRNO { get; set; }

        public string School_Tel { get; set; }

        public string School_Email_ID { get; set; }

        public string School_Address { get; set; }

        public string School_Type { get; set; }

        /// <summary>
        /// A double, while Percentage below is a string, so only the fee can be summed without
        /// parsing.
        /// </summary>
        public double School_Fees { get; set; }

        public string School_Fees_Payment_Type { get; set; }

        public string Standard_Id { get; set; }

        public string Other_Standard { get; set; }

        public string Percentage { get; set; }

        /// <summary>
        /// SchoolID and IDD are independent string columns; neither is filled automatically.
        /// </summary>
        public string SchoolID { get; set; }

        public string IDD { get; set; }

        /// <summary>
        /// Plain int with no default beyond 0; any meaning of its values is given by the code that
        /// sets it.
        /// </summary>
        public int flag { get; set; }
    }

    /// <summary>
    /// Nothing stops two rows with the same stuidd; inserting it twice gives two rows with
    /// different IDs, so a reader must choose which one counts.
    /// </summary>
    public class ISCONFIRM
    {
        public string local()
        {
            return string.Format("stuidd : {0}, value : {1}",
                stuidd , value);
        }

        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        public string stuidd { get; set; }

        public int value { get; set; }
    }

    
    public class SqlMediclaim
    {
        /// <summary>
        /// imagesss prints as System.Byte[] rather than its content, and a null Image prints as
        /// empty.
        /// </summary>
        public string local()
        {
            return string.Format("username : {0}, password : {1}, userid : {2}, Lname : {3} Fname : {4},Image : {5},ID_Increment : {6},imagesss :{7}",
                username, password, userid, Lname, Fname, Image, ID_Increment,imagesss);
        }

        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        public string username { get; set; }

        public string password { get; set; }

        public int userid { get; set; }

        public string Lname { get; set; }

        public string Fname { get; set; }

        /// <summary>
        /// Image (text) and imagesss (bytes) are separate columns; setting one does not fill the
        /// other.
        /// </summary>
        public string Image { get; set; }

        /// <summary>
        /// Not tied to the auto-incremented ID: it stays 0 unless code sets it.
        /// </summary>
        public int ID_Increment { get; set; }

        public byte[] imagesss { get; set; }
    }

    /// <summary>
    /// Same login columns as SqlMediclaim, but with a string Stud_Id and an int IsConfirm in place
    /// of the image bytes and ID_Increment.
    /// </summary>
    public class TrustProfile
    {
        public string local()
        {
            return string.Format("username : {0}, password : {1}, userid : {2}, Lname : {3} Fname : {4},Image : {5},Stud_Id : {6},IsConfirm :{7}",
                username, password, userid, Lname, Fname, Image, Stud_Id,IsConfirm);
        }

        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        public string username { get; set; }

        public string password { get; set; }

        public int userid { get; set; }

        public string Lname { get; set; }

        public string Fname { get; set; }

        public string Image { get; set; }

        /// <summary>
        /// Stud_Id is a string here, while MEDmediclaim, MEDfollowup and MEDmedicine use an int
        /// StudID, so matching rows across these tables needs a conversion.
        /// </summary>
        public string Stud_Id { get; set; }

        public int IsConfirm { get; set; }


    }

    public class MEDpersonal
    {
        public string local()
        {
            // Twenty-eight fields map to placeholders {0} to {27}. The decimal and int values are
            // formatted with the current culture.
            return string.Format("Fname : {0}, Mname : {1}, Lname : {2},MobNo : {3} ,Jamat : {4},Mother_Name : {5},Gender : {6},Address : {7},City : {8},Pincode : {9},Stud_Id :{10},Occptn_Head_Family: {11},No_of_Eaerning_Person :{12},Total_Family_Member : {13},Total_Amount_Requird : {14},telno : {15},State : {16},DistrictName : {17},DocumentName :{18},DocumentNo :{19},ID_Increment :{20},BankAccountName :{21},Bank_Name :{22},Branch_Name :{23},Bank_IFSC_Code :{24},BankCity : {25},BankAccNo :{26},Total_Family_Income :{27}",
                Fname,Mname,Lname,MobNo,Jamat,Mother_Name,Gender,Address,City,Pincode,Stud_Id,Occptn_Head_Family,No_of_Eaerning_Person,Total_Family_Member,Total_Amount_Requird,telno,State,DistrictName,DocumentName,DocumentNo,ID_Increment,BankAccountName,Bank_Name,Branch_Name,Bank_IFSC_Code,BankCity,BankAccNo,Total_Family_Income);
        }

        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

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

        public string Stud_Id { get; set; }

        public string Occptn_Head_Family { get; set; }

        /// <summary>
        /// The counts are ints, so a form value must be parsed before it is stored; an unset count
        /// reads as 0.
        /// </summary>
        public int No_of_Eaerning_Person { get; set; }

        public int Total_Family_Member { get; set; }

        /// <summary>
        /// sqlite-net maps decimal to a floating-point column, so amounts are not kept with full
        /// decimal precision.
        /// </summary>
        public decimal Total_Amount_Requird { get; set; }

        public string telno { get; set; }

        public string State { get; set; }

        public string DistrictName { get; set; }

        public string DocumentName { get; set; }

        public string DocumentNo { get; set; }

        /// <summary>
        /// Set by calling code only; it is independent of the auto-incremented ID.
        /// </summary>
        public int ID_Increment { get; set; }

        public string BankAccountName { get; set; }

        public string Bank_Name { get; set; }

        public string Branch_Name { get; set; }

        public string Bank_IFSC_Code { get; set; }

        public string BankCity { get; set; }

        public string BankAccNo { get; set; }

        /// <summary>
        /// Not computed from the earner and member counts; it holds only what was assigned.
        /// </summary>
        public decimal Total_Family_Income { get; set; }
    }

    public class MEDmediclaim
    {
        /// <summary>
        /// Seventeen fields map to placeholders {0} to {16}; the int MediclaimID, StudID and flag
        /// print as plain numbers.
        /// </summary>
        public string local()
        {
            return string.Format("MediclaimID : {0}, DoctorName : {1}, HospitalName : {2},TelephoneNo : {3} ,MobileNo : {4},FaxNo : {5},EmailID : {6},Address : {7},Disease_Name : {8},StudID : {9},PatientName :{10},PatientAge: {11},IsHelp :{12},HelpYes : {13},helpORG : {14},helpRECV : {15},flag :{16}",
            MediclaimID,DoctorName,HospitalName,TelephoneNo,MobileNo,FaxNo,EmailID,Address,Disease_Name,StudID,PatientName,PatientAge,IsHelp,HelpYes,helpORG,helpRECV,flag);
        }

        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        /// <summary>
        /// A separate int from the auto-incremented ID, so a row has both a local key and this
        /// value.
        /// </summary>
        public int MediclaimID { get; set; }

        public string DoctorName { get; set; }

        public string HospitalName { get; set; }

        public string TelephoneNo { get; set; }

        public string MobileNo { get; set; }

        public string FaxNo { get; set; }

        public string EmailID { get; set; }

        public string Address { get; set; }

        public string Disease_Name { get; set; }

        public int StudID { get; set; }

        public string PatientName { get; set; }

        /// <summary>
        /// PatientAge is text, so no range check or arithmetic happens on it here.
        /// </summary>
        public string PatientAge { get; set; }

        /// <summary>
        /// IsHelp, HelpYes, helpORG and helpRECV are all strings, and nothing ties the later three
        /// to the value of IsHelp.
        /// </summary>
        public string IsHelp { get; set; }

        public string HelpYes { get; set; }

        public string helpORG { get; set; }

        public string helpRECV { get; set; }

        public int flag { get; set; }
    }

    public class MEDfollowup
    {
        public string local()
        {
            // FromDate and ToDate are formatted with the current culture's general date-time
            // pattern, and MothlyReqAmt with its number format.
            return string.Format("FollowUpID : {0}, FollowUpName : {1}, FromDate : {2},ToDate : {3} ,StudID : {4},flag : {5},MothlyReqAmt : {6}",
                FollowUpID,FollowUpName,FromDate,ToDate,StudID,flag,MothlyReqAmt);
        }

        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        public int FollowUpID { get; set; }

        public string FollowUpName { get; set; }

        /// <summary>
        /// An unset DateTime is DateTime.MinValue, and nothing here checks that FromDate is not
        /// after ToDate.
        /// </summary>
        public DateTime FromDate { get; set; }

        public DateTime ToDate { get; set; }

        public int StudID { get; set; }

        public int flag { get; set; }

        /// <summary>
        /// A double, so a monthly amount such as 0.1 may show binary rounding when summed.
        /// </summary>
        public double MothlyReqAmt { get; set; }

    }

    public class MEDmedicine
    {
        public string local()
        {
            // Seven fields map to placeholders {0} to {6}; Amount prints with the current
            // culture's decimal separator.
            return string.Format("MedicineID : {0}, Dieseas : {1}, MedicineName : {2},Quantity : {3} ,Amount : {4},StudID : {5},flag : {6}",
                MedicineID,Dieseas,MedicineName,Quantity,Amount,StudID,flag);
        }

        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        public int MedicineID { get; set; }

        public string Dieseas { get; set; }

        public string MedicineName { get; set; }

        /// <summary>
        /// Quantity is text while Amount is a double; Amount is stored as given, not computed from
        /// Quantity.
        /// </summary>
        public string Quantity { get; set; }

        public double Amount { get; set; }

        public int StudID { get; set; }

        public int flag { get; set; }
    }

    


    public class MeritProfileSql
    {
        public string local()
        {
            // imagesss is passed as an object and prints as System.Byte[]. A null Image or
            // DocumentName prints as empty.
            return string.Format("username : {0}, password : {1}, userid : {2},LastName : {3} ,FirstName : {4}, Image: {5}, MiddleName:{6},MobileNo : {7},JamatName :{8},DocumentName:{9},imagesss {10}",
                username, password, userid, LastName, FirstName, Image, MiddleName, MobileNo, JamatName, DocumentName,imagesss);        }

        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        public string username { get; set; }

        public string password { get; set; }

        public int userid { get; set; }

        public string LastName { get; set; }

        public string FirstName { get; set; }

        public string Image { get; set; }

        public string MiddleName { get; set; }

        public string MobileNo { get; set; }

        public string JamatName { get; set; }

        public string DocumentName { get; set; }

        /// <summary>
        /// Stored as a BLOB next to the Image string; the two columns are independent.
        /// </summary>
        public byte[] imagesss { get; set; }

    }
    /// <summary>
    /// The only class here with neither local() nor ToString, so printing a row shows just the type
    /// name.
    /// </summary>
    public class MeritAddsql
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        public int MeritListID { get; set; }

        public string LastName { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string MotherName { get; set; }

        public string EmailId { get; set; }

        public string MobileNo { get; set; }

        /// <summary>
        /// DOB is a real DateTime here, unlike the text D_O_B columns in Stud_profile and
        /// personal25; an unset value is DateTime.MinValue.
        /// </summary>
        public DateTime DOB { get; set; }

        public string Address { get; set; }

        public string State { get; set; }

        public string District { get; set; }

        public string City { get; set; }

        public string Pincode { get; set; }

        public string JamatName { get; set; }

        public string AdharCardNo { get; set; }

        public string TelNo { get; set; }

        public string BankName { get; set; }

        public string BankCity { get; set; }

        public string BranchName { get; set; }

        public string AccountNo { get; set; }

        public string IFSC { get; set; }

        public string BankAccountName { get; set; }

        public string SchoolName { get; set; }

        public string SchoolAddress { get; set; }

        public string Standard { get; set; }

        /// <summary>
        /// Percentage is a decimal here but a string in school25, so copying between the two needs
        /// parsing or formatting.
        /// </summary>
        public decimal Percentage { get; set; }

        public string Gender { get; set; }

        public int UserID { get; set; }

        /// <summary>
        /// Plain int with default 0; its meaning comes only from the code that reads and writes it.
        /// </summary>
        public int flag { get; set; }

    }
}
