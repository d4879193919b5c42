/*
 * Nests the drag-drop source enum inside a class, with each kind pinned to a fixed integer from 0
 * to 23.
 */
namespace PELDEBEX.Client.DragDrop
{
	/// <summary>
	/// Inside this namespace, an unqualified Enum resolves to this class instead of System.Enum.
	/// </summary>
	public class Enum
	{
		public enum DragDropType
		{
			/// <summary>
			/// Zero makes Unknown the value of any unassigned DragDropType.
			/// </summary>
			Unknown = 0,
			EmailAction = 1,
			EmailLog = 2,
			ContactPanel = 3,
			CompanyPanel = 4,
			ProjectPanel = 5,
			EmailList = 6,
			FaxLog = 7,
			FaxList = 8,
			FaxAction = 9,
			Recording = 10,
			RecordingAction = 11,
			FileTransferLog = 12,
			FileTransferList = 13,
			FileTransferAction = 14,
			ScanLog = 15,
			ScanAction = 16,
			DocumentDepot = 17,
			DocumentDepotAction = 18,
			WorkstationScanList = 19,
			WorkstationFaxList = 20,
			WorkstationUserList = 21,
			OLEFileDrop = 22,
			FileGroupDescriptor = 23
		}
	}
}
