using System;
using PELDEBEX.Client.Framework.DragDrop;

namespace PELDEBEX.Client.Framework.Windows.DragItems
{
    /// <summary>
    /// Files dropped from the shell; Data is the FileDrop path list.
    /// </summary>
    [Serializable]
    public class OleFileDragItem : IDragItem
    {
        public OleFileDragItem(object data)
        {
            Data = data;
        }

        public object Data { get; }
    }

    /// <summary>
    /// Attachments dropped from a mail program; Data is their OutlookAttachment reader.
    /// </summary>
    [Serializable]
    public class OutlookAttachmentDragItem : IDragItem
    {
        public OutlookAttachmentDragItem(object data)
        {
            Data = data;
        }

        public object Data { get; }
    }

    /// <summary>
    /// A web address dropped as text; Data is the text.
    /// </summary>
    [Serializable]
    public class UrlTextDragItem : IDragItem
    {
        public UrlTextDragItem(object data)
        {
            Data = data;
        }

        public object Data { get; }
    }
}
