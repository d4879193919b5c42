using System;

namespace PELDEBEX.Client.Framework.Calendar.Action.EventArgs
{
    /// <summary>
    /// Serializable, so an instance can travel inside a DataObject on the clipboard.
    /// </summary>
    [Serializable]
    public class NewCalendarEventArgs
    {
        /// <summary>
        /// The full name keeps Calendar from resolving to the enclosing Calendar namespace.
        /// </summary>
        public global::PELDEBEX.ServerCluster.Object.Calendar Calendar { get; set; }
    }
}
