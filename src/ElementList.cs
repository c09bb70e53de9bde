/*
 * An ordered list of elements that keeps a link to its parent list, so the tree can be walked
 * upward.
 */
using System.Collections.Generic;

namespace CANcreate
{
    class ElementList
    {
        public ElementList ParentList;
        public List<Element> List = new List<Element>();
        public ElementList(ElementList parent)
        {
            ParentList = parent;
        }
    };
}
