using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using PELDEBEX.Client.DragDrop;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Calendar.Action.EventArgs;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.DragDrop;
using PELDEBEX.Client.Framework.Email.Action.EventArgs;
using PELDEBEX.Client.Framework.Main.BusinessPanel.DragItems;
using PELDEBEX.Client.Framework.Scan.LogPanel.EventArgs;
using PELDEBEX.Client.Framework.Windows.DragItems;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.ServerCluster.Module;
using PELDEBEX.ServerCluster.Object;
using Xunit;

namespace PELDEBEX.Client.DragDrop.Tests
{
    public class FacadeTests
    {
        /// <summary>
        /// Drag allows all three effects unless a test narrows them.
        /// </summary>
        private const DragDropEffects AllEffects = DragDropEffects.Move | DragDropEffects.Copy | DragDropEffects.Link;

        private class Param : IDragParam
        {
        }

        private class ContactArgs : BaseTreeListArgs
        {
        }

        /// <summary>
        /// The tree list a node is dragged from, handing out the args it keeps for the node.
        /// </summary>
        private class ContactTree : TreeList, IBaseTreeList
        {
            /// <summary>
            /// Every node gets the same args. Null stands for a node the tree keeps nothing for.
            /// </summary>
            private readonly IBaseTreeListArgs args;

            public ContactTree(IBaseTreeListArgs args)
            {
                this.args = args;
            }

            public IBaseTreeListArgs FindArgsEx(TreeListNode node)
            {
                return args;
            }
        }

        private static DropEffectDelegate Effect(DragDropEffects effects)
        {
            return (obj, param) => effects;
        }

        /// <summary>
        /// Registers a fixed effect under the given kind. The action does nothing unless one is
        /// given.
        /// </summary>
        private static void Register(Control control, Type type, DragDropAction kind, int priority, DragDropEffects effects, DropActionDelegate action = null)
        {
            Facade.AddSupportedDrop(control, type, kind, priority, "item", "items", Effect(effects), action ?? ((obj, param) => { }));
        }

        /// <summary>
        /// The keys go in as the KeyState int, and the position is always (0, 0). The effect is the
        /// one the drop reports.
        /// </summary>
        private static DragEventArgs Drag(IDataObject data, DragDropKeyState keys = DragDropKeyState.None, DragDropEffects allowed = AllEffects, DragDropEffects effect = DragDropEffects.None)
        {
            return new DragEventArgs(data, (int)keys, 0, 0, allowed, effect);
        }

        private static DragItem<T> Items<T>(params T[] items)
        {
            return new DragItem<T>(items);
        }

        /// <summary>
        /// Drops the data on a control that takes the type, and returns what its action received.
        /// </summary>
        private static List<object> Dropped(Type type, IDataObject data)
        {
            // This registers under Link at priority 0. An empty list means the data was not
            // recognised.
            var received = new List<object>();
            var control = new Control();
            Register(control, type, DragDropAction.Link, 0, DragDropEffects.Link, (obj, param) => received.Add(obj));
            Facade.DoDropAction(control, data, null);
            return received;
        }

        private static string PasteText(object item)
        {
            // Registers the item's exact runtime type, so subclasses are not registered under
            // their base.
            return PasteText(item.GetType(), new DataObject(item));
        }

        private static string PasteText(Type type, DataObject data)
        {
            var control = new Control();
            Register(control, type, DragDropAction.Link, 0, DragDropEffects.Link);
            // GetPasteText reads the system clipboard, so the data must be put there first.
            Clipboard.SetDataObject(data);
            return Facade.GetPasteText(control, null);
        }

        /// <summary>
        /// The later Move registration for the same type has no effect: the first one, via the
        /// overload without a kind, keeps Copy. RemoveSupportedDrop clears every registration.
        /// </summary>
        [Fact]
        public void FirstRegistrationIsKeptUntilRemoved()
        {
            var data = new DataObject(Items(new NoteListView { Subject = "Call back" }));
            var control = new Control();
            Facade.AddSupportedDrop(control, typeof(DragItem<NoteListView>), 0, "note", "notes", Effect(DragDropEffects.Copy), (obj, param) => { });
            Register(control, typeof(DragItem<NoteListView>), DragDropAction.Link, 0, DragDropEffects.Move);
            Assert.Equal(DragDropEffects.Copy, Facade.GetDropEffect(control, Drag(data), null));

            Facade.RemoveSupportedDrop(control);
            Assert.Equal(DragDropEffects.None, Facade.GetDropEffect(control, Drag(data), null));
        }

