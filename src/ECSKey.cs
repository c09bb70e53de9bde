/*
 * Converts one key's settings to and from a 16-byte block inside an IntelHex image, starting at an
 * index the caller chooses. ToIntelHex and FromIntelHex share one layout. The A group takes
 * offsets 0 to 7: instance, field, mode, four colors, then blink bits. The B group takes offsets 8
 * to 15 in the same order but without mode, and neither method touches offset 10. A round trip
 * keeps every field only while its value fits in a byte.
 */
namespace CANcreate
{
    class ECSKey
    {
        /// <summary>
        /// Stored only in the A half of the block, at offset 2.
        /// </summary>
        public int mode = 0;

        /// <summary>
        /// A + B pair - LEDS for state (flashing, solid, etc.)
        /// </summary>
        public int ledFieldA = 0;
        public bool blinkA0 = false;
        public bool blinkA1 = false;
        public bool blinkA2 = false;
        public bool blinkA3 = false;
        
        /// <summary>
        /// A + B pair - LEDS for states (flashing, solid, etc.)
        /// </summary>
        public int ledFieldB = 0;
        public bool blinkB0 = false;
        public bool blinkB1 = false;
        public bool blinkB2 = false;
        public bool blinkB3 = false;

        public int ledInstanceA = 32;

        public int colorA0 = 3;
        public int colorA1 = 2;
        public int colorA2 = 1;
        public int colorA3 = 7;

        public int ledInstanceB = 32;
        
        public int colorB0 = 3;
        public int colorB1 = 2;
        public int colorB2 = 1;
        public int colorB3 = 7;

        /// <summary>
        /// Each int is cast to byte, so only its low 8 bits are written; for example, a colorA0 of
        /// 300 is stored as 44 and reads back as 44.
        /// </summary>
        public void ToIntelHex(IntelHex intelHex, int index)
        {
            intelHex.SetByte(index, (byte)ledInstanceA);

            intelHex.SetByte(index + 1, (byte)ledFieldA);
            intelHex.SetByte(index + 2, (byte)mode);

            intelHex.SetByte(index + 3, (byte)colorA0);
            intelHex.SetByte(index + 4, (byte)colorA1);
            intelHex.SetByte(index + 5, (byte)colorA2);
            intelHex.SetByte(index + 6, (byte)colorA3);

            // The four blink flags become bits 0 to 3 of one byte, so setting A0 and A2 gives
            // 0x05; the upper four bits stay zero.
            byte buff = 0;
            if (blinkA0) buff |= 0x01;
            if (blinkA1) buff |= 0x02;
            if (blinkA2) buff |= 0x04;
            if (blinkA3) buff |= 0x08;
            intelHex.SetByte(index + 7, buff);

            intelHex.SetByte(index + 8, (byte)ledInstanceB);

            // Offset 10 is skipped here and in FromIntelHex, so that byte keeps whatever value it
            // already had in the image.
            intelHex.SetByte(index + 9, (byte)ledFieldB);
            intelHex.SetByte(index + 11, (byte)colorB0);
            intelHex.SetByte(index + 12, (byte)colorB1);
            intelHex.SetByte(index + 13, (byte)colorB2);
            intelHex.SetByte(index + 14, (byte)colorB3);

            buff = 0;
            if (blinkB0) buff |= 0x01;
            if (blinkB1) buff |= 0x02;
            if (blinkB2) buff |= 0x04;
            if (blinkB3) buff |= 0x08;
            intelHex.SetByte(index + 15, buff);
        }

        /// <summary>
        /// Reads the same offsets ToIntelHex writes and overwrites every field, so earlier values,
        /// defaults included, are replaced.
        /// </summary>
        public void FromIntelHex(IntelHex intelHex, int index)
        {
            ledInstanceA = intelHex.GetByte(index);

            ledFieldA = intelHex.GetByte(index + 1);
            mode = intelHex.GetByte(index + 2);

            colorA0 = intelHex.GetByte(index + 3);
            colorA1 = intelHex.GetByte(index + 4);
            colorA2 = intelHex.GetByte(index + 5);
            colorA3 = intelHex.GetByte(index + 6);

            // Only bits 0 to 3 are tested, so any higher bits in the stored byte are ignored.
            byte buff = intelHex.GetByte(index + 7);
            blinkA0 = (0 != (buff & 0x01));
            blinkA1 = (0 != (buff & 0x02));
            blinkA2 = (0 != (buff & 0x04));
            blinkA3 = (0 != (buff & 0x08));

            ledInstanceB = intelHex.GetByte(index + 8);

            ledFieldB = intelHex.GetByte(index + 9);
            colorB0 = intelHex.GetByte(index + 11);
            colorB1 = intelHex.GetByte(index + 12);
            colorB2 = intelHex.GetByte(index + 13);
            colorB3 = intelHex.GetByte(index + 14);

            buff = intelHex.GetByte(index + 15);
            blinkB0 = (0 != (buff & 0x01));
            blinkB1 = (0 != (buff & 0x02));
            blinkB2 = (0 != (buff & 0x04));
            blinkB3 = (0 != (buff & 0x08));
        }
    }
}
