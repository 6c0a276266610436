/*
 * Carries a username, an image file name and the image's raw bytes together.
 */
namespace Velbeno
{
    public class UpdatePic
    {
        public string Username { get; set; }
        public string imageName { get; set; }
        public byte[] databyte { get; set; }
    }
}
