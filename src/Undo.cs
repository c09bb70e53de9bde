/*
 * Keeps a snapshot of a Design's wires, their segments and its parts, and can write that snapshot
 * back into a Design. Pins refer to wires by object reference, so both directions number the wires
 * by list position and then point each copied pin at the wire with the same position in the target
 * list.
 */
using System;
using System.Collections.Generic;

namespace CANcreate
{
  internal class Undo
  {
    public List<Wire> undoWireList = new List<Wire>();
    public List<Part> undoPartList = new List<Part>();

    public Undo()
    {
    }

    public void CopyFromDesign(Design design)
    {
      undoWireList.Clear();
      undoPartList.Clear();

      int index = 0;

      // Wires are copied before parts so that every pin lookup below can find its wire's copy by
      // index.
      foreach (Wire wire in design.wireList)
      {
        Wire undoWire = CreateWire();

        wire.CopyTo(undoWire);

        // The design's own wire is numbered too, which is the number pins read through
        // connectedWire.index.
        wire.index = index;
        undoWire.index = index;
        index++;

        foreach (Segment segment in wire.segmentList)
        {
          Segment undoSegment = undoWire.CreateSegment();

          segment.CopyTo(undoSegment);
        }
      }

      foreach (Part part in design.partList)
      {
        Part undoPart = CreatePart();

        part.CopyTo(undoPart);

        int pins = part.pinCount;

        for (int p = 0; p < pins; p++)
        {
          Pin pin = part.pinList[p];

          if (pin.connectedWire != null)
          {
            // This assumes the wire the pin refers to is in design.wireList, since only those
            // wires were just given an index.
            undoPart.pinList[p].connectedWire = undoWireList[pin.connectedWire.index];
          }
        }
      }
    }

    /// <summary>
    /// The design's lists are cleared first, so the snapshot replaces the whole design rather than
    /// being merged into it.
    /// </summary>
    public void CopyToDesign(Design design)
    {
      design.wireList.Clear();
      design.partList.Clear();

      int index = 0;

      foreach (Wire undoWire in undoWireList)
      {
        Wire wire = design.CreateWire();

        undoWire.CopyTo(wire);

        wire.index = index;
        undoWire.index = index;
        index++;

        foreach (Segment undoSegment in undoWire.segmentList)
        {
          Segment segment = wire.CreateSegment();

          undoSegment.CopyTo(segment);
        }
      }

      foreach (Part undoPart in undoPartList)
      {
        Part part = design.CreatePart();

        undoPart.CopyTo(part);

        int pins = undoPart.pinCount;

        for (int p = 0; p < pins; p++)
        {
          Pin pin = undoPart.pinList[p];

          if (pin.connectedWire != null)
          {
            // The index stored on each snapshot wire gives the position of the new wire created
            // from it.
            part.pinList[p].connectedWire = design.wireList[pin.connectedWire.index];
          }
        }
      }
    }

    /// <summary>
    /// The new part is added to the snapshot list as well as returned.
    /// </summary>
    public Part CreatePart()
    {
      Part part= new Part();

      undoPartList.Add(part);

      return part;
    }

    public Wire CreateWire()
    {
      Wire wire = new Wire();

      undoWireList.Add(wire);

      return wire;
    }
  }
}
