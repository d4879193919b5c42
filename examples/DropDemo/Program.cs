using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.Client.DragDrop;
using PELDEBEX.Client.Framework.DragDrop;
using PELDEBEX.Client.Framework.Windows.DragItems;
using PELDEBEX.ServerCluster.Module;

namespace DropDemo
{
    /// <summary>
    /// A list of notes to drag or copy (Ctrl+C), and a drop target that takes notes, files, web
    /// addresses and mail attachments by drag or paste (Ctrl+V) and lists what it received.
    /// </summary>
    public class DropForm : Form
    {
        private readonly ListView notes = new ListView { Dock = DockStyle.Left, Width = 180, View = View.List };
        private readonly ListBox received = new ListBox { Dock = DockStyle.Fill, AllowDrop = true };
        private Cursor dragCursor;

        public DropForm()
        {
            Text = "Drop demo";
            Size = new Size(640, 320);
            Controls.Add(received);
            Controls.Add(notes);
            foreach (string subject in new[] { "Call back", "Send offer", "Book meeting" })
                notes.Items.Add(new ListViewItem(subject) { Tag = new NoteListView { Subject = subject } });

            notes.ItemDrag += (sender, e) =>
            {
                // DoDragDrop blocks until the drag ends, so the last cursor drawn by GiveFeedback
                // is released here and the field is cleared.
                notes.DoDragDrop(new DataObject(SelectedNotes()), DragDropEffects.Link | DragDropEffects.Copy);
                ImageCursorDrag.ReleaseCursor(dragCursor);
                dragCursor = null;
            };
            notes.GiveFeedback += (sender, e) =>
            {
                // Turning off the default cursors is what lets the Cursor.Current set below show
                // during the drag.
                e.UseDefaultCursors = false;
                // GiveFeedback fires again and again during a drag, and each call draws a new
                // cursor, so the previous one is released first.
                ImageCursorDrag.ReleaseCursor(dragCursor);
                dragCursor = ImageCursorDrag.DrawDragCursor(notes.SelectedItems[0], Cursor.Position, notes.SelectedItems.Count,
                    e.Effect != DragDropEffects.None, e.Effect == DragDropEffects.Move);
                Cursor.Current = dragCursor;
            };
            notes.KeyDown += (sender, e) =>
            {
                if (e.KeyData == (Keys.Control | Keys.C) && notes.SelectedItems.Count > 0)
                    Clipboard.SetDataObject(new DataObject(SelectedNotes()));
            };

            // Every registration offers only Link. The note drag allows Link and Copy, so the
            // effect can be Link or None.
            DropEffectDelegate link = (obj, param) => DragDropEffects.Link;
            Facade.AddSupportedDrop(received, typeof(DragItem<NoteListView>), 0, "note", "notes", link,
                (obj, param) => List("Note", ((DragItem<NoteListView>)obj).ListViews.Select(note => note.Subject)));
            Facade.AddSupportedDrop(received, typeof(OleFileDragItem), 0, "file", "files", link,
                (obj, param) => List("File", (string[])((OleFileDragItem)obj).Data));
            Facade.AddSupportedDrop(received, typeof(UrlTextDragItem), 0, "web address", "web addresses", link,
                (obj, param) => List("URL", new[] { (string)((UrlTextDragItem)obj).Data }));
            Facade.AddSupportedDrop(received, typeof(OutlookAttachmentDragItem), 0, "attachment", "attachments", link,
                (obj, param) => List("Attachment saved", ((OutlookAttachment)((OutlookAttachmentDragItem)obj).Data).getFiles()));

            // The effect is worked out again on every DragOver, since the modifier keys and the
            // data can change during a drag.
            received.DragEnter += (sender, e) => e.Effect = Facade.GetDropEffect(received, e, null);
            received.DragOver += (sender, e) => e.Effect = Facade.GetDropEffect(received, e, null);
            received.DragDrop += (sender, e) => Facade.DoDropAction(received, e, null);
            received.KeyDown += (sender, e) =>
            {
                if (e.KeyData != (Keys.Control | Keys.V))
                    return;
                // This is null when nothing on the clipboard fits a registration. A paste of that
                // kind is ignored.
                string text = Facade.GetPasteText(received, null);
                if (text == null)
                    return;
                received.Items.Add("Paste: " + text);
                // With no kind given, the Link action runs. The tests show the clipboard is
                // emptied afterwards.
                Facade.DoDropAction(received, null);
            };
        }

        private DragItem<NoteListView> SelectedNotes()
        {
            // Each Tag is the NoteListView set in the constructor, so the cast holds for every
            // item in this list.
            return new DragItem<NoteListView>(notes.SelectedItems.Cast<ListViewItem>().Select(item => (NoteListView)item.Tag));
        }

        private void List(string kind, IEnumerable<string> values)
        {
            foreach (string value in values)
                received.Items.Add(kind + ": " + value);
        }

        /// <summary>
        /// WinForms OLE drag-and-drop and the clipboard need a single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new DropForm());
        }
    }
}
