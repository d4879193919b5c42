using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using PELDEBEX.Client.DragDrop.Properties;

namespace PELDEBEX.Client.DragDrop
{
	/// <summary>
	/// Provides a set of methods and properties that help you create and manipulate cursors.
	/// </summary>
	public static class ImageCursorDrag
	{
		/// <summary>
		/// Default cursor when a cusomized drag is going
		/// </summary>
		private static readonly Cursor Default;

		/// <summary>
		/// Move cursor when a cusomized drag is going
		/// </summary>
		private static readonly Cursor Move;

		/// <summary>
		/// Unavailable cursor when a cusomized drag is going
		/// </summary>
		private static readonly Cursor Unavailable;

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern bool DestroyIcon(IntPtr handle);

		static ImageCursorDrag()
		{
			// The three base cursors are loaded once from embedded resources and shared by every
			// drag cursor built here.
			Default = new Cursor(new MemoryStream(Resources.Default));
			Move = new Cursor(new MemoryStream(Resources.Move));
			Unavailable = new Cursor(new MemoryStream(Resources.Unavailable));
		}

		/// <summary>
		/// Releases all resources used by this cursor.
		/// </summary>
		/// <param name="cursor">Cursor to destory</param>
		public static void ReleaseCursor(Cursor cursor)
		{
			if (cursor == null)
				return;

			// The handle is read before Dispose because it cannot be read afterwards; DestroyIcon
			// then frees the icon handle that Dispose leaves behind.
			IntPtr iconHandle = cursor.Handle;
			cursor.Dispose();
			if (iconHandle != IntPtr.Zero)
				DestroyIcon(iconHandle);
		}

		/// <summary>
		/// Draws the customized drag cursor.
		/// </summary>
		/// <param name="item">The drag element.</param>
		/// <param name="mouse">Mouse point.</param>
		/// <param name="count">How many elements are being dragging.</param>
		/// <param name="isAllow">True if the operation is alloed, false instead.</param>
		/// <param name="isMove">True if the move operation is alloed, false instead.</param>
		/// <returns>The custom cursor.</returns>
		public static Cursor DrawDragCursor(ListViewItem item, Point mouse, int count, bool isAllow, bool isMove)
		{
			// When more than one item is dragged, the text becomes a localized "item plus count"
			// string. An item whose ListView has no ImageList is drawn without an icon.
			return DrawDragCursor((count == 1) ? item.Text : Language.LanguageService.GetString("I9081333", item.Text, count), // One item+X others
								 								item.ListView.PointToClient(mouse), item.Bounds, item.Font, (item.ImageList == null) ? null : item.ImageList.Images[item.ImageIndex], isAllow, isMove);
		}

        /// <summary>
        /// Draws the customized drag cursor.
        /// </summary>
        /// <param name="item">The drag element.</param>
        /// <param name="mouse">Mouse point.</param>
        /// <param name="isAllow">True if the operation is alloed, false instead.</param>
        /// <param name="isMove">True if the move operation is alloed, false instead.</param>
        /// <returns>The custom cursor.</returns>
        public static Cursor DrawDragCursor(Node item, Point mouse, bool isAllow, bool isMove)
        {
            // Node bounds are converted to client coordinates so they match the mouse point, which
            // is also client-relative.
            return DrawDragCursor(item.Text,
                                item.TreeControl.PointToClient(mouse), item.TreeControl.NodeRectToClient(item.Bounds), item.TreeControl.Font, item.Image, isAllow, isMove);
        }

	    /// <summary>
	    /// Builds a cursor image large enough that the hotspot (the mouse point) lands exactly at
	    /// the image centre, because a cursor made from an icon handle takes its hotspot at the
	    /// centre.
	    /// </summary>
	    static private Cursor DrawDragCursor(string text, Point mouse, Rectangle bounds, Font font, Image icon, bool isAllow, bool isMove) {
            Cursor cursor;
            if (isAllow)
                cursor = isMove ? Move : Default;
            else
                cursor = Unavailable;

            using (Bitmap bmp = new Bitmap(1, 1)) {
                using (var g = Graphics.FromImage(bmp)) {
                    SizeF textSize = g.MeasureString(text, font);
                    int textWidth = (int)Math.Ceiling(textSize.Width) + 8;

                    Size iconSize = (icon == null) ? new Size(0, 0) : icon.Size;
                    Size cursorSize = cursor.Size;

                    int w = (iconSize.Width + textWidth > (mouse.X - bounds.X)+cursorSize.Width) ? iconSize.Width + textWidth : (mouse.X - bounds.X) + cursorSize.Width;
                    int h = (bounds.Height > (mouse.Y - bounds.Y + cursorSize.Height)) ? bounds.Height : (mouse.Y - bounds.Y + cursorSize.Height);

                    // l and r are twice the distances from the mouse to the left edge and to the
                    // right edge of the content; the larger one becomes the image width so the
                    // mouse sits mid-image. Example: mouse 10 from the left and content 50 wide
                    // give l=20, r=80, width 80, and the content starts at (80-20)/2=30.
                    int l = ((mouse.X - bounds.X) * 2);
                    int r = (((bounds.X + w) - mouse.X) * 2);
                    int pdImgW = l > r ? l : r;
                    int csrX = l > r ? 0 : (r - l) / 2;

                    // Adds a small gap so the icon does not begin exactly at the computed left
                    // edge.
                    csrX += 4;

                    // The same centring is repeated vertically: t and b are twice the distances
                    // above and below the mouse.
                    int t = (mouse.Y - bounds.Y) * 2;
                    int b = (((bounds.Y + h) - mouse.Y) * 2);
                    int pdImgH = t > b ? t : b;
                    int csrY = t > b ? 0 : (b - t) / 2;

                    using (Bitmap img = new Bitmap(pdImgW, pdImgH)) {
                        using (Graphics g2 = Graphics.FromImage(img)) {
                            if (icon != null)
                                g2.DrawImage(icon, csrX, csrY);

                            g2.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                            g2.DrawString(text, font, Brushes.Black, csrX + iconSize.Width, csrY + (bounds.Height - textSize.Height) / 2);
                            // The standard cursor is drawn with its top-left corner at the image
                            // centre, which is where the hotspot falls.
                            cursor.Draw(g2, new Rectangle(new Point(pdImgW / 2, pdImgH / 2), cursorSize));

                            // The caller owns the returned cursor and should free it with
                            // ReleaseCursor, since the icon handle is not released by disposing
                            // the Cursor.
                            return new Cursor(img.GetHicon());
                        }
                    }
                }
            }
        }
	}
}
