// Stands in for DevExpress (DevExpress.Mvvm.UI): written from the callers in this repository.
using System.IO;

namespace DevExpress.Mvvm.UI
{
    /// <summary>
    /// <see cref="IFileInfo"/> over a file path.
    /// </summary>
    public class FileInfoWrapper : IFileInfo
    {
        private readonly FileInfo fileInfo;

        private FileInfoWrapper(FileInfo fileInfo)
        {
            this.fileInfo = fileInfo;
        }

        public string Name
        {
            get { return fileInfo.Name; }
        }

        public string DirectoryName
        {
            get { return fileInfo.DirectoryName; }
        }

        public static FileInfoWrapper Create(string fileName)
        {
            return new FileInfoWrapper(new FileInfo(fileName));
        }
    }
}
