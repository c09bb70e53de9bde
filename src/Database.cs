/*
 * Holds the catalogue of part definitions read from Content\Database.xml under the application
 * path, and answers lookups about one part by its position in partList: texture, size, pins, name
 * and script. LoadDatabase must run first; the getters index straight into partList and pinList
 * with no range checks, so a bad part or pin index throws. Parts named "DISPLAY" take their size
 * from Render's display dimensions plus 41 rather than from their stored width and height. Pins
 * marked Auto are judged input or output by where they sit across the part's width. Helpers turn
 * text into MemoryType, PinDirection and DisplayFont values without regard to case.
 */
using System;
using System.Collections.Generic;

namespace CANcreate
{
    static class Database
    {
        /// <summary>
        /// Shared by every method here; the part number each getter takes is a position in this
        /// list, which matches the index field given to each part while loading.
        /// </summary>
        public static List<BasePart> partList;

        /// <summary>
        /// Starting with an empty list means partCount is 0 before loading, and any lookup fails on
        /// its index rather than on a null list.
        /// </summary>
        static Database()
        {
            partList = new List<BasePart>();
        }

        /// <summary>
        /// The texture comes from Tex.StringToTexture applied to the part's stored texture string.
        /// X and Y are the part's stored position, and the size follows the same rule as
        /// GetPartSize.
        /// </summary>
        public static object GetPartTexture(int part, out int x, out int y, out int cx, out int cy)
        {
            x = partList[part].X;
            y = partList[part].Y;

            // This is an exact, case-sensitive name match. For a 128 by 64 display, the size comes
            // out as 169 by 105.
            if (partList[part].name == "DISPLAY")
            {
                cx = Render.displayWidth + 41;
                cy = Render.displayHeight + 41;
            }
            else
            {
                cx = partList[part].width;
                cy = partList[part].height;
            }

            return Tex.StringToTexture(partList[part].texture);
        }

        /// <summary>
        /// Keep this sizing rule in step with the one in GetPartTexture, since pin direction checks
        /// rely on it.
        /// </summary>
        public static void GetPartSize(int part, out int cx, out int cy)
        {
            if (partList[part].name == "DISPLAY")
            {
                cx = Render.displayWidth + 41;
                cy = Render.displayHeight + 41;
            }
            else
            {
                cx = partList[part].width;
                cy = partList[part].height;
            }
        }

        /// <summary>
        /// numPin is raised once for each pin added while loading, so for a loaded part it equals
        /// pinList.Count.
        /// </summary>
        public static int GetPartPinCount(int part)
        {
            return partList[part].numPin;
        }

        public static Position GetPartPinPosition(int part, int pin)
        {
            return new Position(partList[part].pinList[pin].X, partList[part].pinList[pin].Y);
        }

        public static string GetPartName(int part)
        {
            return partList[part].name;
        }

        public static string GetScriptName(int part)
        {
            return partList[part].script;
        }

        public static int partCount
        {
            get { return partList.Count; }
        }

        public static bool GetPartIsRouteSource(int part)
        {
            return (partList[part].source);
        }

        public static bool GetPartPinIsInput(int part, int pin)
        {
            switch (partList[part].pinList[pin].direction)
            {
                // An Auto pin counts as an input when it lies in the left half. For a part 40
                // wide, cx / 2 is 20 by integer division, so a pin at X 20 is an input and one at
                // X 21 is not. DISPLAY parts use their display-based width here.
                case PinDirection.Auto:

                    int cx, cy;
                    Position position = Database.GetPartPinPosition(part, pin);
                    Database.GetPartSize(part, out cx, out cy);

                    if (position.X <= cx / 2)
                        return true;

                    return false;

                case PinDirection.Input:

                    return true;

                // Any direction other than Auto or Input reads as not an input.
                default:

                    return false;

            }
        }

        public static MemoryType GetPartPinType(int part, int pin)
        {
            return partList[part].pinList[pin].memoryType;
        }

