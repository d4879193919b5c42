/*
 * Identifies a drop target by a control's hash code, an object type name and a drag-drop action;
 * targets built from the same three values are equal and hash alike.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using PELDEBEX.Client.Framework.DragDrop;

#endregion

namespace PELDEBEX.Client.DragDrop
{
	public class Target
	{
		#region Properties
		public int ControlHashCode
		{
			get { return controlHashcode_; }
		}

		public string ObjectType
		{
			get { return objectType_; }
		}
		#endregion

		#region Constructors
		public Target(Control control, Type type, DragDropAction dragDropAction)
		{
			// Only the control's hash code is kept, not the control itself.
			controlHashcode_ = control.GetHashCode();
            // A null type leaves ObjectType null, which equals only another null type name.
            objectType_ = type == null ? null : type.FullName;
			dragDropAction_ = dragDropAction;
		}

        public Target(Control control, string type, DragDropAction dragDropAction)
        {
            dragDropAction_ = dragDropAction;
            controlHashcode_ = control.GetHashCode();
			objectType_ = type;
        }
		#endregion

		#region Methods
		public override bool Equals(object obj)
		{
			// The exact type check makes any subclass instance unequal.
			if (obj == null || obj.GetType() != typeof(Target))
				return false;

			Target dropTarget = (Target) obj;
			return ((ControlHashCode == dropTarget.ControlHashCode)
				 && (ObjectType == dropTarget.ObjectType)
				 && (dragDropAction_ == dropTarget.dragDropAction_));
		}

		public override int GetHashCode()
		{
			// Joins the three values into one string and hashes it, so equal Targets always hash
			// alike.
			return String.Format("{0}{1}{2}", ControlHashCode, ObjectType, dragDropAction_).GetHashCode();
		}

		public override String ToString()
		{
			return ObjectType + ";" + dragDropAction_.ToString();
		}
		#endregion

		#region Fields
		readonly int controlHashcode_;
        readonly string objectType_;
		readonly DragDropAction dragDropAction_;
		#endregion
	}
}