        /// <summary>
        /// When all effects are offered: no key or Alt gives Move, Ctrl gives Copy, and Shift gives
        /// Link. When only Copy and Link are offered, no key gives Copy and Alt gives Link. Effects
        /// the source does not allow are never chosen.
        /// </summary>
        [Fact]
        public void DragOverPicksEffectByModifierKeys()
        {
            var data = new DataObject(Items(new NoteListView { Subject = "Call back" }));
            var any = new Control();
            Register(any, typeof(DragItem<NoteListView>), DragDropAction.Link, 0, AllEffects);
            var copyOrLink = new Control();
            Register(copyOrLink, typeof(DragItem<NoteListView>), DragDropAction.Link, 0, DragDropEffects.Copy | DragDropEffects.Link);

            Assert.Equal(DragDropEffects.Move, Facade.GetDropEffect(any, Drag(data), null));
            Assert.Equal(DragDropEffects.Move, Facade.GetDropEffect(any, Drag(data, DragDropKeyState.AltKey), null));
            Assert.Equal(DragDropEffects.Copy, Facade.GetDropEffect(any, Drag(data, DragDropKeyState.CtrlKey), null));
            Assert.Equal(DragDropEffects.Link, Facade.GetDropEffect(any, Drag(data, DragDropKeyState.ShiftKey), null));
            Assert.Equal(DragDropEffects.Copy, Facade.GetDropEffect(copyOrLink, Drag(data), null));
            Assert.Equal(DragDropEffects.Link, Facade.GetDropEffect(copyOrLink, Drag(data, DragDropKeyState.AltKey), null));
            Assert.Equal(DragDropEffects.Copy, Facade.GetDropEffect(any, Drag(data, allowed: DragDropEffects.Copy), null));
            Assert.Equal(DragDropEffects.None, Facade.GetDropEffect(copyOrLink, Drag(data, allowed: DragDropEffects.Move), null));
            Assert.Equal(DragDropEffects.None, Facade.GetDropEffect(new Control(), Drag(data), null));
        }

        /// <summary>
        /// The same type is registered under Link and Copy, so each drop shows which kind ran.
        /// </summary>
        [Fact]
        public void DropRunsActionOfEffectKindThenEmptiesClipboard()
        {
            string file = Path.GetTempFileName();
            var data = new DataObject(DataFormats.FileDrop, new[] { file });
            var param = new Param();
            var ran = new List<string>();
            var control = new Control();
            foreach (DragDropAction kind in new[] { DragDropAction.Link, DragDropAction.Copy })
                Register(control, typeof(OleFileDragItem), kind, 0, AllEffects, (obj, p) =>
                {
                    Assert.Same(param, p);
                    ran.Add(kind + " " + ((string[])((OleFileDragItem)obj).Data).Single());
                });

            Clipboard.SetDataObject(new DataObject("copied"));
            // A Copy effect runs only the Copy action. The clipboard is emptied after a drop that
            // ran an action.
            Facade.DoDropAction(control, Drag(data, effect: DragDropEffects.Copy), param);
            Assert.Equal(new[] { "Copy " + file }, ran);
            Assert.Null(Clipboard.GetDataObject());

            // The IDataObject overload runs Link. The overload with an explicit kind runs that
            // kind even though the effect is None.
            Facade.DoDropAction(control, data, param);
            Facade.DoDropAction(control, Drag(data), param, DragDropAction.Copy);
            Assert.Equal(new[] { "Copy " + file, "Link " + file, "Copy " + file }, ran);

            Clipboard.SetDataObject(new DataObject("copied"));
            // There is no Move registration, so nothing runs and the clipboard is kept.
            Facade.DoDropAction(control, Drag(data, effect: DragDropEffects.Move), param);
            Assert.Equal(3, ran.Count);
            Assert.Equal("copied", Clipboard.GetDataObject().GetData(typeof(string)));
            File.Delete(file);
        }

