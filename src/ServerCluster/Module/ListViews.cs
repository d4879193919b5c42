using System;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.ServerCluster.Module
{
    public enum InvoiceType
    {
        Invoice,
        Estimate
    }

    /// <summary>
    /// All these views are Serializable, so they can go on the clipboard inside a DragItem.
    /// </summary>
    [Serializable]
    public class PhoneListView
    {
        /// <summary>
        /// Picks the number a paste text shows: the caller for Inbox and the callee for Outbox.
        /// </summary>
        public ItemDirection Direction { get; set; }

        public string CallerNumber { get; set; }

        public string CalleeNumber { get; set; }
    }

    [Serializable]
    public class NoteListView
    {
        public string Subject { get; set; }
    }

    [Serializable]
    public class TaskListView
    {
        public string Subject { get; set; }
    }

    [Serializable]
    public class OpportunityListView
    {
        /// <summary>
        /// If Stage.IsCompletedWon is set, the paste text names the view a sale; otherwise it names
        /// it an opportunity.
        /// </summary>
        public Stage Stage { get; set; }

        public string Name { get; set; }
    }

    [Serializable]
    public class RosterListView
    {
        public string Name { get; set; }
    }

    [Serializable]
    public class TicketListView
    {
        public string Subject { get; set; }
    }

    [Serializable]
    public class InvoiceBaseListView
    {
        /// <summary>
        /// Picks between "estimate" and "invoice" in the paste text.
        /// </summary>
        public InvoiceType Type { get; set; }

        public string InvoiceNumber { get; set; }
    }

    [Serializable]
    public class WaybillListView
    {
        public string WaybillNumber { get; set; }
    }

    [Serializable]
    public class SMSMainListView
    {
        /// <summary>
        /// This is optional. With a name the paste text reads "Ann (555)"; without one it shows
        /// only the number.
        /// </summary>
        public string CustomerName { get; set; }

        public string CustomerNumber { get; set; }
    }
}
