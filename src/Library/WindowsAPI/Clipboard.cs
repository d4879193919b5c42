namespace PELDEBEX.Library.WindowsAPI
{
    public static class Clipboard
    {
        /// <summary>
        /// Empties the system clipboard.
        /// </summary>
        public static void Clear()
        {
            System.Windows.Forms.Clipboard.Clear();
        }
    }
}