        [Fact]
        public void DropRecognisesEachKindOfData()
        {
            string file = Path.GetTempFileName();
            var node = new TreeListNode(new ContactTree(new ContactArgs()));

            // A tree node is delivered as a single null object, not as its args.
            Assert.Null(Assert.Single(Dropped(typeof(ContactArgs), new DataObject(node))));
            var files = (OleFileDragItem)Assert.Single(Dropped(typeof(OleFileDragItem), new DataObject(DataFormats.FileDrop, new[] { file })));
            Assert.Equal(new[] { file }, files.Data);
            var mail = (OutlookAttachmentDragItem)Assert.Single(Dropped(typeof(OutlookAttachmentDragItem), OutlookAttachmentTests.MailDrag("report.pdf")));
            Assert.Equal(new[] { "report.pdf" }, ((OutlookAttachment)mail.Data).getNames());
            // The scheme is matched in any case and with surrounding spaces, and the data is kept
            // untrimmed.
            var url = (UrlTextDragItem)Assert.Single(Dropped(typeof(UrlTextDragItem), new DataObject(DataFormats.StringFormat, " HTTPS://example.org/a ")));
            Assert.Equal(" HTTPS://example.org/a ", url.Data);
            var tasks = (DragItem<TaskListView>)Assert.Single(Dropped(typeof(DragItem<TaskListView>), new DataObject(Items(new TaskListView { Subject = "Ship" }))));
            Assert.Equal("Ship", tasks.ListViews.Single().Subject);
            var entities = (ProjectToEntityDragItem)Assert.Single(Dropped(typeof(ProjectToEntityDragItem), new DataObject(new ProjectToEntityDragItem(EntityType.Company, new[] { 4 }))));
            Assert.Equal(new[] { 4 }, entities.Entities);
            File.Delete(file);
        }

        /// <summary>
        /// A plain string is dropped only when non-empty. An ftp address is not a web address. A
        /// node whose tree has no args, or which has no tree, is refused.
        /// </summary>
        [Fact]
        public void TextAndTreeNodesWithoutDataAreNotDroppable()
        {
            Assert.Single(Dropped(typeof(string), new DataObject(DataFormats.StringFormat, "hello")));
            Assert.Empty(Dropped(typeof(string), new DataObject(DataFormats.StringFormat, "")));
            Assert.Empty(Dropped(typeof(UrlTextDragItem), new DataObject(DataFormats.StringFormat, "ftp://example.org")));
            Assert.Empty(Dropped(typeof(ContactArgs), new DataObject(new TreeListNode(new ContactTree(null)))));
            Assert.Empty(Dropped(typeof(ContactArgs), new DataObject(new TreeListNode(null))));
        }

        [Fact]
        public void LowestPriorityWinsAndLinkIsTriedBeforeMoveThenCopy()
        {
            // One DataObject holds two types, so the registrations compete.
            var data = new DataObject();
            data.SetData(Items(new NoteListView { Subject = "Call back" }));
            data.SetData(Items(new TaskListView { Subject = "Ship" }));

            var byPriority = new Control();
            // The lower priority number wins. Here 1 beats 2, whatever the effect.
            Register(byPriority, typeof(DragItem<NoteListView>), DragDropAction.Link, 2, DragDropEffects.Move);
            Register(byPriority, typeof(DragItem<TaskListView>), DragDropAction.Link, 1, DragDropEffects.Copy);
            Assert.Equal(DragDropEffects.Copy, Facade.GetDropEffect(byPriority, Drag(data), null));

            var byKind = new Control();
            // Kind outranks priority: Move at 9 beats Copy at 0, and Link at 9 beats both.
            Register(byKind, typeof(DragItem<NoteListView>), DragDropAction.Copy, 0, DragDropEffects.Copy);
            Register(byKind, typeof(DragItem<TaskListView>), DragDropAction.Move, 9, DragDropEffects.Move);
            Assert.Equal(DragDropEffects.Move, Facade.GetDropEffect(byKind, Drag(data), null));
            Register(byKind, typeof(DragItem<TaskListView>), DragDropAction.Link, 9, DragDropEffects.Link);
            Assert.Equal(DragDropEffects.Link, Facade.GetDropEffect(byKind, Drag(data), null));
        }

        [Fact]
        public void PasteLooksAtClipboard()
        {
            // Passing null instead of event args makes each call read the clipboard.
            var control = new Control();
            Register(control, typeof(DragItem<NoteListView>), DragDropAction.Link, 0, DragDropEffects.Copy | DragDropEffects.Link);
            Clipboard.SetDataObject(new DataObject(Items(new NoteListView { Subject = "Call back" })));

            Assert.Equal(DragDropEffects.Copy, Facade.GetDropEffect(control, null));
            Assert.Equal(typeof(DragItem<NoteListView>), Facade.GetDragObjectType(control));
            Assert.Equal("Call back", ((DragItem<NoteListView>)Facade.GetDragItem(control, null)).ListViews.Single().Subject);
            Assert.Equal("Call back", ((DragItem<NoteListView>)Facade.GetClipBoardObject(control, null)).ListViews.Single().Subject);
        }

