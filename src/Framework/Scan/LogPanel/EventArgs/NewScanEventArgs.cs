using System;

namespace PELDEBEX.Client.Framework.Scan.LogPanel.EventArgs
{
    /// <summary>
    /// Serializable, so a scan can go on the clipboard inside a DragItem.
    /// </summary>
    [Serializable]
    public class NewScanEventArgs
    {
        /// <summary>
        /// The full name keeps Scan from resolving to the enclosing Scan namespace.
        /// </summary>
        public global::PELDEBEX.ServerCluster.Object.Scan Scan { get; set; }
    }
}
