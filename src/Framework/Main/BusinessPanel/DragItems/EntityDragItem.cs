using System;
using System.Collections.Generic;
using PELDEBEX.Client.Framework.DragDrop;

namespace PELDEBEX.Client.Framework.Main.BusinessPanel.DragItems
{
    /// <summary>
    /// Contacts, companies or projects, by id, dragged from a business panel.
    /// </summary>
    [Serializable]
    public class EntityDragItem : IDragItem
    {
        public EntityDragItem(EntityType entityType, IEnumerable<int> entities)
        {
            EntityType = entityType;
            // The ids are copied, so later changes to the source sequence do not reach the dragged
            // item.
            Entities = new List<int>(entities);
        }

        public EntityType EntityType { get; }

        public List<int> Entities { get; }
    }

    /// <summary>
    /// Only the type differs. A drop target can therefore register for items dragged this way apart
    /// from plain entity drags.
    /// </summary>
    [Serializable]
    public class EntityFromProjectDragItem : EntityDragItem
    {
        public EntityFromProjectDragItem(EntityType entityType, IEnumerable<int> entities)
            : base(entityType, entities)
        {
        }
    }

    [Serializable]
    public class ProjectToEntityDragItem : EntityDragItem
    {
        public ProjectToEntityDragItem(EntityType entityType, IEnumerable<int> entities)
            : base(entityType, entities)
        {
        }
    }
}
