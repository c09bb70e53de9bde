/*
 * Describes a placeable part type: its name, index, script, texture and group, its position and
 * size, and its memory sizes. It also carries a set of display and enable flags and two text
 * labels. Each part has a list of pins, and each pin has a position, memory type, direction and an
 * edge-trigger flag.
 */
using System.Collections.Generic;

namespace CANcreate
{
    class BasePart
    {
        public string name;
        public int index;
        public string script;
        public string texture;

        public string group;

        public int X;
        public int Y;
        public int width;
        public int height;
        public bool source;
        public bool showName;
        public bool publish;
        public int memory;
        public int analogMemory;

        public bool disableRotate;
        public bool displayElement;

        public bool enableDrawPosition;
        public bool enablePage;

        public bool enableFilename;
        public bool enableText;

        public bool enableCan;
        public bool enableCanMask;
        public bool enableConstant;
        public bool enableTimer;

        public bool enableImage;
        public bool enableColor;
        public bool enableTransparent;

        public bool enablePadZeros;
        public bool enableDisableOverflow;
        public bool enableTenths;
        public bool enableVertical;
        public bool enableFont;
        public bool enableDecimal;

        public string constantLabel;
        public string textLabel;

        public List<BasePin> pinList = new List<BasePin>();
        public int numPin;

        /// <summary>
        /// Returns the name, so controls that display objects through ToString show the part by its
        /// name.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }

    /// <summary>
    /// One connection point of a part, with its position, memory type and direction, and whether it
    /// reacts to edges.
    /// </summary>
    class BasePin
    {
        public int X;
        public int Y;
        public MemoryType memoryType;
        public PinDirection direction;
        public bool isEdgeTriggered;        
    }
}
