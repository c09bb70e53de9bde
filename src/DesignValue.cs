using System;
using System.Linq;

namespace CANcreate {
    /// <summary>
    /// Object specifying a scale and/or offset for calculating floating-point values from raw CAN message data.
    /// </summary>
    class DesignValue {
        /// <value>
        /// Zero-based bit offset into CAN message data bits of where calculated data starts.
        /// </value>
        public int BitOffset = 0;
        /// <value>
        /// Calculated value is big endian byte ordered if true, else little endian byte order.
        /// </value>
        public bool BigEndian = false;
        /// <value>
        /// Resulting value calculated from all message bits.
        /// </value>
        /// <remarks>
        /// This value can be displayed on control panel depending upon use specified for it.
        /// </remarks>
        public float Value = 0;
        /// <value>
        /// Number of bits in message data used for calculating parameter.
        /// </value>
        /// <remarks>
        /// This number of bits in message data is read starting at BitOffset to produce the resulting value.
        /// </remarks>
        public int BitCount = 1;
        /// <value>
        /// Floating point value multiplied by raw unsigned integer value from CAN message data
        /// </value>
        public float Scale = 1;
        /// <value>
        /// Floating point value added to unsigned integer value from CAN message data multiplied
        /// by Scale value. 
        /// </value>
        public float Offset = 0;
        /// <value>
        /// User defined units for this value used on control displayed values
        /// </value>
        public string Units = "";
        /// <value>
        /// User defined label for this value as text
        /// </value>
        public string Label = "";
        /// <value>
        /// This value is only used if design included in project
        /// </value>
        public bool Used = false;

        /// <summary>
        /// These nine read-only text fields give each column of a table view of the design value;
        /// Field1 through Field8 map to value, bit offset, bit count, byte order, offset, scale,
        /// units and used.
        /// </summary>
        public string Field0 { get { return (Label); } }
        /// <summary>
        /// Numbers are formatted with the current culture, so the decimal separator follows the
        /// user's regional settings.
        /// </summary>
        public string Field1 { get { return (String.Format("{0}", Value)); } }
        public string Field2 { get { return (String.Format("{0}", BitOffset)); } }
        public string Field3 { get { return (String.Format("{0}", BitCount)); } }
        public string Field4 { get { return (BigEndian ? "Big" : "Little"); } }
        /// <summary>
        /// The stated result is raw times Scale plus Offset: with raw 200, Scale 0.5 and Offset
        /// -40, the value is 60.
        /// </summary>
        public string Field5 { get { return (String.Format("{0}", Offset)); } }
        public string Field6 { get { return (String.Format("{0}", Scale)); } }
        public string Field7 { get { return (Units); } }
        public string Field8 { get { return (Used ? "Yes" : "No"); } }
    }
}
