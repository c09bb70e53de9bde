/*
 * One tag and value node; its child list records the list passed to the constructor as its parent.
 */
namespace CANcreate
{
    class Element
    {
        public bool Read;
        public string Tag = "";
        public string Value = "";
        public ElementList SubElementList;

        public Element(ElementList parent)
        {
            SubElementList = new ElementList(parent);
        }
    }
}
