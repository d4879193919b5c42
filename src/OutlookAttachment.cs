using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.FormLibrary;

namespace PELDEBEX.Client.DragDrop
{
    /// <summary>
    /// Provides methods to read FileContents and FileGroupDescriptor.
    /// must be created from drag-enter event arguments
    /// This is needed for dropping an outlook attachment on the client
    /// </summary>
	public class OutlookAttachment
	{
		/// <summary>
		/// This is the group descriptor identifier to get the names of the attachments of the
		/// files dropped
		/// </summary>
		public const string GroupIdentifier = "FileGroupDescriptor";

        /// <summary>
        /// Format identifier
        /// </summary>
        private DataFormats.Format format;

        /// <summary>
        /// DataObject which has been dragged over this object
        /// </summary>
        public readonly IDataObject DropData;

        /// <summary>
        /// Copy of the group descriptor
        /// </summary>
        private FileGroup descriptor;

        /// <summary>
        /// path of the current outlook directory
        /// </summary>
        private string _attachments_path;

        /// <summary>
        /// checks if has to overwrite or not automatically
        /// </summary>
        private bool _alwaysOverWrite = true;

        /// <summary>
        /// static function that retrieves the files path's and does the transfer
        /// </summary>
        public static string[] getFiles(DragEventArgs e)
        {
            return new OutlookAttachment(e.Data).getFiles();
        }

        /// <summary>
        /// retrievedata, given the drag-event. constructs the attachmentobject
        /// </summary>
        public OutlookAttachment(IDataObject Data)
        {
            format = DataFormats.GetFormat("FileContents");

            // The default save folder is the Content.Outlook subfolder of the internet cache; the
            // setter adds the trailing separator that getFile joins the name to.
            AttachmentDirectory = Environment.GetFolderPath(Environment.SpecialFolder.InternetCache) + "\\Content.Outlook";

            // store hte dataobject for transfer
            this.DropData = Data;

            // read the contents of filegroupdescriptor
            MemoryStream fg = (MemoryStream)Data.GetData(GroupIdentifier);
            ReadDescriptor(fg);
            fg.Close();
        }

        void ReadDescriptor(MemoryStream fg)
        {

            descriptor = new FileGroup(fg);

        }

        /// <summary>
        /// A property to hold the directory in which to save the the attachment in
        /// </summary>
        private string AttachmentDirectory
        {
            get
            {
                return _attachments_path;
            }

            set
            {
                if (value == null)
                    throw new ArgumentNullException();
                else
                {
                    _attachments_path = value;

                    if (!_attachments_path.EndsWith("\\"))
                    {
                        _attachments_path = _attachments_path + "\\";
                    }
                }
            }
        }

        /// <summary>
        /// Gets a streame holding the content of the filename of the attachment
        /// </summary>
        public MemoryStream getStream(string name)
        {
            return getStream(IndexOf(name));
        }

        /// <summary>
        /// Fetches the index in the files array of the attachment
        /// </summary>
        /// <param name="attachmentName"> name of the attachment to require the index </param>
        public int IndexOf(string attachmentName)
        {
            // Returns -1 when no attachment has that name; descriptor names can repeat, and the
            // first match wins.
            return Array.IndexOf(descriptor.FileNames, attachmentName);
        }

        /// <summary>
        /// Gets a stream holding the first attachment of the attachments that are draged,
        /// if one file is dragged then it gets the stream to that file that is dragged.
        /// </summary>
        public MemoryStream getStream()
        {
            return getStream(0);
        }

        /// <summary>
        /// Tries to retrieve an filecontents stream of the particular file.
        /// </summary>
        public MemoryStream getStream(int Index)
        {
            // Only index 0 returns content, from the FileContents format's data; any other index
            // gives null, so saving more than one attachment fails when ToArray is called.
            if (Index == 0)
                return (MemoryStream)DropData.GetData(format.Name);
            else
                return null;
        }

        /// <summary>
        /// how many attachment are there in the dragged outlook stuff.
        /// </summary>
        public int AttachmentCount
        {
            get
            {
                return descriptor.FileNames.Length;
            }
        }

        /// <summary>
        /// Fetches the names of the attachments dragged
        /// </summary>
        public string[] getNames()
        {
            return descriptor.FileNames;
        }

        /// <summary>
        /// Saves the attachment given by its index to the default (rooted folder structure) directory
        /// </summary>
        public string getFile(string name)
        {
            return getFile(IndexOf(name));
        }
        /// <summary>
        /// Saves the first attachment to the default (rooted folder structure) directory
        /// </summary>
        public string getFile()
        {
            return getFile(0);
        }

        /// <summary>
        /// Saves the indexth attachment to the default (rooted folder structure) directory
        /// </summary>
        public string getFile(int Index)
        {
            // An out-of-range index, including -1 from an unknown name, throws here.
            string name = descriptor.FileNames[Index];

            string path;

            // Only the file-name part of the descriptor name is kept, so folder parts in the name
            // cannot pick the target directory.
            path = AttachmentDirectory + Path.GetFileName(name);

            return saveAttachment(name, path);
        }

