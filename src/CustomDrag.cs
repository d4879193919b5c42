using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PELDEBEX.Client.DragDrop
{
    /// <summary>
    /// Shows and moves a drag image taken from an image list during a drag operation.
    /// </summary>
    public class CustomDrag : IDisposable
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public CustomDrag()
        {
            m_previousDragWindow = IntPtr.Zero;
        }

        /// <summary>
        /// Structure that defines the location of the upper left corner of the drag image relative to the
        /// position of the cursor during a drag.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DragPoint
        {
            /// <summary>
            /// Specifies the drag image horizontal offset from the cursor.
            /// </summary>
            public int X;

            /// <summary>
            /// Specifies the drag image vertical offset from the cursor.
            /// </summary>
            public int Y;

            /// <summary>
            /// Formats the string.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0}: ({1}, {2})", this.GetType().FullName, X, Y);
            }
        }

        /// <summary>
        /// Begins to drag the drag image.
        /// </summary>
        [DllImport("comctl32", CharSet = CharSet.Ansi)]
        private static extern int ImageList_BeginDrag(IntPtr hImlTrack, int iTrack, int dxHotspot, int dyHotspot);

        /// <summary>
        /// Ends a drag operation.
        /// </summary>
        [DllImport("comctl32", CharSet = CharSet.Ansi)]
        private static extern void ImageList_EndDrag();

        /// <summary>
        /// Displays the drag image at the specified position within the window.
        /// </summary>
        [DllImport("comctl32", CharSet = CharSet.Ansi)]
        private static extern int ImageList_DragEnter(IntPtr hwndLock, int x, int y);

        /// <summary>
        /// Unlocks the window and hides the drag image.
        /// </summary>
        [DllImport("comctl32", CharSet = CharSet.Ansi)]
        private static extern int ImageList_DragLeave(IntPtr hwndLock);

        /// <summary>
        /// Moves the drag image during a drag-and-drop operation.
        /// </summary>
        [DllImport("comctl32", CharSet = CharSet.Ansi)]
        private static extern int ImageList_DragMove(int x, int y);

        /// <summary>
        /// Creates a new drag image by combining the specified image (typically a mouse cursor image)
        /// with the current drag image.
        /// </summary>
        [DllImport("comctl32", CharSet = CharSet.Ansi)]
        private static extern int ImageList_SetDragCursorImage(IntPtr hImlDrag, int iDrag, int dxHotspot, int dyHotspot);

        /// <summary>
        /// Shows or hides the drag image.
        /// </summary>
        [DllImport("comctl32", CharSet = CharSet.Ansi)]
        private static extern int ImageList_DragShowNolock(int fShow);

        /// <summary>
        /// Obtains the drag image that is currently being dragged.
        /// </summary>
        [DllImport("comctl32", CharSet = CharSet.Ansi)]
        private static extern int ImageList_GetDragImage(ref DragPoint ppt, ref DragPoint pptHotspot);

        private bool m_inDrag;
        private ImageList m_ImageList;
        private Control m_owner;
        private IntPtr m_previousDragWindow;
        private bool m_dragVisible;
        private bool m_disposed = false;

        /// <summary>
        /// Get or set drag image list.
        /// </summary>
        public ImageList Imagelist
        {
            get { return m_ImageList; }
            set { m_ImageList = value; }
        }

        /// <summary>
        /// Get or set owner control on which form draging is occured.
        /// </summary>
        public Control Owner
        {
            get { return m_owner; }
            set { m_owner = value; }
        }

        /// <summary>
        /// Start dragging.
        /// </summary>
        /// <param name="imageIndex">Track drag image index in drag image list</param>
        public void StartDrag(int imageIndex)
        {
            StartDrag(imageIndex, 0, 0);
        }

        /// <summary>
        /// Start dragging.
        /// </summary>
        /// <param name="imageIndex">Track drag image index in drag image list</param>
        /// <param name="xOffset">Drag image horizontal offset from the cursor</param>
        /// <param name="yOffset">Drag image vertical offset from the cursor</param>
        public void StartDrag(int imageIndex, int xOffset, int yOffset)
        {
            // Any drag already running is ended first, so at most one image-list drag is ever
            // active.
            CompleteDrag();
            // The drag state is set only when BeginDrag returns nonzero (success); otherwise the
            // other methods here do nothing.
            if (ImageList_BeginDrag(m_ImageList.Handle, imageIndex, xOffset, yOffset) != 0)
            {
                m_inDrag = true;
                m_dragVisible = true;
            }
        }

        /// <summary>
        /// Drag-drop main procedure.
        /// </summary>
        public void DragDrop()
        {
            // Call this on every mouse move while dragging. On the first call, or the first after
            // the image was hidden, it enters the drag window; after that it only moves the image.
            Point curPos = new Point();
            if (m_inDrag == true)
            {
                curPos = Cursor.Position;
                if (m_owner != null)
                {
                    curPos = m_owner.PointToClient(curPos);
                }
                // m_dragVisible set to true here means the image still has to be entered or
                // re-entered, not that it is already showing.
                if (m_dragVisible == true)
                {
                    // The handle used on entry is stored so that DragLeave later unlocks the same
                    // window.
                    m_previousDragWindow = ((m_owner == null) ? IntPtr.Zero : m_owner.Handle);
                    ImageList_DragEnter(m_previousDragWindow, curPos.X, curPos.Y);
                    m_dragVisible = false;
                }
                ImageList_DragMove(curPos.X, curPos.Y);
            }
        }

        /// <summary>
        /// Completes the drag operation and releases resources.
        /// </summary>
        public void CompleteDrag()
        {
            if (m_inDrag == true)
            {
                // EndDrag runs before DragLeave; the window handle is reset afterwards so a later
                // leave does not reuse a stale window.
                ImageList_EndDrag();
                ImageList_DragLeave(m_previousDragWindow);
                m_previousDragWindow = IntPtr.Zero;
                m_inDrag = false;
            }
        }

        /// <summary>
        /// Show or hide drag image.
        /// </summary>
        /// <param name="state">True to hide the drag image, false to show it again.</param>
        public void HideDragImage(bool state)
        {
            if (m_inDrag == true)
            {
                if (state == false)
                {
                    DragDrop();
                }
                else
                {
                    // Hiding unlocks the window and marks the image for re-entry, so the next
                    // DragDrop call shows it again.
                    ImageList_DragLeave(m_previousDragWindow);
                    m_dragVisible = true;
                }
            }
        }

        /// <summary>
        /// Builds a drag image from the specified icon and text and puts it into the image list,
        /// replacing any images already there.
        /// </summary>
        /// <param name="ils">Drag image list</param>
        /// <param name="icon">Icon for drag image</param>
        /// <param name="text">Text to appear in drag image</param>
        /// <returns>the index of the new drag image added</returns>
        public static int constructDragImage(ImageList ils, Image icon, string text)
        {
            if (text == null)
                text = "";

            IntPtr handle = ils.Handle;
            // The font family name comes from localized resources; the size is fixed at 8 points.
            Font font = new Font(Language.LanguageService.GetString("Q314"), 8.0f);

            Bitmap bmp = new System.Drawing.Bitmap(1, 1);

            Graphics g = Graphics.FromImage(bmp);
            SizeF textSize = g.MeasureString(text, font);

            g.Dispose();
            bmp.Dispose();

            SizeF size_all;
            // The width adds 18 pixels to the icon and text widths, and the text starts 16 pixels
            // after the icon. The height is the larger of the icon and text heights.
            size_all = new SizeF(textSize.Width + icon.Width + 18, (textSize.Height > icon.Height) ? textSize.Height : icon.Height);

            Bitmap imgAll = new System.Drawing.Bitmap((int)size_all.Width, (int)size_all.Height);

            g = Graphics.FromImage(imgAll);

            g.DrawImage(icon, 0, 0, icon.Width, icon.Height);

            StringFormat strFmt = new StringFormat(StringFormatFlags.LineLimit);
            strFmt.Alignment = StringAlignment.Near;
            RectangleF layoutRect = new RectangleF(icon.Width + 16, 2, textSize.Width, textSize.Height);

            g.FillRectangle(Brushes.White, layoutRect);
            g.DrawString(text, font, Brushes.Black, layoutRect, strFmt);

            strFmt.Dispose();
            font.Dispose();
            // Each side is clamped to 256 pixels, the largest image list size used here; a larger
            // composite is scaled down when it is added.
            ils.ImageSize = new Size(((int)size_all.Width > 256) ? 256 : (int)size_all.Width, ((int)size_all.Height > 256) ? 256 : (int)size_all.Height);

            // The list is cleared first, so the returned index is always 0 and the list image size
            // can change.
            ils.Images.Clear();
            int i = ils.Images.Add(imgAll, Color.Transparent);
            g.Dispose();
            imgAll.Dispose();
            return i;
        }

        public void Dispose()
        {
            if (m_disposed != true)
            {
                CompleteDrag();
            }
            m_disposed = true;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer ends a drag that was left running; Dispose suppresses it once it has been
        /// called.
        /// </summary>
        ~CustomDrag()
        {
            if (m_disposed != true)
            {
                this.Dispose();
            }
        }
    }
}
