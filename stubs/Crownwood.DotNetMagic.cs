// Stand-in for the Crownwood DotNetMagic tree control, which no registry serves here: a plain
// control without scrolling, and its nodes with the members the drag cursor reads.
using System.Drawing;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Controls
{
    public class TreeControl : Control
    {
        /// <summary>
        /// Node bounds are kept in client coordinates, since this control does not scroll.
        /// </summary>
        public Rectangle NodeRectToClient(Rectangle rect)
        {
            return rect;
        }
    }

    public class Node
    {
        public Node(string text)
        {
            Text = text;
        }

        public string Text { get; set; }

        public TreeControl TreeControl { get; set; }

        public Rectangle Bounds { get; set; }

        public Image Image { get; set; }
    }
}
