/*
 * Declares four drop kinds; General comes first, so it is the default value.
 */
namespace PELDEBEX.Client.DragDrop
{
    public enum DropType
    {
        General,
        Duplicate,
        Link,
        Move
    }
}
