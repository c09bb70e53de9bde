using System;
using System.Collections.Generic;

namespace CANcreate
{
	/// <summary>
	/// The editor's clipboard: copies of the selected parts and wire segments, kept in this
	/// program only.
	/// </summary>
	static class Clip
	{
		static List<Part> partList = new List<Part>();
		static List<Wire> wireList = new List<Wire>();

		public static void Copy(Design design)
		{
			partList.Clear();
			wireList.Clear();
			foreach (Part part in design.partList)
			{
				if (part.isDeleted || !part.isSelected) continue;
				Part clipPart = new Part();
				part.CopyTo(clipPart);
				partList.Add(clipPart);
			}
			foreach (Wire wire in design.wireList)
			{
				if (wire.isDeleted || !wire.isSelected) continue;
				Wire clipWire = new Wire();
				wire.CopyTo(clipWire);
				foreach (Segment segment in wire.segmentList)
				{
					if (segment.isDeleted || !segment.isSelected) continue;
					segment.CopyTo(clipWire.CreateSegment());
				}
				wireList.Add(clipWire);
			}
		}

		/// <summary>
		/// Adds a copy of the clipboard to the current page with its top-left corner at position,
		/// selected alone so that it can follow the cursor; pins connect when it is dropped.
		/// </summary>
		public static bool Paste(Design design, Position position)
		{
			if (partList.Count == 0 && wireList.Count == 0) return false;

			Position corner = new Position(int.MaxValue);
			foreach (Part part in partList)
			{
				corner = new Position(Math.Min(corner.X, part.position.X), Math.Min(corner.Y, part.position.Y));
			}
			foreach (Wire wire in wireList)
			{
				foreach (Segment segment in wire.segmentList)
				{
					corner = new Position(Math.Min(corner.X, Math.Min(segment.start.X, segment.finish.X)),
						Math.Min(corner.Y, Math.Min(segment.start.Y, segment.finish.Y)));
				}
			}
			Position offset = position - corner;

			design.DeselectAll();
			Selection selection = Selection.Primary;
			foreach (Part part in partList)
			{
				Part newPart = design.CreatePart();
				part.CopyTo(newPart);
				newPart.position += offset;
				newPart.page = design.currentPage;
				newPart.selection = selection;
				selection = Selection.Secondary;
			}
			foreach (Wire wire in wireList)
			{
				Wire newWire = design.CreateWire();
				wire.CopyTo(newWire);
				foreach (Segment segment in wire.segmentList)
				{
					Segment newSegment = newWire.CreateSegment();
					segment.CopyTo(newSegment);
					newSegment.start += offset;
					newSegment.finish += offset;
					newSegment.page = design.currentPage;
					newSegment.selection = selection;
					selection = Selection.Secondary;
				}
			}
			return true;
		}
	}
}