        [Fact]
        public void PasteFindsNothingWithoutRegistrationOrEffect()
        {
            // A registration that offers None makes every getter give null or None, just as no
            // registration does.
            Clipboard.SetDataObject(new DataObject(Items(new NoteListView { Subject = "Call back" })));
            var unregistered = new Control();
            var refusing = new Control();
            Register(refusing, typeof(DragItem<NoteListView>), DragDropAction.Link, 0, DragDropEffects.None);

            Assert.Equal(DragDropEffects.None, Facade.GetDropEffect(unregistered, null));
            Assert.Null(Facade.GetDragObjectType(unregistered));
            Assert.Equal(DragDropEffects.None, Facade.GetDropEffect(refusing, null));
            Assert.Null(Facade.GetDragItem(refusing, null));
            Assert.Null(Facade.GetClipBoardObject(refusing, null));
            Assert.Null(Facade.GetPasteText(refusing, null));
        }

        /// <summary>
        /// A single item gives "&lt;kind&gt; &lt;name&gt; linked". Sizes go through FormatSubject:
        /// 3072 gives 3 KB, 2 MiB gives 2 MB and 65536 gives 64 KB.
        /// </summary>
        [Fact]
        public void PasteTextNamesOneItem()
        {
            string file = Path.GetTempFileName();
            Assert.Equal("1 contact linked", PasteText(new EntityDragItem(EntityType.Contact, new[] { 7 })));
            Assert.Equal("File " + Path.GetFileName(file) + " linked", PasteText(typeof(OleFileDragItem), new DataObject(DataFormats.FileDrop, new[] { file })));
            Assert.Equal("Attachment report.pdf linked", PasteText(typeof(OutlookAttachmentDragItem), OutlookAttachmentTests.MailDrag("report.pdf")));
            Assert.Equal("Document plan.pdf (3 KB) - on - Acme linked", PasteText(Items(new DepotItem { FullPath = "plan.pdf", Document = new Document { Size = 3072 }, EntityName = "Acme" })));
            Assert.Equal("Email Hello (2 MB) linked", PasteText(Items(new NewEmailEventArgs { Email = new Email { Subject = "Hello", Size = 2 * 1024 * 1024 } })));
            Assert.Equal("Scan scan.pdf (64 KB) linked", PasteText(Items(new NewScanEventArgs { Scan = new Scan { FileName = "scan.pdf", FileSize = 65536 } })));
            // Inbox shows the caller, 111; Outbox shows the callee, 222.
            Assert.Equal("Phone 111 linked", PasteText(Items(new PhoneListView { Direction = ItemDirection.Inbox, CallerNumber = "111", CalleeNumber = "222" })));
            Assert.Equal("Phone 222 linked", PasteText(Items(new PhoneListView { Direction = ItemDirection.Outbox, CallerNumber = "111", CalleeNumber = "222" })));
            Assert.Equal("Calendar item Meeting linked", PasteText(Items(new NewCalendarEventArgs { Calendar = new PELDEBEX.ServerCluster.Object.Calendar { Subject = "Meeting" } })));
            Assert.Equal("Group Sales linked", PasteText(Items(new RosterListView { Name = "Sales" })));
            Assert.Equal("URL http://example.org linked", PasteText(typeof(UrlTextDragItem), new DataObject(DataFormats.StringFormat, "http://example.org")));
            Assert.Equal("note Call back linked", PasteText(Items(new NoteListView { Subject = "Call back" })));
            Assert.Equal("task Ship linked", PasteText(Items(new TaskListView { Subject = "Ship" })));
            Assert.Equal("sale Big deal linked", PasteText(Items(new OpportunityListView { Stage = new Stage { IsCompletedWon = true }, Name = "Big deal" })));
            Assert.Equal("opportunity Lead linked", PasteText(Items(new OpportunityListView { Stage = new Stage(), Name = "Lead" })));
            Assert.Equal("estimate E-1 linked", PasteText(Items(new InvoiceBaseListView { Type = InvoiceType.Estimate, InvoiceNumber = "E-1" })));
            Assert.Equal("invoice I-1 linked", PasteText(Items(new InvoiceBaseListView { Type = InvoiceType.Invoice, InvoiceNumber = "I-1" })));
            Assert.Equal("waybill W-1 linked", PasteText(Items(new WaybillListView { WaybillNumber = "W-1" })));
            Assert.Equal("ticket Broken linked", PasteText(Items(new TicketListView { Subject = "Broken" })));
            Assert.Equal("sms Ann (555) linked", PasteText(Items(new SMSMainListView { CustomerName = "Ann", CustomerNumber = "555" })));
            Assert.Equal("sms 555 linked", PasteText(Items(new SMSMainListView { CustomerNumber = "555" })));
            File.Delete(file);
        }

