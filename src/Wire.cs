/*
 * A wire made of segments that may lie on different pages, with an optional user label, a memory
 * slot and type, and simulation state. Draw renders the current page's segments and marks
 * junctions where more than two segment ends meet. It places the label beside a free horizontal
 * end, or otherwise centered above the segment. A label is stored only when the user gave one;
 * otherwise a "$nnnn" name built from the index is shown, and saving writes an empty string.
 * Update drops deleted segments, and variableName turns a label into an identifier.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;

namespace CANcreate
{
    class Wire
    {
        public int index = -1;

        public const float textScale = 1.0f;

        public List<Segment> segmentList = new List<Segment>();

        public bool isDeleted = false;

        /// <summary>
        /// Null means the wire has no user label.
        /// </summary>
        string storeLabel;
        public int memoryIndex = -1;
        public MemoryType memoryType;

        /// <summary>
        /// Segment.Draw turns the wire lime when this is nonzero during simulation.
        /// </summary>
        public int simulatorValue = 0;
        public int outputs = 0;
        public int inputs = 0;

        public Wire()
        {
        }

        static Wire()
        {
        }

        public void Draw(Design design)
        {
            foreach (var segment in segmentList)
            {
                if (segment.isDeleted)
                {
                    continue;
                }

                if (segment.page != design.currentPage)
                {
                    continue;
                }
                // GetColor always returns black, which replaces each segment's debugColor on every
                // draw.
                segment.debugColor = GetColor();

                segment.Draw(design, this);

                // This counts the ends of this wire's segments that meet at the point on this
                // page. More than 2 is a junction drawn in blue, e.g. a T gives 3.
                // Settings.showAllEndPoints also draws ordinary ends in black.
                int startCount = GetEndpointCount(segment.start, segment.page);
                if (startCount > 2 || Settings.showAllEndPoints)
                {
                    // Draws a 5x5 square centered on the point, scaled from a 10x10 source region.
                    Render.Draw(
                        Tex.symbols,
                        new Rectangle(segment.start.X - 2, segment.start.Y - 2, 5, 5),
                        new Rectangle(0, 0, 10, 10),
                        startCount > 2 ? MyColor.Blue : MyColor.Black);
                }

                int finishCount = GetEndpointCount(segment.finish, segment.page);
                if (finishCount > 2 || Settings.showAllEndPoints)
                {
                    Render.Draw(
                        Tex.symbols,
                        new Rectangle(segment.finish.X - 2, segment.finish.Y - 2, 5, 5),
                        new Rectangle(0, 0, 10, 10),
                        finishCount > 2 ? MyColor.Blue : MyColor.Black);
                }

                string text;
                // With showAllLabels set, every segment shows the index and labelled ones add the
                // label, e.g. "12:$0012". Otherwise unlabelled segments are skipped.
                if (Settings.showAllLabels)
                {
                    if (segment.label)
                    {
                        text = string.Format("{0}:{1}", index, label);
                    }
                    else
                    {
                        text = string.Format("{0}", index);
                    }
                }
                else
                {
                    if (!segment.label)
                    {
                        continue;
                    }
                    text = label;
                }

                Vector2 pos = Vector2.Zero;
                Vector2 size;

                size = Render.MeasureString(Render.font1, text) * textScale;
                // The height is reduced to 85% so the text sits closer to the line.
                size.Y *= 0.85f;

                // Pins at the point are added, so a count of 1 means a free end. The label then
                // goes outside that end of a horizontal segment, left of it when that end is the
                // leftmost.
                int startConnectionCount = startCount + design.GetPositionPinCount(segment.start, segment.page);
                int finishConnectionCount = finishCount + design.GetPositionPinCount(segment.finish, segment.page);
                if (startConnectionCount == 1 && segment.start.Y == segment.finish.Y)
                {
                    pos = segment.start.ToVector2();
                    pos.Y -= size.Y * 0.5f;
                    if (segment.start.X < segment.finish.X)
                    {
                        pos.X -= size.X + 1f;
                    }
                    else
                    {
                        pos.X += 1f;
                    }
                }
                else if (finishConnectionCount == 1 && segment.start.Y == segment.finish.Y)
                {
                    pos = segment.finish.ToVector2();
                    pos.Y -= size.Y * 0.5f;
                    if (segment.finish.X < segment.start.X)
                    {
                        pos.X -= size.X + 1f;
                    }
                    else
                    {
                        pos.X += 1f;
                    }
                }
                else
                {
                    // With no free horizontal end, the text is centered on the midpoint and raised
                    // by its height minus 2.
                    pos = (segment.start.ToVector2() + segment.finish.ToVector2()) * 0.5f;
                    pos.X -= size.X * 0.5f;
                    pos.Y -= size.Y - 2;
                }

                Render.DrawString(Render.font1, text, pos, new MyColor(192, 0, 0), textScale);
            }
        }

        public bool hasLabel
        {
            get
            {
                return storeLabel != null;
            }
        }

        public string label
        {
            get
            {
                // With no stored label, a name is built from the index, e.g. index 7 gives
                // "$0007".
                if (storeLabel == null)
                {
                    return string.Format("${0:0000}", index);
                }
                return storeLabel;
            }
            set
            {
                storeLabel = value;
            }
        }

        public string saveLabel
        {
            get
            {
                if (storeLabel == null)
                    return "";
                return storeLabel;
            }
            // An empty string, or any value starting with '$', clears the stored label. This means
            // a saved generated name such as "$0007" loads back as unlabelled.
            set
            {
                if (value == "")
                {
                    storeLabel = null;
                    return;
                }
                storeLabel = value;
                if (storeLabel.Length >= 1)
                {
                    if (storeLabel[0] == '$')
                        storeLabel = null;
                }
            }
        }

        public bool flood = false;

        public void Update()
        {
            // Removing shifts later items down, so i and len are stepped back to avoid skipping
            // the next segment.
            int len = segmentList.Count;
            for (int i = 0; i < len; ++i)
            {
                var segment = segmentList[i];
                if (segment.isDeleted)
                {
                    segmentList.Remove(segment);
                    --i;
                    --len;
                    continue;
                }
                segment.Update();
            }

            // A wire left with no segments, including one that had none at all, is marked deleted.
            if (len == 0)
            {
                isDeleted = true;
            }
        }

        public bool isRouted = false;
        public Segment CreateSegment()
        {
            var segment = new Segment();
            segmentList.Add(segment);
            return segment;
        }

        /// <summary>
        /// Appends a new segment with the given segment's endpoints, label and page; selection and
        /// index are not copied.
        /// </summary>
        public void InsertSegment(Segment segment)
        {
            var segment2 = CreateSegment();
            segment2.start = segment.start;
            segment2.finish = segment.finish;
            segment2.label = segment.label;
            segment2.page = segment.page;
        }

        public MyColor GetColor()
        {
            return MyColor.Black;
        }

        /// <summary>
        /// A segment whose start and finish both equal the position counts twice.
        /// </summary>
        public int GetEndpointCount(Position position, int page)
        {
            int n = 0;
            foreach (var segment in segmentList)
            {
                if (segment.isDeleted) continue;
                if (segment.page != page) continue;

                if (segment.start == position)
                {
                    ++n;
                }
                if (segment.finish == position)
                {
                    ++n;
                }
            }

            return n;
        }

        public bool anyDelete = false;

        public bool AnySegments()
        {
            foreach (var segment in segmentList)
            {
                if (segment.isDeleted) continue;
                return true;
            }
            return false;
        }

        public bool AnyLabels()
        {
            foreach (var segment in segmentList)
            {
                if (segment.isDeleted) continue;
                if (segment.label == false) continue;
                return true;
            }
            return false;
        }

        public bool isSelected
        {
            get
            {
                foreach (var segment in segmentList)
                {
                    if (segment.isDeleted) continue;
                    if (segment.isSelected) return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Only the deletion flag and stored label are copied; segments, index, memory slot and
        /// simulation values are not.
        /// </summary>
        public void CopyTo(Wire target)
        {
            target.isDeleted = this.isDeleted;
            target.storeLabel = this.storeLabel;
        }

        public string variableName
        {
            get
            {
                // Generated "$nnnn" names do not count as labels here, so unlabelled wires give
                // null.
                if (hasLabel == false)
                    return null;

                int index;
                string name;
                // A label that Global.IsArray accepts is returned unchanged. Otherwise, the name
                // it outputs is turned into an identifier.
                if (Global.IsArray(label, out index, out name))
                {
                    return label;
                }

                var sb = new StringBuilder(name);
                // A leading digit gets an underscore prefix, and other characters outside letters,
                // digits and underscore become underscores. For example, a name "3-phase" gives
                // "_3_phase".
                if (sb.Length >= 1 && sb[0] >= '0' && sb[0] <= '9')
                    sb.Insert(0, '_');

                for (int i = 0; i < sb.Length; ++i)
                {
                    var ch = sb[i];
                    if (ch >= 'A' && ch <= 'Z') continue;
                    if (ch >= 'a' && ch <= 'z') continue;
                    if (ch >= '0' && ch <= '9') continue;
                    if (ch == '_') continue;

                    sb[i] = '_';
                }

                return sb.ToString();
            }
        }

        public string description
        {
            get
            {
                var text = variableName;
                if (text == null) return "unnamed";

                // Boolean and Int32 wires get a "schematic bool" or "schematic int" prefix, while
                // other types show just the identifier.
                switch (memoryType)
                {
                    case MemoryType.Boolean: 
                        return string.Format("schematic bool {0}", text);
                    case MemoryType.Int32: 
                        return string.Format("schematic int {0}", text);
                    default: break;
                }
                return text;
            }
        }
    }
}
