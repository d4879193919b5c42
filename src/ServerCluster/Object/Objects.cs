using System;

namespace PELDEBEX.ServerCluster.Object
{
    public enum ItemDirection
    {
        /// <summary>
        /// For a phone call, Inbox shows the caller's number.
        /// </summary>
        Inbox,
        Outbox
    }

    [Serializable]
    public class Email
    {
        public string Subject { get; set; }

        /// <summary>
        /// Size in bytes.
        /// </summary>
        public long Size { get; set; }
    }

    /// <summary>
    /// Serializable, so it can travel in a DataObject.
    /// </summary>
    [Serializable]
    public class Calendar
    {
        public string Subject { get; set; }
    }

    [Serializable]
    public class Scan
    {
        public string FileName { get; set; }

        /// <summary>
        /// Size in bytes.
        /// </summary>
        public int FileSize { get; set; }
    }

    [Serializable]
    public class Document
    {
        /// <summary>
        /// Size in bytes.
        /// </summary>
        public long Size { get; set; }
    }

    [Serializable]
    public class Stage
    {
        /// <summary>
        /// When true, an opportunity is counted as a sale in paste texts.
        /// </summary>
        public bool IsCompletedWon { get; set; }
    }
}
