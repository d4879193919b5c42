using System.Windows.Forms;

namespace PELDEBEX.Client.Framework.DragDrop
{
    /// <summary>
    /// The kind of a drop registration; Link is the default kind and is tried first.
    /// </summary>
    public enum DragDropAction
    {
        Link,
        Move,
        Copy
    }

    public delegate DragDropEffects DropEffectDelegate(object obj, IDragParam param);

    public delegate void DropActionDelegate(object obj, IDragParam param);

    /// <summary>
    /// Whatever the drop target hands on to its own handlers.
    /// </summary>
    public interface IDragParam
    {
    }

    public interface IDragItem
    {
    }
}
