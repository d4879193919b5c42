/*
 * Holds a singular and a plural name, both set together by the constructor.
 */
namespace PELDEBEX.Client.DragDrop
{
  public class ObjectName
  {
    public string SingleName;
    public string PluralName;

    public ObjectName(string single, string plural)
    {
      this.SingleName = single;
      this.PluralName = plural;
    }
  }
}
