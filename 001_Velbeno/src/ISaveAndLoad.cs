/*
 * Contract to save bytes under a filename, load text, and report the last save.
 */
using Xamarin.Forms;

namespace Velbeno
{
    public interface ISaveAndLoad
    {
        void SaveText(string filename, byte[] fileBytes);
        string LoadText(string filename);
        string LastSaveMessage();
    }
}
