/*
 * Bundles a control, an object type, a priority, a name and two delegates into one drag-and-drop
 * record, filled field by field after the empty constructor or all at once by the full one.
 */
using PELDEBEX.Client.Framework.DragDrop;

namespace PELDEBEX.Client.DragDrop
{
    public class Action
    {
        public System.Windows.Forms.Control Control;
        public System.Type ObjectType;
        public int Priority;
        public ObjectName Name;
        public DropEffectDelegate DropEffect;
        public DropActionDelegate DropAction;
        public Action()
        {
        }
        /// <summary>
        /// Stores each argument without checks, so null values are kept as given.
        /// </summary>
        public Action(System.Windows.Forms.Control control, System.Type objectType, int priority, ObjectName name, DropEffectDelegate dropEffect, DropActionDelegate dropAction)
        {
            Control = control;
            ObjectType = objectType;
            Priority = priority;
            Name = name;
            DropEffect = dropEffect;
            DropAction = dropAction;
        }
    }
}
