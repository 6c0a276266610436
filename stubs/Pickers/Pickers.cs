// Stand-in for Plugin.Media and Plugin.FilePicker (not served): the phone's photo gallery and file
// chooser. The user's pick is the file that the environment variable PHONE_PICK names on this
// machine's disk (set by the device stand-in or the run); unset or empty means the user cancelled.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    public class PickMediaOptions
    {
    }

    public class MediaFile
    {
        public MediaFile(string path) { Path = path; }

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);

        public void Dispose() { }
    }

    public interface IMedia
    {
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }
}

namespace Plugin.Media
{
    using Plugin.Media.Abstractions;

    public static class CrossMedia
    {
        public static IMedia Current { get; } = new Gallery();

        class Gallery : IMedia
        {
            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
            {
                var path = Plugin.FilePicker.CrossFilePicker.UserPick();
                return Task.FromResult(path == null ? null : new MediaFile(path));
            }
        }
    }
}

namespace Plugin.FilePicker.Abstractions
{
    public class FileData
    {
        public byte[] DataArray { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
    }

    public interface IFilePicker
    {
        Task<FileData> PickFile();
    }
}

namespace Plugin.FilePicker
{
    using Plugin.FilePicker.Abstractions;

    public static class CrossFilePicker
    {
        public static IFilePicker Current { get; } = new Chooser();

        internal static string UserPick()
        {
            var path = Environment.GetEnvironmentVariable("PHONE_PICK");
            return string.IsNullOrEmpty(path) ? null : path;
        }

        class Chooser : IFilePicker
        {
            public Task<FileData> PickFile()
            {
                var path = UserPick();
                return Task.FromResult(path == null ? null : new FileData
                {
                    DataArray = File.ReadAllBytes(path),
                    FileName = Path.GetFileName(path),
                    FilePath = path
                });
            }
        }
    }
}
