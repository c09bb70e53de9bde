/*
 * One straight piece of a wire, lying on a single schematic page between a start point and a
 * finish point. It draws itself in colors taken from the owning wire's simulation state. It
 * hit-tests points, exactly on horizontal and vertical pieces and within a distance of 10 on
 * diagonal ones. It can also report its inclusive bounding rectangle and project a point onto
 * itself.
 */
using System;
using Microsoft.Xna.Framework;

namespace CANcreate
{
    class Segment
    {
        public bool isDeleted = false;

        public Position start = Position.Zero;
        public Position finish = Position.Zero;
        public int page;
        public Selection selection = Selection.None;
        public bool label = false;

        public bool moveStart = false;
        public bool moveFinish = false;

        public int index = -1;
        public MyColor debugColor = MyColor.White;
        public bool flood = false;
        public Segment()
        {
        }

        public void Draw(Design design, Wire wire)
        {
            // Wire.Draw sets debugColor before each call. A non-boolean, typed wire's blue
            // overrides lime, and selection magenta overrides both.
            MyColor color = debugColor;
            int width = 1;

            if (Simulator.active)
            {
                width = 3;
                if (wire.simulatorValue != 0)
                {
                    color = MyColor.Lime;
                }
                if (wire.memoryType != MemoryType.Boolean && wire.memoryType != MemoryType.None)
                {
                    color = MyColor.Blue;
                }
            }

            if (isSelected)
            {
                color = MyColor.Magenta;
            }

            // Dividing by the zoom level keeps the on-screen thickness steady. For example, width
            // 3 at zoom 2 truncates to 1.
            width = (int)(width / design.zoomLevel);

            Render.DrawLine(start, finish, color, width);
        }

        public bool isSelected
        {
            get
            {
                return selection != Selection.None;
            }
        }

        public bool IsPointOnSegment(Position point, int currentPage)
        {
            return IsPointOnSegment(point, currentPage, false);
        }

        public bool IsPointOnSegment(Position point, int currentPage, bool orthogonalOnly)
        {
            if (page != currentPage) return false;

            // On a vertical segment, the point must share its X exactly and lie between the two Ys
            // inclusive, whichever end is higher.
            if (start.X == finish.X)
            {
                if (point.X != start.X) return false;

                if (start.Y < finish.Y)
                {
                    if (point.Y >= start.Y && point.Y <= finish.Y) return true;
                }
                else
                {
                    if (point.Y >= finish.Y && point.Y <= start.Y) return true;
                }
                return false;
            }
            if (start.Y == finish.Y)
            {
                if (point.Y != start.Y) return false;

                if (start.X < finish.X)
                {
                    if (point.X >= start.X && point.X <= finish.X) return true;
                }
                else
                {
                    if (point.X >= finish.X && point.X <= start.X) return true;
                }
                return false;
            }


            // Diagonal segments are hit only when orthogonalOnly is false: at either endpoint, or
            // when the nearest point on the segment is less than 10 away.
            if (orthogonalOnly == false)
            {
                if (point == start)
                {
                    return true;
                }

                if (point == finish)
                {
                    return true;
                }

                var pt = GetClosestPointOnSegment(point);
                var off = point - pt;

                if (off.Length() < 10)
                {
                    return true;
                }
            }

            return false;
        }

        public void Update()
        {

        }

        public Rectangle GetRectangle()
        {
            // These are local copies that get ordered into min and max corners. The +1 makes the
            // size inclusive, so (5,2)-(1,2) gives Rectangle(1, 2, 5, 1).
            var start = this.start;
            var end = this.finish;

            if (start.X > end.X)
            {
                int tmp = start.X;
                start.X = end.X;
                end.X = tmp;
            }
            if (start.Y > end.Y)
            {
                int tmp = start.Y;
                start.Y = end.Y;
                end.Y = tmp;
            }

            int w = end.X - start.X + 1;
            int h = end.Y - start.Y + 1;

            return new Rectangle(start.X, start.Y, w, h);
        }

        /// <summary>
        /// Projects the point onto the unit direction and clamps the result to the endpoints. For
        /// example, with start (0,0) and finish (10,0), point (4,3) gives (4,0), while (-2,1) gives
        /// start.
        /// </summary>
        public Position GetClosestPointOnSegment(Position point)
        {
            Vector2 delta = finish.ToVector2() - start.ToVector2();
            // A zero-length segment has no direction, so start is returned rather than dividing by
            // zero.
            if (delta == Vector2.Zero)
            {
                return start;
            }

            Vector2 pt = point.ToVector2() - start.ToVector2();
            if (pt == Vector2.Zero)
            {
                return start;
            }

            float d1 = delta.Length();
            delta /= d1;

            float d2 = Vector2.Dot(pt, delta);
            if (d2 <= 0)
            {
                return start;
            }

            if (d2 >= d1)
            {
                return finish;
            }

            return new Position(start.ToVector2() + delta * d2);
        }

        /// <summary>
        /// Only the deletion flag, page, endpoints and label are copied; selection, move flags,
        /// index and colors stay as they are on target.
        /// </summary>
        public void CopyTo(Segment target)
        {
            target.isDeleted = this.isDeleted;
            target.page = this.page;
            target.start = this.start;
            target.finish = this.finish;
            target.label = this.label;
        }
    }
}