        /// <summary>
        /// Several items give "&lt;count&gt; &lt;plural&gt; linked".
        /// </summary>
        [Fact]
        public void PasteTextCountsSeveralItems()
        {
            string file = Path.GetTempFileName();
            var won = new OpportunityListView { Stage = new Stage { IsCompletedWon = true } };
            var open = new OpportunityListView { Stage = new Stage() };
            var estimate = new InvoiceBaseListView { Type = InvoiceType.Estimate };
            var invoice = new InvoiceBaseListView { Type = InvoiceType.Invoice };
            Assert.Equal("2 projects linked", PasteText(new EntityFromProjectDragItem(EntityType.Project, new[] { 1, 2 })));
            // The same path twice still counts as 2 files.
            Assert.Equal("2 files linked", PasteText(typeof(OleFileDragItem), new DataObject(DataFormats.FileDrop, new[] { file, file })));
            Assert.Equal("2 attachments linked", PasteText(typeof(OutlookAttachmentDragItem), OutlookAttachmentTests.MailDrag("a.txt", "b.txt")));
            Assert.Equal("2 documents linked", PasteText(Items(new DepotItem(), new DepotItem())));
            Assert.Equal("2 emails linked", PasteText(Items(new NewEmailEventArgs(), new NewEmailEventArgs())));
            Assert.Equal("2 scans linked", PasteText(Items(new NewScanEventArgs(), new NewScanEventArgs())));
            Assert.Equal("2 phone calls linked", PasteText(Items(new PhoneListView(), new PhoneListView())));
            Assert.Equal("2 calendar items linked", PasteText(Items(new NewCalendarEventArgs(), new NewCalendarEventArgs())));
            Assert.Equal("2 groups linked", PasteText(Items(new RosterListView(), new RosterListView())));
            Assert.Equal("2 notes linked", PasteText(Items(new NoteListView(), new NoteListView())));
            Assert.Equal("2 tasks linked", PasteText(Items(new TaskListView(), new TaskListView())));
            // Opportunities and invoices are named by the first item: won then open gives sales,
            // and open then won gives opportunities.
            Assert.Equal("2 sales linked", PasteText(Items(won, open)));
            Assert.Equal("2 opportunities linked", PasteText(Items(open, won)));
            Assert.Equal("2 estimates linked", PasteText(Items(estimate, invoice)));
            Assert.Equal("2 invoices linked", PasteText(Items(invoice, estimate)));
            Assert.Equal("2 waybills linked", PasteText(Items(new WaybillListView(), new WaybillListView())));
            Assert.Equal("2 tickets linked", PasteText(Items(new TicketListView(), new TicketListView())));
            Assert.Equal("2 sms messages linked", PasteText(Items(new SMSMainListView(), new SMSMainListView())));
            File.Delete(file);
        }

        [Fact]
        public void PasteTextIsNullWhereNothingFits()
        {
            string missing = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // A FileDrop that names a file which does not exist gives no paste text.
            Assert.Null(PasteText(typeof(OleFileDragItem), new DataObject(DataFormats.FileDrop, new[] { missing })));
            Assert.Null(PasteText(typeof(string), new DataObject(DataFormats.StringFormat, "hello")));
            // With an empty clipboard and no registration, the result is also null.
            PELDEBEX.Library.WindowsAPI.Clipboard.Clear();
            Assert.Null(Facade.GetPasteText(new Control(), null));
        }

        /// <summary>
        /// Without a kind, a paste runs the Link action. With a kind, it runs that one. Both empty
        /// the clipboard.
        /// </summary>
        [Fact]
        public void PasteRunsActionOfLinkOrGivenKind()
        {
            var ran = new List<string>();
            var control = new Control();
            foreach (DragDropAction kind in new[] { DragDropAction.Link, DragDropAction.Copy })
                Register(control, typeof(DragItem<NoteListView>), kind, 0, AllEffects,
                    (obj, param) => ran.Add(kind + " " + ((DragItem<NoteListView>)obj).ListViews.Single().Subject));

            Clipboard.SetDataObject(new DataObject(Items(new NoteListView { Subject = "Call back" })));
            Facade.DoDropAction(control, null);
            Assert.Null(Clipboard.GetDataObject());
            Clipboard.SetDataObject(new DataObject(Items(new NoteListView { Subject = "Ship" })));
            Facade.DoDropAction(control, null, DragDropAction.Copy);
            Assert.Equal(new[] { "Link Call back", "Copy Ship" }, ran);
        }
    }
}
