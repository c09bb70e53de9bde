/*
 * Holds one keypad design in memory and converts it to and from a fixed byte layout stored as an
 * Intel HEX file. The constructor fills defaults for 16 switches, 128 states and 32 colors.
 * OpenFile loads a file through HexToDesign, and SaveFile writes one through DesignToHex; on
 * success both clear the modified flag and record the file in the settings. The switch, state and
 * color objects are created once and afterwards only changed in place, so references handed out by
 * the getters and GetSwitchStateList stay valid across loads.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Diagnostics;

namespace CANcreate.Designer
{
    class PkuDesign
    {
        /// <summary>
        /// These array sizes also fix the file layout: each switch takes 4 bytes from 0x20, each
        /// state 6 bytes from 0x60 and each color 4 bytes from 0x360. Changing a count therefore
        /// moves every later address.
        /// </summary>
        public const int MaxSwitches = 16;
        public const int MaxStates = 128;
        public const int MaxColors = 32;
        public const int MaxOutputs = 6;
        public const int defaultActiveHighEnable = 0x07; // three flags

        /// <summary>
        /// Cleared after a successful open or save.
        /// </summary>
        public bool modified = false;
        public string fileName = "Untitled.eep";

        public int defaultAddress = 33;
        public bool n2kMode = false;
        public int deviceInstance = 16;
        public int systemInstance = 1;
        public int activeHighEnable = defaultActiveHighEnable;

        public CanSpeeds canSpeed = CanSpeeds.Speed250;
        public uint transmitCanID = 0x18CFFF9D;
        public int transmitBytes = 8;
        public int transmitPeriod = 500;
        public int transmitOnChange = 50;
        public bool frequencyMessage = false;
        public int switchCount = 8;

        public uint receiveCanID = 0x00CF9D00;
        public uint receiveCanMask = 0x03FFFF00;
        /// <summary>
        /// Each of these four flags, together with n2kMode and frequencyMessage, takes one bit of
        /// the option byte at 0x18.
        /// </summary>
        public bool unusedBitsOne = false;
        public bool receiveSetsTransmitState = false;
        public bool transmitNoChange = false;
        public bool propBrightness = false;

        public int moduleID = 0x0001;
        /// <summary>
        /// Filled in the constructor and never replaced, so callers may keep the elements returned
        /// by the getters.
        /// </summary>
        private PkuSwitch[] switchList = new PkuSwitch[MaxSwitches];
        private PkuState[] stateList = new PkuState[MaxStates];
        private PkuColor[] colorList = new PkuColor[MaxColors];
        public int wakeUpOutput = 0;
        public int[] auxOutput = new int[MaxOutputs];
        public int driveByteIndex = 0;
        public int feedbackByteIndex = 0;
        public int addOnKeyByteIndex = 0;

        /// <summary>
        /// Brightness levels are percentages from 0 to 100 in memory and are scaled to 0 to 255 in
        /// the file.
        /// </summary>
        public int singleBitBrightnessIndex = 0xFF;
        public int singleBitSetBrightnessLevel = 100;
        public int singleBitClearBrightnessLevel = 100;
        /// <summary>
        /// Bit positions and widths read from a file are clamped to 0..63 and 0..8 in HexToDesign.
        /// </summary>
        public int primaryBrightnessBitIndex = 0;
        public int primaryBrightnessBitCount = 0;
        public int backlightBrightnessBitIndex = 0;
        public int backlightBrightnessBitCount = 0;

        public PkuDesign()
        {
            // Each switch starts with transmit and receive bit index 2 * n, e.g. switch 5 uses bit
            // 10. These indexes must stay below 64 because only six bits of each are saved.
            for (int index = 0; index < MaxSwitches; index++)
            {
                switchList[index] = new PkuSwitch();
                switchList[index].transmitIndex = index * 2;
                switchList[index].receiveIndex = index * 2;
            }

            // default states
            for (int index = 0; index < MaxStates; index++)
            {
                stateList[index] = new PkuState(this, index);
            }

            // default colors
            for (int index = 0; index < MaxColors; index++)
            {
                colorList[index] = new PkuColor();
                // Colors 0 to 7 use bits 0, 1 and 2 of the index to switch red, green and blue on
                // at full level, e.g. index 3 gives red plus green and index 6 gives green plus
                // blue. Index 0 sets no channel and index 7 uses white instead. Indices 8 to 15
                // repeat the same bit pattern at half level, with 8 and 15 using white. Colors 16
                // to 31 get no channel values here.
                if (index < 8)
                {
                    // primary colors #0-7
                    if (index == 7)
                    {
                        colorList[index].W = PkuColor.Full; // white
                    }
                    else
                    {
                        colorList[index].R = (index & 1) != 0 ? PkuColor.Full : 0;
                        colorList[index].G = (index & 2) != 0 ? PkuColor.Full : 0;
                        colorList[index].B = (index & 4) != 0 ? PkuColor.Full : 0;
                    }
                }
                else if (index < MaxSwitches)
                {
                    // secondary colors #8-15
                    if (index == 15)
                    {
                        colorList[index].W = PkuColor.Half; // mid-level white
                    }
                    else if (index == 8)
                    {
                        colorList[index].W = 25; // half mid-level white
                    }
                    else
                    {
                        colorList[index].R = (index & 1) != 0 ? PkuColor.Half : 0;
                        colorList[index].G = (index & 2) != 0 ? PkuColor.Half : 0;
                        colorList[index].B = (index & 4) != 0 ? PkuColor.Half : 0;
                    }
                }
            }

            //state #0 - OFF
            stateList[0].appliesToSwitch = 0xFF;
            // States 0 and 1 apply to switches 0 to 7 through mask 0xFF. States 2 to 7 only get a
            // receive condition and a color number equal to their index.
            stateList[0].receiveCondition = PkuCondition.Off;

            //state #1 - any ON
            stateList[1].appliesToSwitch = 0xFF;
            stateList[1].receiveCondition = PkuCondition.AnyOn;
            stateList[1].primaryColor = 1;

            //state #2-7 - any ON
            for (int index = 2; index < 8; index++)
            {
                stateList[index].receiveCondition = PkuCondition.AnyOn;
                stateList[index].primaryColor = index;
            }

            for (int index = 0; index < MaxOutputs; index++)
            {
                auxOutput[index] = 0;
            }
        } // constructor PkuDesign

        /// <summary>
        /// Loads the given file or, when none is passed, reopens the current one. A null load
        /// result returns false before fileName, the modified flag or the settings change; those
        /// are updated only after conversion.
        /// </summary>
        public bool OpenFile(string newFileName = null)
        {
            if (newFileName == null) newFileName = fileName;

            FileCache.Clear();
            IntelHex intelHex = IntelHex.LoadIntelHexFile(newFileName);
            if (intelHex == null) return false;

            if (!HexToDesign(intelHex)) return false;

            // reset modified flag and file name
            modified = false;
            fileName = newFileName;

            // update settings
            Settings.defaultPKUFile = fileName;
            Settings.recentDesignFiles.AddItem(fileName);
            Settings.WriteRegistry();
            return true;
        }

        /// <summary>
        /// Always writes to the current fileName, so a caller that wants a new name must set
        /// fileName before calling.
        /// </summary>
        public bool SaveFile()
        {
            IntelHex intelHex = new IntelHex();
            if (!DesignToHex(intelHex)) return false;

            if (!intelHex.SaveIntelHexFile(fileName)) return false;

            // reset modified flag
            modified = false;

            // update settings
            Settings.defaultPKUFile = fileName;
            Settings.recentDesignFiles.AddItem(fileName);
            Settings.WriteRegistry();
            return true;
        }

        /// <summary>
        /// Writes every field into the byte image at fixed addresses, and HexToDesign reads the
        /// same addresses back, so any address change must be made in both methods. Numbers wider
        /// than their slot are cut by the casts, e.g. a transmitPeriod of 70000 is stored as 4464.
        /// </summary>
        public bool DesignToHex(IntelHex intelHex)
        {
            intelHex.SetUInt32(0, transmitCanID);
            intelHex.SetUInt16(4, (UInt16)transmitPeriod);
            intelHex.SetUInt16(6, (UInt16)transmitOnChange);
            intelHex.SetByte(8, (byte)transmitBytes);
            intelHex.SetByte(9, (byte)switchCount);
            intelHex.SetByte(10, (byte)addOnKeyByteIndex);
            intelHex.SetUInt16(12, (UInt16)moduleID);

            intelHex.SetUInt32(0x10, receiveCanID);
            intelHex.SetUInt32(0x14, receiveCanMask);

            for (int index = 0; index < MaxSwitches; index++)
            {
                PkuSwitch pkuSwitch = switchList[index];
                byte value8;
                UInt16 value16;

                // Packs the six-bit index and the two-bit state code into one byte, e.g.
                // transmitIndex 10 with transmitStates 2 gives 0x0A | 0x80 = 0x8A.
                value8 = (byte)(pkuSwitch.transmitIndex & 0x3F);
                value8 |= (byte)((pkuSwitch.transmitStates & 0x03) << 6);
                intelHex.SetByte(0x20 + index * 4, value8);

                value8 = (byte)(pkuSwitch.receiveIndex & 0x3F);
                value8 |= (byte)((pkuSwitch.receiveStates & 0x03) << 6);
                intelHex.SetByte(0x21 + index * 4, value8);

                // Only the low 12 bits of the radio-control mask are kept in the 16-bit slot.
                value16 = (UInt16)(pkuSwitch.radioControlMask & 0x0FFF);
                intelHex.SetUInt16(0x22 + index * 4, value16);
            }

            // fill State array up to the last set state.
            UInt16 lastSetState = MaxStates;
            // Finds the highest-numbered state with a nonzero switch mask. Every state after it is
            // written with mask 0xFFFF instead of its own, e.g. if state 9 is the last in use,
            // states 10 to 127 get 0xFFFF. When no state has a mask, lastSetState stays 128 and
            // every mask is written as stored.
            for (int index = MaxStates - 1; index >= 0; index--)
            {
                PkuState state = stateList[index];
                if (state.appliesToSwitch != 0)
                {
                    lastSetState = (UInt16)(index + 1);
                    break;
                }
            }

            for (int index = 0; index < MaxStates; index++)
            {
                PkuState state = stateList[index];
                UInt16 appliesToSwitch = state.appliesToSwitch;
                // HexToDesign turns 0xFFFF back into 0, so this padding reads back as an empty
                // mask.
                if (index >= lastSetState) appliesToSwitch = 0xFFFF;

                // State n occupies 0x60 + 6n to 0x65 + 6n, holding mask, condition, color, style
                // and backlight. The 128 states end at 0x35F, just before the color table.
                intelHex.SetUInt16(0x60 + index * 6, appliesToSwitch);
                intelHex.SetByte(0x62 + index * 6, state.GetCondition());
                intelHex.SetByte(0x63 + index * 6, (byte)state.primaryColor);
                intelHex.SetByte(0x64 + index * 6, state.GetStyle());
                intelHex.SetByte(0x65 + index * 6, state.GetBacklight());
            }

            for (int index = 0; index < MaxColors; index++)
            {
                PkuColor color = colorList[index];

                // Channel percentages are scaled to 0 to 255 and rounded, e.g. color 8's white
                // level 25 becomes 63.75, stored as 64, which reads back as 25.
                intelHex.SetByte(0x360 + index * 4, (byte)Math.Round(color.R * 255.0/100.0));
                intelHex.SetByte(0x361 + index * 4, (byte)Math.Round(color.G * 255.0 / 100.0));
                intelHex.SetByte(0x362 + index * 4, (byte)Math.Round(color.B * 255.0 / 100.0));
                intelHex.SetByte(0x363 + index * 4, (byte)Math.Round(color.W * 255.0 / 100.0));
            }

            // The color table ends at 0x3DF. Bytes 0x3E0 to 0x3E3 hold the brightness fields, and
            // 0x3E4 to 0x3EC hold the byte indexes and outputs, with the six aux outputs at 0x3E7
            // to 0x3EC.
            intelHex.SetByte(0x3E4, (byte)driveByteIndex);
            intelHex.SetByte(0x3E5, (byte)feedbackByteIndex);
            intelHex.SetByte(0x3E6, (byte)wakeUpOutput);
            for (int index = 0; index < MaxOutputs; index++)
            {
                intelHex.SetByte(0x3E7 + index, (byte)auxOutput[index]);
            }

            intelHex.SetByte(0x3E0, (byte)primaryBrightnessBitIndex);
            intelHex.SetByte(0x3E1, (byte)primaryBrightnessBitCount);
            intelHex.SetByte(0x3E2, (byte)backlightBrightnessBitIndex);
            intelHex.SetByte(0x3E3, (byte)backlightBrightnessBitCount);

            //** save single-bit brightness option flag
            byte optionByte = 0;
            // Each boolean option sets its own bit of the byte later stored at 0x18, e.g. n2kMode
            // plus propBrightness gives 0x21.
            if (n2kMode) optionByte |= 0x01;
            if (frequencyMessage) optionByte |= 0x02;
            if (unusedBitsOne) optionByte |= 0x04;
            if (receiveSetsTransmitState) optionByte |= 0x08;
            if (transmitNoChange) optionByte |= 0x10;
            if (propBrightness) optionByte |= 0x20;
            // The clear level sits apart from the other single-bit fields, in byte 0x0B between
            // addOnKeyByteIndex at 10 and moduleID at 12.
            intelHex.SetByte(0x0B, (byte)Math.Round(singleBitClearBrightnessLevel * 255.0 / 100.0));

            //** save other options
            intelHex.SetByte(0x18, optionByte);
            intelHex.SetByte(0x19, (byte)defaultAddress);
            intelHex.SetByte(0x1A, (byte)canSpeed);
            intelHex.SetByte(0x1B, (byte)deviceInstance);
            // The 0x80 bit is always set on save. HexToDesign keeps the flags only when the upper
            // four bits read back as exactly 0x80, so e.g. 0x05 is saved as 0x85 and loads again
            // as 5.
            intelHex.SetByte(0x1C, (byte)(activeHighEnable | 0x80));
            intelHex.SetByte(0x1D, (byte)systemInstance);

            intelHex.SetByte(0x1E, (byte)singleBitBrightnessIndex);
            intelHex.SetByte(0x1F, (byte)Math.Round(singleBitSetBrightnessLevel * 255.0 / 100.0));

            System.Console.WriteLine("Save File Size: {0} bytes", intelHex.contents.Count);
            return true;
        }

        /// <summary>
        /// Reads the addresses written by DesignToHex back into the existing switch, state and
        /// color objects, taking most values as stored. It returns true on every path.
        /// </summary>
        public bool HexToDesign(IntelHex intelHex)
        {
            System.Console.WriteLine("Open File Size: {0} bytes", intelHex.contents.Count);
 
            transmitCanID = intelHex.GetUInt32(0);
            transmitPeriod = intelHex.GetUInt16(4);
            transmitOnChange = intelHex.GetUInt16(6);
            transmitBytes = intelHex.GetByte(8);
            switchCount = intelHex.GetByte(9);
            addOnKeyByteIndex = intelHex.GetByte(10);
            moduleID = intelHex.GetUInt16(12);
            
            receiveCanID = intelHex.GetUInt32(0x10);
            receiveCanMask = intelHex.GetUInt32(0x14);

            for (int index = 0; index < MaxSwitches; index++)
            {
                PkuSwitch pkuSwitch = switchList[index];
                byte value8;
                UInt16 value16;

                value8 = intelHex.GetByte(0x20 + index * 4);
                // Splits each packed byte into its low six bits and top two bits, e.g. 0x8A gives
                // index 10 and state code 2.
                pkuSwitch.transmitIndex = value8 & 0x3F;
                pkuSwitch.transmitStates = (value8 >> 6) & 0x03;

                value8 = intelHex.GetByte(0x21 + index * 4);
                pkuSwitch.receiveIndex = value8 & 0x3F;
                pkuSwitch.receiveStates = (value8 >> 6) & 0x03;

                value16 = intelHex.GetUInt16(0x22 + index * 4);
                pkuSwitch.radioControlMask = value16 & 0x0FFFu;
            }

            for (int index = 0; index < MaxStates; index++)
            {
                PkuState state = stateList[index];
                state.appliesToSwitch = intelHex.GetUInt16(0x60 + index * 6);
                state.SetCondition(intelHex.GetByte(0x62 + index * 6));
                // The color number is masked to five bits, so it always names one of the 32
                // colors.
                state.primaryColor = intelHex.GetByte(0x63 + index * 6) & 0x1F;
                state.SetStyle(intelHex.GetByte(0x64 + index * 6));
                state.SetBacklight(intelHex.GetByte(0x65 + index * 6));
                // A mask of 0xFFFF is the padding DesignToHex writes after the last used state and
                // becomes 0, which GetSwitchStateList matches to no switch.
                if (state.appliesToSwitch == 0xFFFF) state.appliesToSwitch = 0;
            }

            for (int index = 0; index < MaxColors; index++)
            {
                PkuColor color = colorList[index];
                // Converts each byte back to a rounded percentage, e.g. 128 becomes 50.2, read as
                // 50.
                color.R = (int)Math.Round(intelHex.GetByte(0x360 + index * 4) * 100.0 / 255.0);
                color.G = (int)Math.Round(intelHex.GetByte(0x361 + index * 4) * 100.0 / 255.0);
                color.B = (int)Math.Round(intelHex.GetByte(0x362 + index * 4) * 100.0 / 255.0);
                color.W = (int)Math.Round(intelHex.GetByte(0x363 + index * 4) * 100.0 / 255.0);
            }

            driveByteIndex = intelHex.GetByte(0x3E4);
            feedbackByteIndex = intelHex.GetByte(0x3E5);
            wakeUpOutput = intelHex.GetByte(0x3E6);
            for (int index = 0; index < MaxOutputs; index++)
            {
                auxOutput[index] = intelHex.GetByte(0x3E7 + index);
            }

            // Clamps positions to 0..63 and widths to 0..8, e.g. a stored position of 70 is read
            // as 63.
            primaryBrightnessBitIndex = Math.Max(0, Math.Min(63, (int)intelHex.GetByte(0x3E0)));
            primaryBrightnessBitCount = Math.Max(0, Math.Min(8, (int)intelHex.GetByte(0x3E1)));
            backlightBrightnessBitIndex = Math.Max(0, Math.Min(63, (int)intelHex.GetByte(0x3E2)));
            backlightBrightnessBitCount = Math.Max(0, Math.Min(8, (int)intelHex.GetByte(0x3E3)));

            //** retrieve single-bit brightness option flag
            byte optionByte = intelHex.GetByte(0x18);
            // Bit order matches DesignToHex, from 0x01 for NMEA 2000 mode up to 0x20 for
            // proprietary brightness. Bits 0x40 and 0x80 are ignored.
            n2kMode = (optionByte & 0x01) != 0;
            frequencyMessage = (optionByte & 0x02) != 0;
            unusedBitsOne = (optionByte & 0x04) != 0;
            receiveSetsTransmitState = (optionByte & 0x08) != 0;
            transmitNoChange = (optionByte & 0x10) != 0;
            propBrightness = (optionByte & 0x20) != 0;

            //** retrieve other options
            defaultAddress = intelHex.GetByte(0x19);
            deviceInstance = intelHex.GetByte(0x1B);
            systemInstance = intelHex.GetByte(0x1D);

            singleBitBrightnessIndex = intelHex.GetByte(0x1E);
            singleBitSetBrightnessLevel = (int)Math.Round(intelHex.GetByte(0x1F) * 100.0 / 255.0);
            singleBitClearBrightnessLevel = (int)Math.Round(intelHex.GetByte(0x0B) * 100.0 / 255.0);

            // Only the four listed speed codes are matched. Any other byte, including Speed250's
            // own code, results in Speed250.
            byte value = intelHex.GetByte(0x1A);
            switch (value)
            {
                case (byte)CanSpeeds.Speed125: canSpeed = CanSpeeds.Speed125; break;
                case (byte)CanSpeeds.Speed500: canSpeed = CanSpeeds.Speed500; break;
                case (byte)CanSpeeds.Speed1000: canSpeed = CanSpeeds.Speed1000; break;
                case (byte)CanSpeeds.AutoBaud: canSpeed = CanSpeeds.AutoBaud; break;
                default: canSpeed = CanSpeeds.Speed250; break;
            }

            //** verify the active high state has the 0x80 flag set
            activeHighEnable = intelHex.GetByte(0x1C);
            // E.g. 0x85 passes and keeps flags 0x05, while 0x05 or 0xC5 fails and resets to the
            // default 0x07.
            if ((activeHighEnable&0xF0) == 0x80)
            {
                activeHighEnable &= 0x07; // three flags
            }
            else
            {
                activeHighEnable = defaultActiveHighEnable;
            }

            return true;
        }

        /// <summary>
        /// The three getters return null instead of throwing for an out-of-range index. They hand
        /// out the live objects, so a caller's changes alter the design directly.
        /// </summary>
        public PkuSwitch GetSwitch(int index)
        {
            if (index < 0 || index >= MaxSwitches) return null;
            return switchList[index];
        }

        public PkuState GetState(int index)
        {
            if (index < 0 || index >= MaxStates) return null;
            return stateList[index];
        }

        public PkuColor GetColor(int index)
        {
            if (index < 0 || index >= MaxColors) return null;
            return colorList[index];
        }

        /// <summary>
        /// Rebuilds the list with entry 0 as "Off" and entries 1 to 31 as each color's number and
        /// description, then restores the previous selection. An empty selection (-1) becomes 0,
        /// and anything above 31 becomes 31.
        /// </summary>
        public void FillPaletteList(ComboBox comboBox)
        {
            int selectedPalette = comboBox.SelectedIndex;

            comboBox.Items.Clear();
            comboBox.Items.Add("Off");
            for (int index = 1; index < MaxColors; index++)
            {
                comboBox.Items.Add(string.Format("#{0:0} - {1}", index, GetColor(index).description));
            }
            selectedPalette = Math.Max(0, Math.Min(31, selectedPalette));
            comboBox.SelectedIndex = selectedPalette;
        } // end method FillPaletteList

        /// <summary>
        /// Sets one bit per configured switch, e.g. switchCount 8 gives 0x00FF and 12 gives 0x0FFF.
        /// </summary>
        public UInt16 GetAllSwitchMask()
        {
            UInt16 mask = 0;
            for (int switchIndex = 0; switchIndex < switchCount; switchIndex++)
            {
                mask |= (UInt16)(1 << switchIndex);
            }

            return mask;
        } // end method GetAllSwitchMask

        /// <summary>
        /// Writes a text report of the design; only the first switchCount switches get a section,
        /// each listing the states GetSwitchStateList picks for it.
        /// </summary>
        public void ExportToText(StreamWriter writer)
        {
            DateTime now = DateTime.Now;

            writer.WriteLine("File Name: {0}", fileName);
            writer.WriteLine("Date     : {0} {1}", now.ToShortTimeString(), now.ToShortDateString());
            writer.WriteLine();

            writer.WriteLine("Module      : {0}", ModuleInfo.GetPartNumber(moduleID));
            writer.WriteLine("Switch Count: {0}", switchCount);
            writer.WriteLine();

            writer.WriteLine("Transmit ID            : 0x{0:X8}", transmitCanID);
            writer.WriteLine("Transmit Source Address: {0}", transmitCanID & 0xFF);
            writer.WriteLine("Transmit Length        : {0}", transmitBytes);
            writer.WriteLine("Transmit Period        : {0}ms", transmitPeriod);
            writer.WriteLine("Transmit On Change     : {0}ms", transmitOnChange);
            writer.WriteLine();

            writer.WriteLine("Receive ID             : 0x{0:X8}", receiveCanID);
            writer.WriteLine("Receive Mask           : 0x{0:X8}", receiveCanMask);

            for (int switchIndex = 0; switchIndex < switchCount; switchIndex++)
            {
                PkuSwitch pkuSwitch = switchList[switchIndex];

                writer.WriteLine();
                writer.WriteLine("----------------------------------------------------------------------------");
                writer.WriteLine("Switch #{0}:", switchIndex+1);
                writer.WriteLine("----------------------------------------------------------------------------");
                writer.WriteLine("Transmit Type     : {0}", pkuSwitch.GetTransmitType());
                writer.WriteLine("Transmit Bit Index: {0}", pkuSwitch.transmitIndex);
                writer.WriteLine("Receive Type      : {0}", pkuSwitch.GetReceiveType());
                writer.WriteLine("Receive Bit Index : {0}", pkuSwitch.receiveIndex);
                if (pkuSwitch.radioControlMask != 0) writer.WriteLine("Radio Control Mask: 0x{0:X4}", pkuSwitch.radioControlMask);
                writer.WriteLine();

                // This local list hides the stateList field for the rest of the loop body.
                List<PkuState> stateList = GetSwitchStateList(switchIndex);

                for (int stateIndex = 0; stateIndex < stateList.Count; stateIndex++)
                {
                    PkuState state = stateList[stateIndex];

                    // Once a switch has more than nine states, state numbers are padded to two
                    // characters so the lines stay aligned.
                    if (stateList.Count > 9)
                    {
                        writer.Write("State {0,2}: ", stateIndex);
                    }
                    else
                    {
                        writer.Write("State {0}: ", stateIndex);
                    }

                    // Switches with state code 2 or 3 print the state's position as the receive
                    // value. Otherwise each condition other than DontCare is printed, with a space
                    // between Rx and Tx when both appear.
                    if (pkuSwitch.receiveStates >= 2)
                    {
                        writer.Write("Rx={0,-8}", stateIndex);
                    }
                    else
                    {
                        if (state.receiveCondition != PkuCondition.DontCare)
                        {
                            writer.Write("Rx={0,-8}", state.receiveCondition);
                        }

                        if (state.transmitCondition != PkuCondition.DontCare)
                        {
                            if (state.receiveCondition != PkuCondition.DontCare) writer.Write(" ");
                            writer.Write("Tx={0,-8}", state.transmitCondition);
                        }
                    }

                    writer.Write(" LED=\"{0}\"", state.GetDescription());
                    writer.WriteLine();
                }
            }

            writer.WriteLine();
            writer.WriteLine("----------------------------------------------------------------------------");
            writer.WriteLine("Brightness:");
            writer.WriteLine("----------------------------------------------------------------------------");
            writer.WriteLine("Primary                    : Bit {0,-2} Length {1}", primaryBrightnessBitIndex, primaryBrightnessBitCount);
            writer.WriteLine("Backlight                  : Bit {0,-2} Length {1}", backlightBrightnessBitIndex, backlightBrightnessBitCount);


            writer.WriteLine();
            writer.WriteLine("----------------------------------------------------------------------------");
            writer.WriteLine("Outputs:");
            writer.WriteLine("----------------------------------------------------------------------------");
            // Aux outputs are labeled as switch numbers, the wake-up output as an output number
            // and the byte indexes as byte numbers; 0 prints as "Disabled" in each case.
            writer.WriteLine("Wake Up Output             : {0}", GetOutputText(wakeUpOutput));
            for (int index = 0; index < MaxOutputs; index++)
            {
                writer.WriteLine("Aux Output #{0}              : {1}", index + 1, GetSwitchText(auxOutput[index]));
            }
            writer.WriteLine("Drive Byte Index           : {0}", GetByteText(driveByteIndex));
            writer.WriteLine("Feedback Byte Index        : {0}", GetByteText(feedbackByteIndex));
            writer.WriteLine("Add-on Key Byte Index      : {0}", GetByteText(addOnKeyByteIndex));

            writer.WriteLine("Active High                : 0x{0:X2}", activeHighEnable);
            writer.WriteLine();
            writer.WriteLine("----------------------------------------------------------------------------");
            writer.WriteLine("Options:");
            writer.WriteLine("----------------------------------------------------------------------------");
            writer.WriteLine("CAN Speed                  : {0}", canSpeed);
            writer.WriteLine("Frequency Message          : {0}", frequencyMessage);
            writer.WriteLine("Unused Bits One            : {0}", unusedBitsOne);
            writer.WriteLine("Receive Sets Transmit State: {0}", receiveSetsTransmitState);
            writer.WriteLine("Transmit No Change         : {0}", transmitNoChange);
            writer.WriteLine("Proprietary Brightness     : {0}", propBrightness);

            writer.WriteLine();
            writer.WriteLine("----------------------------------------------------------------------------");
            writer.WriteLine("NMEA 2000:");
            writer.WriteLine("----------------------------------------------------------------------------");
            writer.WriteLine("NMEA 2000 Mode             : {0}", n2kMode);
            writer.WriteLine("Default Address            : 0x{0:X2}", defaultAddress);
            writer.WriteLine("Device Instance            : 0x{0:X2}", deviceInstance);
            writer.WriteLine("System Instance            : 0x{0:X2}", systemInstance);
        }

        /// <summary>
        /// The three text helpers map 0 to "Disabled" and any other value to a numbered label, e.g.
        /// 3 gives "Output #3".
        /// </summary>
        public static string GetOutputText(int value)
        {
            switch (value)
            {
                case 0: return "Disabled";
                default: return string.Format("Output #{0}", value);

            }
        }

        public static string GetSwitchText(int value)
        {
            switch (value)
            {
                case 0: return "Disabled";
                default: return string.Format("Switch #{0}", value);

            }
        }

        public static string GetByteText(int value)
        {
            switch (value)
            {
                case 0: return "Disabled";
                default: return string.Format("Byte #{0}", value);
            }
        }

        /// <summary>
        /// With state code 2 this returns the first 8 states, and with code 3 the first 16.
        /// Otherwise it returns every state whose mask has bit index set, e.g. switch 2 collects
        /// masks that include 0x0004. The index must be 0 to 15, since the array is read without a
        /// range check, and the list holds the design's own state objects.
        /// </summary>
        public List<PkuState> GetSwitchStateList(int index)
        {
            PkuSwitch pkuSwitch = switchList[index];
            List<PkuState> stateList = new List<PkuState>();

            if (pkuSwitch.receiveStates == 2)
            {
                for (int stateIndex = 0; stateIndex < 8; stateIndex++)
                {
                    stateList.Add(this.stateList[stateIndex]);
                }

                return stateList;
            }
            else if (pkuSwitch.receiveStates == 3)
            {
                for (int stateIndex = 0; stateIndex < 16; stateIndex++)
                {
                    stateList.Add(this.stateList[stateIndex]);
                }

                return stateList;
            }
            else
            {
                for (int stateIndex = 0; stateIndex < MaxStates; stateIndex++)
                {
                    if ((this.stateList[stateIndex].appliesToSwitch & (1 << index)) != 0)
                    {
                        stateList.Add(this.stateList[stateIndex]);
                    }
                }

                return stateList;
            }
        }

    } // end class PkuDesign
} // end namespace CANcreate.Designer
