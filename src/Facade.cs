/*
 * Routes drag-and-drop and clipboard pastes onto registered controls to handlers registered for
 * each control. A control registers one entry per object type and drag-drop action, with a
 * priority, display names and two delegates, and all entries sit in one static dictionary guarded
 * by a shared lock. On a drag or paste, GetFormats turns the data object's format names into
 * drag-item type names. GetAction then looks each name up for the control and keeps the match with
 * the lowest priority, and GetDataObject extracts or wraps the payload for that type.
 * GetDropEffect asks the effect delegate which effects apply and picks one from the modifier keys,
 * while DoDropAction runs the drop delegate and GetPasteText builds a "linked" summary of what a
 * paste would attach.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Main.BusinessPanel.DragItems;
using PELDEBEX.Client.Framework.Windows.DragItems;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Client.Framework.DragDrop;
using PELDEBEX.Library.ClientLibrary;
using PELDEBEX.Utils.Common;
using Clipboard = System.Windows.Forms.Clipboard;

namespace PELDEBEX.Client.DragDrop
{
    public class Facade
    {
        /// <summary>
        /// Registrations keyed by control, object type and drag-drop action, shared by every
        /// control in the process; every read or change happens while mLock is held.
        /// </summary>
        private static readonly IDictionary<Target, Action> mTargets;
        /// <summary>
        /// Lock object taken through TimedLock.Lock by each method that touches mTargets.
        /// </summary>
        private static readonly object mLock;

        static Facade()
        {
            mLock = new object();
            mTargets = new Dictionary<Target, Action>();
        }

        #region Manage Targets

        /// <summary>
        /// Registers the drop with DragDropAction.Link; the full overload below holds the rules.
        /// </summary>
        public static void AddSupportedDrop(Control control, Type objectType, int priority, string singluarName,
            string pluralName, DropEffectDelegate dropEffect, DropActionDelegate dropAction)
        {
            AddSupportedDrop(control, objectType, PELDEBEX.Client.Framework.DragDrop.DragDropAction.Link,
                priority, singluarName, pluralName, dropEffect, dropAction);
        }

        /// <summary>
        /// The first registration for a given control, type and action wins: a repeated call
        /// returns early without replacing the priority, names or delegates. To change them, remove
        /// the control's entries with RemoveSupportedDrop and add them again.
        /// </summary>
        public static void AddSupportedDrop(Control control, Type objectType, PELDEBEX.Client.Framework.DragDrop.DragDropAction dragDropAction, int priority,
            string singluarName, string pluralName, DropEffectDelegate dropEffect, DropActionDelegate dropAction)
        {
            using (TimedLock.Lock(mLock))
            {
                var target = new Target(control, objectType, dragDropAction);
                if (mTargets.ContainsKey(target))
                    return;
                var action = new Action(control, objectType, priority,
                    new ObjectName(singluarName, pluralName), dropEffect, dropAction);
                mTargets[target] = action;
            }
        }

        /// <summary>
        /// Removes every registration whose ControlHashCode equals this control's hash code, across
        /// all object types and actions.
        /// </summary>
        public static void RemoveSupportedDrop(Control control)
        {
            int controlHashCode = control.GetHashCode();
            using (TimedLock.Lock(mLock))
            {
                // The matching keys are copied into a list first, because removing Dictionary
                // entries while enumerating its Keys throws InvalidOperationException.
                foreach (
                    Target target in
                        mTargets.Keys.Where(target => target.ControlHashCode == controlHashCode).ToList())
                {
                    mTargets.Remove(target);
                }
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Returns the data object's format names, with known formats swapped for the drag-item
        /// type names that registrations are keyed by. At most one of the substitutions below
        /// applies, checked in the order tree-list node, file drop, FileGroupDescriptor, text, and
        /// other formats pass through unchanged. An empty array means no action can match.
        /// </summary>
        private static string[] GetFormats(IDataObject dataObj)
        {
            var formats = new ArrayList();
            string[] objectFormats = dataObj.GetFormats();

            // A data object that reports no formats at all yields an empty result.
            if (objectFormats == null)
                return new string[0];

            for (int index = 0; index < objectFormats.Length; index++)
            {
                // A format name holding "+" followed by the BaseTreeListArgs full name is cut to
                // the part before the first "+", then "+" and the TreeListNode full name are
                // appended. Example: "A+<args name>+B" becomes "A++B" after Replace, "A" after
                // Substring and "A+<node name>" at the end.
                if (objectFormats[index].Contains("+" + typeof(PELDEBEX.Library.BaseTreeList.BaseTreeListArgs).FullName))
                {
                    objectFormats[index] = objectFormats[index].Replace("+" + typeof(PELDEBEX.Library.BaseTreeList.BaseTreeListArgs).FullName, "+");
                    objectFormats[index] = objectFormats[index].Substring(0, objectFormats[index].IndexOf("+", StringComparison.Ordinal));
                    objectFormats[index] += "+" + typeof(TreeListNode).FullName;
                }

                formats.Add(objectFormats[index]);
            }

            // For a dragged TreeListNode, the node's tree list is asked for the node's args
            // object, and the args' runtime type name replaces the node's format name. A missing
            // node, tree list or args empties the whole result.
            if (formats.Contains(typeof(TreeListNode).FullName))
            {
                var node = (TreeListNode)dataObj.GetData(typeof(TreeListNode));
                if (node == null)
                    return new string[0];

                var treeList = (IBaseTreeList)node.TreeList;
                if (treeList == null)
                    return new string[0];

                IBaseTreeListArgs args = treeList.FindArgsEx(node);
                if (args == null)
                    return new string[0];

                // Type.ToString gives the full name for this non-generic type, so Remove drops the
                // same entry tested above; ArrayList.Remove drops only the first occurrence.
                formats.Add(args.GetType().ToString());
                formats.Remove(typeof(TreeListNode).ToString());
            }
            else if (formats.Contains(DataFormats.FileDrop))
            {
                // A Windows file drop is offered as OleFileDragItem, which GetDataObject builds
                // around the path data.
                formats.Remove(DataFormats.FileDrop);
                formats.Add(typeof(OleFileDragItem).ToString());
            }
            else if (formats.Contains("FileGroupDescriptor"))
            {
                // The shell's FileGroupDescriptor format is offered as OutlookAttachmentDragItem.
                formats.Remove("FileGroupDescriptor");
                formats.Add(typeof(OutlookAttachmentDragItem).ToString());
            }
            else if (formats.Contains(DataFormats.StringFormat))
            {
                var text = (string)dataObj.GetData(typeof(string));

                if (string.IsNullOrEmpty(text))
                    return new string[0];

                text = text.Trim();

                if (text.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ||
                    text.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    formats.Add(typeof(UrlTextDragItem).ToString());
                }
            }

            return (string[])formats.ToArray(typeof(string));
        }

        /// <summary>
        /// Looks up one registration while the lock is held; returns null when the control has
        /// nothing for that format name and action.
        /// </summary>
        private static Action GetAction(Control control, string objectType, PELDEBEX.Client.Framework.DragDrop.DragDropAction dragDropAction)
        {
            using (TimedLock.Lock(mLock))
            {
                var target = new Target(control, objectType, dragDropAction);
                Action action;
                mTargets.TryGetValue(target, out action);

                return action;
            }
        }

        /// <summary>
        /// Tries Link, then Move, then Copy and returns the first match. An action for a later kind
        /// is used only when none exists for an earlier one, whatever their priorities.
        /// </summary>
        private static Action GetAction(Control control, IDataObject dataObj)
        {
            return GetAction(control, dataObj, PELDEBEX.Client.Framework.DragDrop.DragDropAction.Link) ??
                   GetAction(control, dataObj, PELDEBEX.Client.Framework.DragDrop.DragDropAction.Move) ??
                   GetAction(control, dataObj, PELDEBEX.Client.Framework.DragDrop.DragDropAction.Copy);
        }

        /// <summary>
        /// A null control or data object gives null, which also covers an empty clipboard for the
        /// callers that pass Clipboard.GetDataObject. Every format name from GetFormats is looked
        /// up for the given action, and the matches are collected.
        /// </summary>
        private static Action GetAction(Control control, IDataObject dataObj, PELDEBEX.Client.Framework.DragDrop.DragDropAction dragDropAction)
        {
            if (control == null || dataObj == null)
                return null;

            string[] formats = GetFormats(dataObj);

            var actions = new ArrayList();
            foreach (Action action in formats.Select(format => GetAction(control, format, dragDropAction)).Where(action => action != null))
            {
                actions.Add(action);
            }

            if (actions.Count == 0)
                return null;

            // The smallest Priority value wins; with equal priorities the earliest format in
            // GetFormats order is kept, because the comparison is strict. Example: matches with
            // priorities 5, 2 and 2 pick the first 2.
            Action firstAction = null;
            foreach (Action action in actions)
            {
                if (firstAction == null)
                    firstAction = action;
                else if (action.Priority < firstAction.Priority)
                    firstAction = action;
            }

            return firstAction;
        }

        /// <summary>
        /// Builds the value handed to the delegates for the chosen type. File, attachment and URL
        /// items are newly wrapped, and the listed DragItem types are read straight with GetData.
        /// Any other type is returned only when GetDataPresent reports it, otherwise null.
        /// </summary>
        private static object GetDataObject(Type type, IDataObject dataObj)
        {
            if (type == typeof(OleFileDragItem))
                return new OleFileDragItem(dataObj.GetData(DataFormats.FileDrop));
            if (type == typeof(OutlookAttachmentDragItem))
                return new OutlookAttachmentDragItem(new OutlookAttachment(dataObj));
            if (
                type == typeof(DragItem<Framework.Email.Action.EventArgs.NewEmailEventArgs>) ||
                type == typeof(DragItem<Framework.Calendar.Action.EventArgs.NewCalendarEventArgs>) ||
                type == typeof(DragItem<ServerCluster.Module.PhoneListView>) ||
                type == typeof(DragItem<Framework.Scan.LogPanel.EventArgs.NewScanEventArgs>) ||
                type == typeof(DragItem<ServerCluster.Module.NoteListView>) ||
                type == typeof(DragItem<ServerCluster.Module.TaskListView>) ||
                type == typeof(DragItem<ServerCluster.Module.OpportunityListView>) ||
                type == typeof(DragItem<ServerCluster.Module.RosterListView>) ||
                type == typeof(DragItem<DepotItem>) ||
                type == typeof(DragItem<ServerCluster.Module.TicketListView>)
                )
                return dataObj.GetData(type);
            // The URL item wraps the raw string data, not the trimmed text that GetFormats tested.
            if (type == typeof(UrlTextDragItem))
                return new UrlTextDragItem(dataObj.GetData(DataFormats.StringFormat));
            return dataObj.GetDataPresent(type) ? dataObj.GetData(type) : null;
        }

        #endregion

        #region Interfaces

        /// <summary>
        /// Returns None when no registration matches; otherwise the payload is passed to the effect
        /// delegate together with param.
        /// </summary>
        public static DragDropEffects GetDropEffect(Control control, IDataObject dataObj,
            DragDropEffects allowedEffect, DragDropKeyState keyState, IDragParam param)
        {
            Action action = GetAction(control, dataObj);
            if (action == null)
                return DragDropEffects.None;
            object obj = GetDataObject(action.ObjectType, dataObj);
            DragDropEffects effects = action.DropEffect(obj, param) & allowedEffect;
            // Only the delegate's effects that the source allows count. With no modifier keys the
            // preference is Move, then Copy, then Link; Alt favours Move and Ctrl favours Copy.
            // For example, effects Copy|Link with Ctrl pressed gives Copy, and with only Shift
            // pressed gives Link.
            if (effects > 0)
            {
                if (keyState == DragDropKeyState.None || (keyState & DragDropKeyState.AltKey) > 0)
                {
                    if ((effects & DragDropEffects.Move) > 0) return DragDropEffects.Move;
                }

                if (keyState == DragDropKeyState.None || (keyState & DragDropKeyState.CtrlKey) > 0)
                {
                    if ((effects & DragDropEffects.Copy) > 0) return DragDropEffects.Copy;
                }

                // When none of Move, Copy and Link remain, the masked flags are returned as they
                // are, for example Scroll alone. With only Shift pressed and effects Move|Copy,
                // neither key rule applies, Link is absent, and Move|Copy comes back combined.
                if ((effects & DragDropEffects.Link) > 0)
                    return DragDropEffects.Link;
                return effects;
            }
            return DragDropEffects.None;
        }

        public static DragDropEffects GetDropEffect(Control control, DragEventArgs e, IDragParam param)
        {
            // KeyState is cast to DragDropKeyState so its bits can be compared with the Alt and
            // Ctrl flags above.
            return GetDropEffect(control, e.Data, e.AllowedEffect, (DragDropKeyState)e.KeyState, param);
        }

        /// <summary>
        /// For a paste from the clipboard, Copy, Move, Link and Scroll are all allowed and no keys
        /// are pressed. So the first of Move, Copy and Link that the delegate returns is chosen.
        /// </summary>
        public static DragDropEffects GetDropEffect(Control control, IDragParam param)
        {
            IDataObject dataObj = Clipboard.GetDataObject();
            return GetDropEffect(control, dataObj, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll,
                                 DragDropKeyState.None, param);
        }

        /// <summary>
        /// Returns the registered object type for the clipboard content, or null when nothing
        /// matches, including an empty clipboard.
        /// </summary>
        public static Type GetDragObjectType(Control control)
        {
            IDataObject dataObj = Clipboard.GetDataObject();
            Action action = GetAction(control, dataObj);
            return action == null ? null : action.ObjectType;
        }

        /// <summary>
        /// Returns the clipboard payload as an IDragItem, or null when nothing matches, the effect
        /// is None, or the payload is not an IDragItem.
        /// </summary>
        public static IDragItem GetDragItem(Control control, IDragParam param)
        {
            IDataObject dataObj = Clipboard.GetDataObject();

            Action action = GetAction(control, dataObj);
            if (action == null)
                return null;

            // A registration alone is not enough: the effect delegate must allow something.
            // GetDropEffect reads the clipboard again for this check.
            if (GetDropEffect(control, param) == DragDropEffects.None)
                return null;

            return GetDataObject(action.ObjectType, dataObj) as IDragItem;
        }

        /// <summary>
        /// Builds the "{0} {1} linked" text for a paste from the clipboard, chosen by the matched
        /// object type. With a count other than one, the arguments are the count and a plural name;
        /// with exactly one item, they are a singular label and that item's detail. Returns null
        /// for an empty clipboard, no match, a None effect, or a type not handled below.
        /// </summary>
        public static string GetPasteText(Control control, IDragParam param)
        {
            IDataObject dataObj = Clipboard.GetDataObject();
            if (dataObj == null)
                return null;

            Action action = GetAction(control, dataObj);
            if (action == null)
                return null;

            if (GetDropEffect(control, param) == DragDropEffects.None)
                return null;

            // All three entity drag types are read through the EntityDragItem cast; the entity
            // count decides which GetEntityName call names the type.
            if (action.ObjectType == typeof(EntityDragItem) || action.ObjectType == typeof(EntityFromProjectDragItem) ||
                action.ObjectType == typeof(ProjectToEntityDragItem))
            {
                var dragItem = (EntityDragItem)GetDataObject(action.ObjectType, dataObj);

                return PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", dragItem.Entities.Count,
                                         dragItem.Entities.Count > 1
                                             ? Entity.GetEntityName(dragItem.EntityType, false, true)
                                             : Entity.GetEntityName(dragItem.EntityType, true, true));
            }
            if (action.ObjectType == typeof(OleFileDragItem))
            {
                var data = (string[])((OleFileDragItem)GetDataObject(action.ObjectType, dataObj)).Data;
                // A file drop whose first path does not exist on disk yields no text. Example:
                // three paths give 3 and "files"; one path gives "File" and the file name without
                // its folder.
                if (data == null || data.Length == 0 || !File.Exists(data[0]))
                    return null;
                return data.Length != 1
                           ? PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", data.Length, PELDEBEX.Client.Language.LanguageService.GetString("files"))
                           : PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", PELDEBEX.Client.Language.LanguageService.GetString("File"), new FileInfo(data[0]).Name);
            }
            if (action.ObjectType == typeof(OutlookAttachmentDragItem))
            {
                // Attachment names come from the OutlookAttachment's getNames.
                string[] data =
                    ((OutlookAttachment)((OutlookAttachmentDragItem)GetDataObject(action.ObjectType, dataObj)).Data).
                        getNames();
                return data.Length != 1
                           ? PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", data.Length, PELDEBEX.Client.Language.LanguageService.GetString("attachments"))
                           : PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", PELDEBEX.Client.Language.LanguageService.GetString("Attachment"), data[0]);
            }
            if (action.ObjectType == typeof(DragItem<DepotItem>))
            {
                // From here on, most payloads are read directly with dataObj.GetData on the
                // matched type rather than through GetDataObject.
                var data = (DragItem<DepotItem>)dataObj.GetData(action.ObjectType);
                // A single document's detail is its FullPath formatted with the document size,
                // then " - ", the "on" text, " - " and the entity name.
                return data.ListViews.Count != 1
                           ? PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", data.ListViews.Count, PELDEBEX.Client.Language.LanguageService.GetString("documents"))
                           : PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", PELDEBEX.Client.Language.LanguageService.GetString("Document"), data.ListViews[0].FullPath.FormatSubject(data.ListViews[0].Document.Size) + " - " + PELDEBEX.Client.Language.LanguageService.GetString("on") + " - " + data.ListViews[0].EntityName);
            }
            if (action.ObjectType == typeof(DragItem<Framework.Email.Action.EventArgs.NewEmailEventArgs>))
            {
                var data = (DragItem<Framework.Email.Action.EventArgs.NewEmailEventArgs>)dataObj.GetData(action.ObjectType);
                return data.ListViews.Count != 1
                           ? PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", data.ListViews.Count, PELDEBEX.Client.Language.LanguageService.GetString("emails"))
                           : PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", PELDEBEX.Client.Language.LanguageService.GetString("Email"), data.ListViews[0].Email.Subject.FormatSubject(data.ListViews[0].Email.Size));
            }
            if (action.ObjectType == typeof(DragItem<Framework.Scan.LogPanel.EventArgs.NewScanEventArgs>))
            {
                var data = (DragItem<Framework.Scan.LogPanel.EventArgs.NewScanEventArgs>)dataObj.GetData(action.ObjectType);
                return data.ListViews.Count != 1
                           ? PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", data.ListViews.Count, PELDEBEX.Client.Language.LanguageService.GetString("scans"))
                           : PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", PELDEBEX.Client.Language.LanguageService.GetString("Scan"), data.ListViews[0].Scan.FileName.FormatSubject(data.ListViews[0].Scan.FileSize));
            }
            if (action.ObjectType == typeof(DragItem<ServerCluster.Module.PhoneListView>))
            {
                var data = (DragItem<ServerCluster.Module.PhoneListView>)dataObj.GetData(action.ObjectType);
                return data.ListViews.Count != 1
                           ? PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", data.ListViews.Count, PELDEBEX.Client.Language.LanguageService.GetString("phone calls"))
                           : PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", PELDEBEX.Client.Language.LanguageService.GetString("Phone"),
                                     data.ListViews[0].Direction == ServerCluster.Object.ItemDirection.Inbox
                                         ? data.ListViews[0].CallerNumber
                                         : data.ListViews[0].CalleeNumber);
            }
            if (action.ObjectType == typeof(DragItem<Framework.Calendar.Action.EventArgs.NewCalendarEventArgs>))
            {
                var data = (DragItem<Framework.Calendar.Action.EventArgs.NewCalendarEventArgs>)dataObj.GetData(action.ObjectType);
                return data.ListViews.Count != 1
                           ? PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", data.ListViews.Count, PELDEBEX.Client.Language.LanguageService.GetString("calendar items"))
                           : PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", PELDEBEX.Client.Language.LanguageService.GetString("Calendar item"), data.ListViews[0].Calendar.Subject);
            }
            if (action.ObjectType == typeof(DragItem<ServerCluster.Module.RosterListView>))
            {
                var data = (DragItem<ServerCluster.Module.RosterListView>)dataObj.GetData(action.ObjectType);
                return data.ListViews.Count != 1
                           ? PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", data.ListViews.Count, PELDEBEX.Client.Language.LanguageService.GetString("groups"))
                           : PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", PELDEBEX.Client.Language.LanguageService.GetString("Group"), data.ListViews[0].Name);
            }
            if (action.ObjectType == typeof(UrlTextDragItem))
            {
                var dragItem = (UrlTextDragItem)GetDataObject(action.ObjectType, dataObj);

                return PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", PELDEBEX.Client.Language.LanguageService.GetString("URL"), dragItem.Data);
            }
            if (action.ObjectType == typeof(DragItem<ServerCluster.Module.NoteListView>))
            {
                var data = (DragItem<ServerCluster.Module.NoteListView>)dataObj.GetData(action.ObjectType);
                // Names for notes and the types below come from Config.ItemName in lower case; a
                // null name stays null through ?. and is passed on as null.
                return data.ListViews.Count != 1
                           ? PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", data.ListViews.Count, Config.ItemName.NotePlural?.ToLower())
                           : PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", Config.ItemName.Note?.ToLower(), data.ListViews[0].Subject);
            }
            if (action.ObjectType == typeof(DragItem<ServerCluster.Module.TaskListView>))
            {
                var data = (DragItem<ServerCluster.Module.TaskListView>)dataObj.GetData(action.ObjectType);
                return data.ListViews.Count != 1
                           ? PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", data.ListViews.Count, Config.ItemName.TaskPlural?.ToLower())
                           : PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", Config.ItemName.Task?.ToLower(), data.ListViews[0].Subject);
            }
            if (action.ObjectType == typeof(DragItem<ServerCluster.Module.OpportunityListView>))
            {
                var data = (DragItem<ServerCluster.Module.OpportunityListView>)dataObj.GetData(action.ObjectType);
                string type;
                string types;
                // The first item alone decides the labels: a completed-won stage gives the sale
                // names, anything else the opportunity names, for the whole selection.
                if (data.ListViews.Count > 0 && data.ListViews[0].Stage.IsCompletedWon)
                {
                    type = Config.ItemName.Sale?.ToLower();
                    types = Config.ItemName.SalePlural?.ToLower();
                }
                else
                {
                    type = Config.ItemName.Opportunity?.ToLower();
                    types = Config.ItemName.OpportunityPlural?.ToLower();
                }
                return data.ListViews.Count != 1
                           ? PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", data.ListViews.Count, types)
                           : PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", type, data.ListViews[0].Name);
            }
            if (action.ObjectType == typeof(DragItem<ServerCluster.Module.InvoiceBaseListView>))
            {
                var data = (DragItem<ServerCluster.Module.InvoiceBaseListView>)dataObj.GetData(action.ObjectType);
                string type;
                string types;
                // The first item's Type decides the labels: Estimate gives the estimate names, any
                // other type the invoice names.
                if (data.ListViews.Count > 0 && data.ListViews[0].Type == ServerCluster.Module.InvoiceType.Estimate)
                {
                    type = Config.ItemName.Estimate?.ToLower();
                    types = Config.ItemName.EstimatePlural?.ToLower();
                }
                else
                {
                    type = Config.ItemName.Invoice?.ToLower();
                    types = Config.ItemName.InvoicePlural?.ToLower();
                }
                return data.ListViews.Count != 1
                           ? PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", data.ListViews.Count, types)
                           : PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", type, data.ListViews[0].InvoiceNumber);
            }
            if (action.ObjectType == typeof(DragItem<ServerCluster.Module.WaybillListView>))
            {
                var data = (DragItem<ServerCluster.Module.WaybillListView>)dataObj.GetData(action.ObjectType);
                return data.ListViews.Count != 1
                           ? PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", data.ListViews.Count, Config.ItemName.WaybillPlural?.ToLower())
                           : PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", Config.ItemName.Waybill?.ToLower(), data.ListViews[0].WaybillNumber);
            }
            if (action.ObjectType == typeof(DragItem<ServerCluster.Module.TicketListView>))
            {
                var data = (DragItem<ServerCluster.Module.TicketListView>)dataObj.GetData(action.ObjectType);
                return data.ListViews.Count != 1
                           ? PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", data.ListViews.Count, Config.ItemName.TicketPlural?.ToLower())
                           : PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", Config.ItemName.Ticket?.ToLower(), data.ListViews[0].Subject);
            }
            if (action.ObjectType == typeof(DragItem<ServerCluster.Module.SMSMainListView>))
            {
                var data = (DragItem<ServerCluster.Module.SMSMainListView>)dataObj.GetData(action.ObjectType);
                // If the customer name or number is blank, the detail is the number alone, or ""
                // when the number is null; otherwise it is "name (number)". Example: name N and
                // number 123 give "N (123)", and a blank name with 123 gives "123".
                string customerDetail = string.IsNullOrWhiteSpace(data.ListViews[0].CustomerName) || string.IsNullOrWhiteSpace(data.ListViews[0].CustomerNumber)
                                            ? (data.ListViews[0].CustomerNumber ?? "")
                                            : data.ListViews[0].CustomerName + " (" + data.ListViews[0].CustomerNumber + ")";
                return data.ListViews.Count != 1
                           ? PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", data.ListViews.Count, Config.ItemName.SMSPlural?.ToLower())
                           : PELDEBEX.Client.Language.LanguageService.GetString("{0} {1} linked", Config.ItemName.SMS?.ToLower(), customerDetail);
            }
            // Matched types not handled above produce no text.
            return null;
        }

        /// <summary>
        /// Performs the same checks as GetDragItem but returns the payload without requiring it to
        /// be an IDragItem.
        /// </summary>
        public static object GetClipBoardObject(Control control, IDragParam param)
        {
            IDataObject dataObj = Clipboard.GetDataObject();
            if (dataObj == null)
                return null;

            Action action = GetAction(control, dataObj);
            if (action == null)
                return null;

            if (GetDropEffect(control, param) == DragDropEffects.None)
                return null;

            return GetDataObject(action.ObjectType, dataObj);
        }

        public static void DoDropAction(Control control, IDragParam param, PELDEBEX.Client.Framework.DragDrop.DragDropAction dragDropAction)
        {
            IDataObject dataObj = Clipboard.GetDataObject();
            DoDropAction(control, dataObj, param, dragDropAction);
        }

        /// <summary>
        /// Without an explicit action, the Link effect is passed, which maps to the Link action
        /// below.
        /// </summary>
        public static void DoDropAction(Control control, IDragParam param)
        {
            IDataObject dataObj = Clipboard.GetDataObject();
            DoDropAction(control, dataObj, DragDropEffects.Link, param);
        }

        public static void DoDropAction(Control control, DragEventArgs e, IDragParam param, PELDEBEX.Client.Framework.DragDrop.DragDropAction dragDropAction)
        {
            DoDropAction(control, e.Data, param, dragDropAction);
        }

        /// <summary>
        /// Looks up only the given action, with no fallback to other kinds, and does not consult
        /// the effect delegate. After the drop delegate runs, Clear is called on the WindowsAPI
        /// Clipboard wrapper, for drags as well as pastes.
        /// </summary>
        public static void DoDropAction(Control control, IDataObject dataObj, IDragParam param, PELDEBEX.Client.Framework.DragDrop.DragDropAction dragDropAction)
        {
            Action action = GetAction(control, dataObj, dragDropAction);
            if (action == null)
                return;
            object obj = GetDataObject(action.ObjectType, dataObj);
            action.DropAction(obj, param);
            PELDEBEX.Library.WindowsAPI.Clipboard.Clear();
        }

        public static void DoDropAction(Control control, DragEventArgs e, IDragParam param)
        {
            // Uses e.Effect, the effect set on the event arguments by the time of the drop.
            DoDropAction(control, e.Data, e.Effect, param);
        }

        public static void DoDropAction(Control control, IDataObject dataObj, IDragParam param)
        {
            DoDropAction(control, dataObj, DragDropEffects.Link, param);
        }

        /// <summary>
        /// Only an exact Copy, Move or Link value matches a case, so None or combined flags such as
        /// Copy|Move fall back to Link. After that, the lookup, drop delegate and Clear call run as
        /// in the action overload.
        /// </summary>
        public static void DoDropAction(Control control, IDataObject dataObj, DragDropEffects dragDropEffects, IDragParam param)
        {
            PELDEBEX.Client.Framework.DragDrop.DragDropAction dragDropAction = PELDEBEX.Client.Framework.DragDrop.DragDropAction.Link;
            switch (dragDropEffects)
            {
                case DragDropEffects.Copy:
                    dragDropAction = PELDEBEX.Client.Framework.DragDrop.DragDropAction.Copy;
                    break;
                case DragDropEffects.Move:
                    dragDropAction = PELDEBEX.Client.Framework.DragDrop.DragDropAction.Move;
                    break;
                case DragDropEffects.Link:
                    dragDropAction = PELDEBEX.Client.Framework.DragDrop.DragDropAction.Link;
                    break;
            }

            Action action = GetAction(control, dataObj, dragDropAction);
            if (action == null)
                return;
            object obj = GetDataObject(action.ObjectType, dataObj);
            action.DropAction(obj, param);
            PELDEBEX.Library.WindowsAPI.Clipboard.Clear();
        }

        #endregion
    }
}
