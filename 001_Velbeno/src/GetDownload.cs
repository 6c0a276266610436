/*
 * Describes one stored student image or document by ids, file name, content type, document type
 * and creation date text.
 */
using System;

namespace Velbeno
{
    public class GetDownload
    {
        public String Stud_Id { get; set; }
        public String ImageName { get; set; }
        public int Stud_Image_ID { get; set; }
        public String Created_date { get; set; }
        public string ContentType { get; set; }
        public string DocumentType { get; set; }
    }
}
