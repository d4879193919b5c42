using System;
using System.Collections.Generic;

namespace PELDEBEX.Client.Framework.DragDrop
{
    /// <summary>
    /// The list items of one type that are dragged or copied together.
    /// </summary>
    [Serializable]
    public class DragItem<T> : IDragItem
    {
        public DragItem(IEnumerable<T> listViews)
        {
            ListViews = new List<T>(listViews);
        }

        public List<T> ListViews { get; }
    }
}