        /// <summary>
        /// Gets/ sets wether to overwrite without asking anything by default
        /// </summary>
        public bool alwaysOverWrite
        {
            set
            {
                _alwaysOverWrite = value;
            }

            get
            {
                return _alwaysOverWrite;
            }
        }

        /// <summary>
        /// Saves the attachment to the given path
        /// </summary>
        public string saveAttachment(string attachmentName, string path)
        {
            return saveAttachment(attachmentName, path, _alwaysOverWrite);
        }

        /// <summary>
        /// Saves the attachment specified by AttachmentIndex to the given path
        /// </summary>
        public string saveAttachment(int AttachmentIndex, string path)
        {
            return saveAttachment(AttachmentIndex, path, _alwaysOverWrite);
        }

        /// <summary>
        /// Saved the attachment given by its name to the path given. Indicate wether to overwrite or not
        /// </summary>
        public string saveAttachment(string attachmentName, string path, bool alwaysOverWrite)
        {
            return saveAttachment(IndexOf(attachmentName), path, alwaysOverWrite);
        }

        /// <summary>
        /// Saved the AttachmentIndexth attachment to the path given. Indicate wether to overwrite or not
        /// </summary>
        public string saveAttachment(int AttachmentIndex, string path, bool alwaysOverWrite)
        {
            // When overwriting is turned off and the file exists, the user is asked. Cancel
            // returns null; No returns the existing path without writing, so callers cannot tell a
            // kept file from a new one.
            if (alwaysOverWrite == false && File.Exists(path))
            {
                DialogResult result = PELDEBEXMessageBox.Show(LanguageService.GetString("Q246", Path.GetFileName(path)), LanguageService.GetString("Q244"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

                if (result == DialogResult.Cancel)
                    return null;
                else
                    if (result == DialogResult.No)
                    {
                        return path;
                    }
            }



            byte[] rawBytes = getStream(AttachmentIndex).ToArray();
            // write the contents to the file

            FileStream fs = new FileStream(path, FileMode.Create);
            fs.Write(rawBytes, 0, rawBytes.Length);
            fs.Close();
            return path;
        }

        /// <summary>
        /// transfers the dragged files (attachments) to the AttachmentDirectory directory
        /// and gets back the path's
        /// </summary>
        public string[] getFiles()
        {
            string[] files = new string[descriptor.FileNames.Length];

            int i = 0;

            // Names are resolved through IndexOf, so a repeated name always maps to its first
            // entry.
            foreach (string fname in descriptor.FileNames)
                files[i++] = getFile(fname);

            return files;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct FileTime
        {
            private int dateLow;
            private int dateHigh;

            public FileTime(BinaryReader Read)
            {
                this.dateLow = Read.ReadInt32();
                this.dateHigh = Read.ReadInt32();
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct ClassId
        {
            private byte[] _ab;

            public ClassId(BinaryReader Read)
            {
                this._ab = Read.ReadBytes(16);
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct PointL
        {
            public int X;
            public int Y;

            public PointL(BinaryReader Read)
            {
                this.X = Read.ReadInt32();
                this.Y = Read.ReadInt32();
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct FileDescriptor
        {
            private int dwFlags;
            private ClassId clsid;
            private PointL sizel;
            private PointL pointl;
            private int dwFileAttributes;
            private FileTime ftCreationTime;
            private FileTime ftLastAccessTime;
            private FileTime ftLastWriteTime;
            private int nFileSizeHigh;
            private int nFileSizeLow;
            public string FileName;

            /// <summary>
            /// Reads one fixed-size ANSI descriptor field by field in declaration order; changing
            /// the order misaligns every entry that follows.
            /// </summary>
            public FileDescriptor(BinaryReader Read)
            {
                this.dwFlags = Read.ReadInt32();
                this.clsid = new ClassId(Read);
                this.sizel = new PointL(Read);
                this.pointl = new PointL(Read);
                this.dwFileAttributes = Read.ReadInt32();
                this.ftCreationTime = new FileTime(Read);
                this.ftLastAccessTime = new FileTime(Read);
                this.ftLastWriteTime = new FileTime(Read);
                this.nFileSizeHigh = Read.ReadInt32();
                this.nFileSizeLow = Read.ReadInt32();
                // read the file name
                byte[] fn = Read.ReadBytes(256);
                int i;
                for (i = 0; i < 256; i++)
                {
                    if (fn[i] == 0)
                        break;
                }
                this.FileName = Encoding.Default.GetString(fn, 0, i);
                // Four more bytes are skipped so the reader ends exactly at the start of the next
                // descriptor.
                Read.ReadInt32();
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct FileGroup
        {
            private uint itemCount;
            private FileDescriptor[] fileDescriptors;
            public readonly string[] FileNames;

            public FileGroup(MemoryStream FileGroupDescriptor)
            {
                BinaryReader Read = new BinaryReader(FileGroupDescriptor);

                // The stream starts with a 32-bit item count followed by that many descriptors.
                itemCount = Read.ReadUInt32();

                fileDescriptors = new FileDescriptor[itemCount];

                FileNames = new string[itemCount];

                for (int i = 0; i < itemCount; i++)
                {
                    fileDescriptors[i] = new FileDescriptor(Read);
                    FileNames[i] = fileDescriptors[i].FileName;
                }
            }
        }
    }

}
