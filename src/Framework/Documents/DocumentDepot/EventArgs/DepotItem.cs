using System;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs
{
    /// <summary>
    /// A document in the depot, filed on an entity.
    /// </summary>
    [Serializable]
    public class DepotItem
    {
        public string FullPath { get; set; }

        public Document Document { get; set; }

        public string EntityName { get; set; }
    }
}
