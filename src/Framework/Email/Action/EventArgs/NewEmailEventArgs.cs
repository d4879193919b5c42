using System;

namespace PELDEBEX.Client.Framework.Email.Action.EventArgs
{
    [Serializable]
    public class NewEmailEventArgs
    {
        /// <summary>
        /// The full name keeps Email from resolving to the enclosing Email namespace.
        /// </summary>
        public global::PELDEBEX.ServerCluster.Object.Email Email { get; set; }
    }
}
