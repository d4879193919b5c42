/* Stand-in for Windows' user32, which this system does not have: DestroyIcon, which
   ImageCursorDrag calls after disposing a cursor. There is no icon handle to free here. */

int DestroyIcon(void *icon) { return 1; }
