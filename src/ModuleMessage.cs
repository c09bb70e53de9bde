/*
 * Holds one named message: an ID, an eight-byte payload buffer, a byte count and a timer.
 */
namespace CANcreate
{
    class ModuleMessage
    {
        public uint ID = 0;
        public int bytes = 0;
        public byte[] data = new byte[8];
        public string name = "";
        public float timer = 0;
        /// <summary>
        /// Sets only ID and name; the other fields keep their defaults.
        /// </summary>
        public ModuleMessage(uint ID, string name)
        {
            this.ID = ID;
            this.name = name;
        }
    }
}
