/*
 * Bit flags for the mouse buttons and modifier keys held during a drag.
 */
using System;

namespace PELDEBEX.Client.DragDrop
{
	[Flags]
	public enum DragDropKeyState
	{
		None = 0,
		LeftMouse = 1,
		RightMouse = 2,
		ShiftKey = 4,
		CtrlKey = 8,
		/// <summary>
		/// Each value is a separate bit, so LeftMouse | ShiftKey is 5.
		/// </summary>
		MiddleMouse = 0x10,
		AltKey = 0x20
	}
}
