/* Stand-in for Windows' comctl32, which this system does not have: the ImageList drag calls that
   CustomDrag makes. No drag image is drawn; each call answers success. */

int ImageList_BeginDrag(void *imageList, int track, int xHotspot, int yHotspot) { return 1; }

void ImageList_EndDrag(void) { }

int ImageList_DragEnter(void *lockWindow, int x, int y) { return 1; }

int ImageList_DragLeave(void *lockWindow) { return 1; }

int ImageList_DragMove(int x, int y) { return 1; }
