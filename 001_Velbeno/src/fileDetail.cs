/*
 * Carries one student file's raw bytes with its name, content type and document type.
 */
namespace Velbeno
{
    public class fileDetail
    {
        public int Stud_Id { get; set; }
        public string ImageName { get; set; }
        public byte[] Image { get; set; }
        public string ContentType { get; set; }
        public string DocumentType { get; set; }
    }
}