        /// <summary>
        /// Returns false only when ParseDocument fails. The list is cleared first, so in that case
        /// the part list is left empty.
        /// </summary>
        public static bool LoadDatabase()
        {
            partList.Clear();
            if (!Parse.ParseDocument(Global.ApplicationPath + "\\Content\\Database.xml")) return false;
            Parse.ReadStartDocument();
            Parse.ReadStartElement("Parts");
            // The counter gives each part the same index as its position in partList, which the
            // getters depend on.
            int i = 0;
            // Part elements are read one after another until no further Part start element is
            // found. Each part's fields are read in a fixed order and then followed by its Pins
            // block.
            while (Parse.ReadStartElement("Part"))
            {
                BasePart part = new BasePart();
                part.index = i++;
                part.name = Parse.ReadString("Name");
                part.script = Parse.ReadString("Script");
                part.texture = Parse.ReadString("Texture");
                part.group = Parse.ReadString("Group");
                part.X = Parse.ReadInt32("X");
                part.Y = Parse.ReadInt32("Y");
                part.width = Parse.ReadInt32("Width");
                part.height = Parse.ReadInt32("Height");
                part.source = Parse.ReadBoolean("Source");
                part.showName = Parse.ReadBoolean("ShowName");
                // Publish is the one flag here that defaults to true; the other optional flags
                // default to false or 0.
                part.publish = Parse.ReadBoolean("Publish", true);
                part.memory = Parse.ReadInt32("Memory", 0);
                part.analogMemory = Parse.ReadInt32("AnalogMemory", 0);
                part.disableRotate = Parse.ReadBoolean("DisableRotate", false);
                part.displayElement = Parse.ReadBoolean("DisplayElement", false);
                part.enableDrawPosition = Parse.ReadBoolean("EnableDrawPosition", false);
                part.enablePage = Parse.ReadBoolean("EnablePage", false);
                part.enableFilename = Parse.ReadBoolean("EnableFilename", false);
                part.enableText = Parse.ReadBoolean("EnableText", false);
                part.enableCan = Parse.ReadBoolean("EnableCan", false);
                part.enableCanMask = Parse.ReadBoolean("EnableCanMask", false);
                part.enableConstant = Parse.ReadBoolean("EnableConstant", false);
                part.enableTimer = Parse.ReadBoolean("EnableTimer", false);
                part.enableImage = Parse.ReadBoolean("EnableImage", false);
                part.enableColor = Parse.ReadBoolean("EnableColor", false);
                part.enableTransparent = Parse.ReadBoolean("EnableTransparent", false);
                part.enablePadZeros = Parse.ReadBoolean("EnablePadZeros", false);
                part.enableDisableOverflow = Parse.ReadBoolean("EnableDisableOverflow", false);
                part.enableTenths = Parse.ReadBoolean("EnableTenths", false);
                part.enableVertical = Parse.ReadBoolean("EnableVertical", false);
                part.enableFont = Parse.ReadBoolean("EnableFont", false);
                part.enableDecimal = Parse.ReadBoolean("EnableDecimal", false);
                part.constantLabel = Parse.ReadString("ConstantLabel", "");
                part.textLabel = Parse.ReadString("TextLabel", "");

                Parse.ReadStartElement("Pins");
                while (Parse.ReadStartElement("Pin"))
                {
                    BasePin pin = new BasePin();
                    pin.X = Parse.ReadInt32("X");
                    pin.Y = Parse.ReadInt32("Y");
                    // Unrecognised type or direction text does not fail the load. It falls back to
                    // None or Auto in the converters below.
                    pin.memoryType = Database.StringToMemoryType(Parse.ReadString("Type"));
                    pin.direction = Database.StringToPinDirection(Parse.ReadString("Direction"));
                    pin.isEdgeTriggered = Parse.ReadBoolean("Edge", false);
                    Parse.ReadEndElement("Pin");
                    part.pinList.Add(pin);
                    part.numPin++;
                }
                Parse.ReadEndElement("Pins");

                Parse.ReadEndElement("Part");

                partList.Add(part);
            }
            Parse.ReadEndElement("Parts");

            // Selecting the first part means the selection starts on a real entry. An empty
            // database leaves Global.selectedPart as it was.
            if (partList.Count > 0)
                Global.selectedPart = partList[0];

            return true;
        }

        public static string MemoryTypeToString(MemoryType type)
        {
            return type.ToString();
        }

        /// <summary>
        /// Both sides are upper-cased before comparing, so case does not matter. Text that matches
        /// no member returns None.
        /// </summary>
        public static MemoryType StringToMemoryType(string text)
        {
            text = text.ToUpper();

            // The loop steps through numeric values from None up to, but not including, MAX, so
            // MAX itself is never returned. A gap in the enum's values would produce a numeric
            // name that can never match.
            for (MemoryType type = MemoryType.None; type < MemoryType.MAX; type++)
                if (type.ToString().ToUpper() == text)
                    return type;

            return MemoryType.None;
        }

        /// <summary>
        /// With this, "input" returns Input. Empty or unknown text falls back to Auto, so the pin's
        /// side is then decided by its position.
        /// </summary>
        public static PinDirection StringToPinDirection(string text)
        {
            text = text.ToUpper();

            for (PinDirection type = PinDirection.Auto; type < PinDirection.MAX; type++)
                if (type.ToString().ToUpper() == text)
                    return type;

            return PinDirection.Auto;
        }

        /// <summary>
        /// The scan starts at Small, but unmatched text falls back to Large.
        /// </summary>
        public static DisplayFont ConvertTextToDisplayFont(string text)
        {
            text = text.ToUpper();

            for (DisplayFont font = DisplayFont.Small; font < DisplayFont.MAX; font++)
                if (font.ToString().ToUpper() == text)
                    return font;

            return DisplayFont.Large;
        }

        /// <summary>
        /// Only two module IDs have names here.
        /// </summary>
        public static string GetModuleName(ModuleID ID)
        {
            switch (ID)
            {
                case ModuleID.WICD568:      return "568WICD";
                case ModuleID.WCBI577:      return "577WCBI";

                // The ID's number in hex, so a value of 31 gives "Unknown ID 1F".
                default:                    return string.Format("Unknown ID {0:X2}", (int)ID);
            }
        }
    }
}
