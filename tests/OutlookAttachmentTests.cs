/*
 * These tests drive OutlookAttachment with fake mail drags built by MailDrag, which hold a
 * descriptor stream of a count plus fixed-size entries and a single FileContents stream. They
 * check name parsing, saving to a given path, saving through getFiles, and the overwrite prompt,
 * which Answer dismisses on the user's behalf. The getFiles test changes the process working
 * directory and restores it in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PELDEBEX.Client.DragDrop;
using Xunit;

namespace PELDEBEX.Client.DragDrop.Tests
{
    public class OutlookAttachmentTests
    {
        private static readonly byte[] Content = Encoding.ASCII.GetBytes("attachment body");

        /// <summary>
        /// A drag from a mail program: a FileGroupDescriptor of fixed-size entries in the system
        /// code page, and the first attachment's FileContents.
        /// </summary>
        internal static DataObject MailDrag(params string[] names)
        {
            var descriptor = new MemoryStream();
            var writer = new BinaryWriter(descriptor);
            // The descriptor starts with the entry count as a 4-byte unsigned integer.
            writer.Write((uint)names.Length);
            foreach (string name in names)
            {
                // Each entry is 72 zero bytes followed by a 260-byte zero-padded name field, so it
                // takes 332 bytes; three names give 4 + 3 × 332 = 1000 bytes.
                writer.Write(new byte[72]);
                var fileName = new byte[260];
                Encoding.Default.GetBytes(name).CopyTo(fileName, 0);
                writer.Write(fileName);
            }
            // The stream is rewound so the reader starts at the count rather than at the end.
            descriptor.Position = 0;
            var data = new DataObject();
            data.SetData(OutlookAttachment.GroupIdentifier, descriptor);
            // Only one contents stream is supplied, so every save returns the same bytes whichever
            // attachment is named.
            data.SetData("FileContents", new MemoryStream(Content));
            return data;
        }

        private static string TempFile(string text)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void ReadsNamesCountAndIndexFromDescriptor()
        {
            var attachment = new OutlookAttachment(MailDrag("report.pdf", "photo.jpg", "notes.txt"));

            Assert.Equal(3, attachment.AttachmentCount);
            Assert.Equal(new[] { "report.pdf", "photo.jpg", "notes.txt" }, attachment.getNames());
            Assert.Equal(1, attachment.IndexOf("photo.jpg"));
            Assert.Equal(-1, attachment.IndexOf("missing.txt"));
            // A non-ASCII name checks that the name is encoded and decoded the same way.
            Assert.Equal(new[] { "caf\u00e9.txt" }, new OutlookAttachment(MailDrag("caf\u00e9.txt")).getNames());
        }

        [Fact]
        public void SavesFileContentsOfFirstAttachment()
        {
            // The file already holds "old", so the save has to replace existing bytes.
            string path = TempFile("old");
            Assert.Equal(path, new OutlookAttachment(MailDrag("report.pdf")).saveAttachment("report.pdf", path));
            Assert.Equal(Content, File.ReadAllBytes(path));
            File.Delete(path);

            // getFiles saves into the Content.Outlook folder of the internet cache, which Mono
            // leaves unset, so the working directory is pointed at a temporary folder.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string previous = Environment.CurrentDirectory;
            Environment.CurrentDirectory = folder;
            try
            {
                var e = new DragEventArgs(MailDrag("report.pdf"), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
                string saved = OutlookAttachment.getFiles(e).Single();
                // The expected path uses a backslash separator and ends in the attachment's own
                // name.
                Assert.EndsWith("Content.Outlook\\report.pdf", saved);
                Assert.Equal(Content, File.ReadAllBytes(saved));
            }
            finally
            {
                Environment.CurrentDirectory = previous;
                // The recursive delete also removes the saved attachment.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void OverwritePromptKeepsReplacesOrGivesUp()
        {
            string path = TempFile("old");
            var attachment = new OutlookAttachment(MailDrag("report.pdf"));

            // Cancel gives null. No returns the path but keeps the old text, as the next assert
            // checks. Yes overwrites the file with the attachment content.
            Assert.Null(Answer(DialogResult.Cancel, () => attachment.saveAttachment(0, path, false)));
            Assert.Equal(path, Answer(DialogResult.No, () => attachment.saveAttachment(0, path, false)));
            Assert.Equal("old", File.ReadAllText(path));
            Assert.Equal(path, Answer(DialogResult.Yes, () => attachment.saveAttachment(0, path, false)));
            Assert.Equal(Content, File.ReadAllBytes(path));
            File.Delete(path);
        }

        /// <summary>
        /// Runs the save and answers the message box it shows, as a person would.
        /// </summary>
        private static string Answer(DialogResult answer, Func<string> save)
        {
            bool asked = false;
            // This Windows Forms timer ticks through the message loop that the modal box runs, so
            // the handler can reach the box while save is still blocked.
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, args) =>
                {
                    // The last open modal form is taken to be the prompt. Ticks that come before
                    // it appears do nothing.
                    Form box = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Modal);
                    if (box == null)
                        return;
                    asked = true;
                    // Setting DialogResult closes the modal form and returns this answer to the
                    // code that showed it.
                    box.DialogResult = answer;
                };
                timer.Start();
                string result = save();
                // This fails the test if the save finished without ever showing a prompt.
                Assert.True(asked);
                return result;
            }
        }
    }
}
