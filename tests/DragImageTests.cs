using System;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using PELDEBEX.Client.DragDrop;
using Xunit;

namespace PELDEBEX.Client.DragDrop.Tests
{
    public class DragImageTests
    {
        /// <summary>
        /// Checks only that each variant yields a live cursor handle, and releases every cursor
        /// right after.
        /// </summary>
        [Fact]
        public void DrawsAndReleasesDragCursors()
        {
            using (var list = new ListView { View = View.SmallIcon, SmallImageList = new ImageList() })
            {
                list.SmallImageList.Images.Add(new Bitmap(16, 16));
                ListViewItem item = list.Items.Add("Call back", 0);
                Point mouse = list.PointToScreen(new Point(item.Bounds.X + 5, item.Bounds.Y + 5));
                // The three list variants are: one item with Move, three items allowed but not
                // Move, and a refused drop.
                foreach (Cursor cursor in new[]
                {
                    ImageCursorDrag.DrawDragCursor(item, mouse, 1, true, true),
                    ImageCursorDrag.DrawDragCursor(item, mouse, 3, true, false),
                    ImageCursorDrag.DrawDragCursor(item, mouse, 1, false, false)
                })
                {
                    Assert.NotEqual(IntPtr.Zero, cursor.Handle);
                    ImageCursorDrag.ReleaseCursor(cursor);
                }
            }

            using (var tree = new TreeControl())
            {
                var node = new Node("Project") { TreeControl = tree, Bounds = new Rectangle(0, 0, 80, 16), Image = new Bitmap(16, 16) };
                // The tree-node overload takes no item count.
                Cursor cursor = ImageCursorDrag.DrawDragCursor(node, tree.PointToScreen(new Point(10, 8)), true, true);
                Assert.NotEqual(IntPtr.Zero, cursor.Handle);
                ImageCursorDrag.ReleaseCursor(cursor);
            }
        }

        /// <summary>
        /// Each call returns index 0 and leaves exactly one image, so the previous image is
        /// replaced, not added to.
        /// </summary>
        [Fact]
        public void DragImageHoldsIconAndTextAtMost256Square()
        {
            var images = new ImageList();
            Assert.Equal(0, CustomDrag.constructDragImage(images, new Bitmap(16, 16), "Call back"));
            Assert.Single(images.Images);
            // For a 16×16 icon with short text, the width is at least 35 (16 + 18 + 1) and below
            // 256.
            Assert.InRange(images.ImageSize.Width, 16 + 18 + 1, 255);
            Assert.InRange(images.ImageSize.Height, 16, 255);

            // A 300-pixel-tall icon and 300 characters of text are clamped to 256×256.
            Assert.Equal(0, CustomDrag.constructDragImage(images, new Bitmap(16, 300), new string('x', 300)));
            Assert.Single(images.Images);
            Assert.Equal(new Size(256, 256), images.ImageSize);
        }

        /// <summary>
        /// Has no asserts. It passes if the sequence start, drop, hide, show, complete and restart
        /// at an offset throws nothing.
        /// </summary>
        [Fact]
        public void DragImageStartsMovesHidesShowsAndCompletes()
        {
            using (var owner = new Form())
            using (var drag = new CustomDrag { Imagelist = new ImageList(), Owner = owner })
            {
                CustomDrag.constructDragImage(drag.Imagelist, new Bitmap(16, 16), "Call back");
                drag.StartDrag(0);
                drag.DragDrop();
                drag.HideDragImage(true);
                drag.HideDragImage(false);
                drag.CompleteDrag();
                // Starts again at offset (8, 8) after CompleteDrag, so a completed drag can be
                // restarted.
                drag.StartDrag(0, 8, 8);
                drag.DragDrop();
            }
        }
    }
}
