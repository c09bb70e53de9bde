/*
 * Simulates a wired logic design one step at a time. Each part's behaviour is chosen by its name.
 * The part reads values from the wires connected to its input pins and writes results to the wires
 * on its output pins. StepDocForm resets the design, evaluates non-deleted parts in ascending
 * route level and then the parts with route -1, and finally runs the script "Update" hook. Static
 * fields hold state shared by all parts: the design, the simulated touch point, firstPass and the
 * step time. Per-part fields such as memory, latchMemory, timerMemory and memoryBool carry edge
 * and timer state from one step to the next. CAN blocks consume and produce messages through
 * Connect or the message form, and file blocks read and write under the user Disk folder.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CodeScript;

namespace CANcreate
{
    static class Simulator
    {
        public const int maxLEDs = 128; // supports additional 32 for simulator display bar

        /// <summary>
        /// Upper bound used to clamp MEMORY and MEMORYINDEX slot numbers, so any index is forced
        /// into 0..255 of design.simulateMemory.
        /// </summary>
        public const int maxMemory = 256;


        /// <summary>
        /// The design that every Simulate method and SetTouchSimulateRaw reads and writes; it must
        /// be assigned before those are called.
        /// </summary>
        public static Design design;

        public static bool touchSimulateEnable = false;
        /// <summary>
        /// (-1, -1) is the no-touch marker; SimulateTouchCapture decides whether a touch is present
        /// from X alone, treating X == -1 as released.
        /// </summary>
        public static Position touchSimulate = new Position(-1, -1);

        /// <summary>
        /// Set by a PAGE part when the page number changes; while it is true, TOUCH and
        /// TOUCHCAPTURE outputs are forced to 0 so a press that changed the page doesn't also hit a
        /// part on the new page.
        /// </summary>
        public static bool disableTouch = false; // for changing display pages

        public static bool active = false;
        public static bool paused = false;
        /// <summary>
        /// Set by Init and cleared at the end of StepMainForm; SimulateTable reads it to force a
        /// file lookup even when its input hasn't changed since the stored index.
        /// </summary>
        static bool firstPass = false; // When true, outputs will always be updated.



        // records date when time and date was last recorded for RECORD
        static int lastRecordedDay = -1;

        public static int[] ledColors = new int[maxLEDs];

        public static int switchStates = 0;
        public static bool triggerLedUpdate = false; // This is a convenient flag that signals a change requiring an LED update.
        public static int relayStates = 0;

        public static int[] analogValues = new int[32];

        public static int feedbackRegister = 0;

        public static int maxEmbeddedPort = 13;

        /// <summary>
        /// Amount added to a part's timer accumulators on each evaluation by DELAYON, DELAYOFF,
        /// TIMER and TIMERCOUNTER; it is compared directly with part.timer, so both must be in the
        /// same unit.
        /// </summary>
        public static int timeElapsedPerStep = 0;

        // for simulator
        public static int lastTick;
        /// <summary>
        /// Environment.TickCount difference measured by the latest StepMainForm; totalTimeElapsed
        /// sums these since Init.
        /// </summary>
        public static int timeElapsed = 0;
        public static int totalTimeElapsed = 0;



        // for MainForm simulation
        public static void Init()
        {
            // Taking the tick count now means the first StepMainForm measures only the time since
            // Init, not the time since the system started.
            CANcreate.Simulator.lastTick = Environment.TickCount;
            totalTimeElapsed = 0;
            firstPass = true;
            // With -1 no day-of-year matches, so the next RECORD after Init always writes a Date
            // line first.
            lastRecordedDay = -1;
        }

        // for DocForm simulation
        public static void SetTouchSimulateRaw(Position position)
        {
            // The visible area is half-open, so X == displayWidth or Y == displayHeight already
            // counts as outside and turns into the no-touch marker.
            if (position.X < 0 || position.Y < 0 || position.X >= design.displayWidth || position.Y >= design.displayHeight)
            {
                touchSimulate = new Position(-1);
                return;
            }


            touchSimulate = position;
        }

        // moving the simulation forward by time
        public static void StepMainForm()
        {
            // TickCount is an int of milliseconds that wraps; the unchecked int subtraction still
            // gives the right interval across a wrap, for example from int.MaxValue - 5 to
            // int.MinValue + 4 gives 10.
            int tickTime = Environment.TickCount;
            timeElapsed = tickTime - lastTick;
            lastTick = tickTime;
            totalTimeElapsed += timeElapsed;


            // CAN software simulator
            Connect.StepSimulator();

            // prevent memory leaks
            while (Connect.receivedMessageList.Count > 100)
                Connect.receivedMessageList.RemoveAt(0);
            // Both lists are capped by removing entries from the front, so when more than 100 are
            // queued only the newest 100 are kept.
            while (Connect.scriptMessageList.Count > 100)
                Connect.scriptMessageList.RemoveAt(0);


            // Clearing this after the first main-form step means only the first pass after Init
            // forces SimulateTable to re-read its file.
            firstPass = false;
        }




        // for DocForm simulation
        public static void StepDocForm()
        {
            // A pending reset re-initialises the simulator; otherwise only the text settings are
            // reset before the parts run.
            if (design.simulatorNeedsReset)
            {
                design.ResetSimulator();
            }
            else
            {
                design.ResetTextSettings();
            }



            // simulate by level, and handle gates early in case modified
            int level;
            // Levels run from 0 up to partList.Count - 1 in ascending order, so a part at level 2
            // sees values written this step by its level-0 and level-1 drivers; every level scans
            // the whole list, so the cost is the number of parts squared.
            for (level = 0; level < design.partList.Count; level++)
            {
                foreach (Part part in design.partList)
                {
                    if (part.isDeleted == false && part.route == level)
                        Simulator.SimulatePart(part);
                }
            }


            // Parts with route -1 run after all levelled parts, so they see this step's outputs;
            // parts whose route is neither -1 nor in 0..Count-1 aren't evaluated here.
            foreach (Part part in design.partList)
            {
                if (part.isDeleted == false && part.route == -1)
                    Simulator.SimulatePart(part);
            }

            // The script's Update handler runs last, after every wire has its value for this step.
            CodeControl.SimulateScript(design, "Update");
        }
        

        /// <summary>
        /// Dispatches on the part name by character, so the name must be non-empty; "AND" plus a
        /// digit (e.g. "AND3") or "OR" plus a digit (e.g. "OR4") selects the n-input gates, and
        /// every other name must match a case exactly.
        /// </summary>
        public static void SimulatePart(Part part)
        {
            String str = part.name;

            if (str[0] == 'A' && str[1] == 'N' && str[2] == 'D' && str[3] >= '0' && str[3] <= '9')
            {
                SimulateAND(part);
            }
            else if (str[0] == 'O' && str[1] == 'R' && str[2] >= '0' && str[2] <= '9')
            {
                SimulateOR(part);
            }
            else switch (str)
            {
                // Source parts have no inputs, so their output is pin 0; other parts number their
                // inputs first and put the output after them.
                case "TRUE": SetWireValue(part, 0, 1); break;
                case "FALSE": SetWireValue(part, 0, 0); break;
                // Any non-zero input counts as true, so NOT of 5 gives 0 and NOT of 0 gives 1.
                case "NOT": SetWireValue(part, 1, (GetWireValue(part, 0) != 0) ? 0 : 1); break;

                case "NAND": SetWireValue(part, 2, (GetWireValue(part, 0) != 0 && GetWireValue(part, 1) != 0) ? 0 : 1); break;
                case "NOR": SetWireValue(part, 2, (GetWireValue(part, 0) == 0 && GetWireValue(part, 1) == 0) ? 1 : 0); break;
                case "XOR": SetWireValue(part, 2, (GetWireValue(part, 0) != GetWireValue(part, 1)) ? 1 : 0); break;


                // Arithmetic is unchecked int math, so results past int range wrap around; for
                // example, INCREMENT of int.MaxValue gives int.MinValue.
                case "INCREMENT": SetWireValue(part, 1, GetWireValue(part, 0) + 1); break;
                case "DECREMENT": SetWireValue(part, 1, GetWireValue(part, 0) - 1); break;
                case "ADD": SetWireValue(part, 2, GetWireValue(part, 0) + GetWireValue(part, 1)); break;
                case "SUBTRACT": SetWireValue(part, 2, GetWireValue(part, 0) - GetWireValue(part, 1)); break;
                case "MULTIPLY": SetWireValue(part, 2, GetWireValue(part, 0) * GetWireValue(part, 1)); break;
                // Math.Pow works in double and the cast truncates toward zero, so 2 to the power
                // -1 gives 0.5, which becomes 0, and 3 to the power 2 gives 9.
                case "POWER": SetWireValue(part, 2, (int)Math.Pow((double)GetWireValue(part, 0),
                                                    (double)GetWireValue(part, 1))); break;
                case "ABSVAL": SetWireValue(part, 1, Math.Abs(GetWireValue(part, 0))); break;
                case "DIVIDE":
                    {
                        int temp = GetWireValue(part, 0);
                        int divisor = GetWireValue(part, 1);

                        // A zero divisor yields 0 instead of throwing; otherwise C# division
                        // truncates toward zero, so -7 / 2 gives -3.
                        temp = (divisor != 0) ? (temp / divisor) : 0;

                        SetWireValue(part, 2, temp);
                        break;
                    }

                case "MODULUS":
                    {
                        int temp = GetWireValue(part, 0);
                        int divisor = GetWireValue(part, 1);

                        // A zero divisor yields 0; the remainder takes the sign of the dividend,
                        // so -7 % 2 gives -1 and 7 % -2 gives 1.
                        temp = (divisor != 0) ? (temp % divisor) : 0;

                        SetWireValue(part, 2, temp);
                        break;
                    }


                case "BITAND": SetWireValue(part, 2, GetWireValue(part, 0) & GetWireValue(part, 1)); break;
                case "BITOR": SetWireValue(part, 2, GetWireValue(part, 0) | GetWireValue(part, 1)); break;
                case "BITXOR": SetWireValue(part, 2, GetWireValue(part, 0) ^ GetWireValue(part, 1)); break;

                case "DELAYON": SimulateDelayOn(part); break;
                case "DELAYOFF": SimulateDelayOff(part); break;
                case "TIMER": SimulateTimer(part); break;


                case "ENCODE": SimulateEncode(part); break;
                case "DECODE": SimulateDecode(part); break;
                case "TOBYTE": SimulateToByte(part); break;
                case "TOBITS": SimulateToBits(part); break;



                case "CLOCK": SimulateClock(part); break;
                case "CALENDAR": SimulateCalendar(part); break;

                case "AVERAGE": SimulateAverage(part); break;


                case "BUFFER": SimulateBuffer(part); break;
                case "DELAYCYCLE": SimulateDelayCycle(part); break;

                case "MEMORY": SimulateMemory(part); break;
                case "MEMORYINDEX": SimulateMemoryIndex(part); break;

                case "TABLE": SimulateTable(part); break;
                case "ERASE": SimulateErase(part); break;
                case "WRITETEXT": SimulateWriteText(part); break;
                case "WRITEFORMAT": SimulateWriteFormat(part); break;
                case "RECORD": SimulateRecord(part); break;

                case "PAGE":
                    {
                        int newPage = GetWireValue(part, 0);
                        // Page numbers of 0 or below are ignored; a different positive number
                        // switches the page, blocks touch and sets pageChanged.
                        if (newPage > 0)
                        {
                            if (design.simulatePage != newPage)
                                disableTouch = true;

                            if (design.simulatePage != newPage)
                            {
                                design.pageChanged = true;
                                design.simulatePage = newPage;
                            }
                        }
                        break;
                    }


                case "MUX":
                    // Select pin 0 picks input 1 when it is zero and input 2 otherwise; the result
                    // goes to pin 3.
                    if (GetWireValue(part, 0) == 0)
                        SetWireValue(part, 3, GetWireValue(part, 1));
                    else
                        SetWireValue(part, 3, GetWireValue(part, 2));
                    break;

                // Writes the part's configured constant to its single output every step.
                case "CONSTANT": SetWireValue(part, 0, part.constant); break;

                case "COUNTER": SimulateCounter(part); break;
                case "TIMERCOUNTER": SimulateTimerCounter(part); break;


                case "GREATER": SetWireValue(part, 2, (GetWireValue(part, 0) > GetWireValue(part, 1)) ? 1 : 0); break;
                case "GREATEREQUAL": SetWireValue(part, 2, (GetWireValue(part, 0) >= GetWireValue(part, 1)) ? 1 : 0); break;
                case "LESS": SetWireValue(part, 2, (GetWireValue(part, 0) < GetWireValue(part, 1)) ? 1 : 0); break;
                case "LESSEQUAL": SetWireValue(part, 2, (GetWireValue(part, 0) <= GetWireValue(part, 1)) ? 1 : 0); break;
                case "EQUAL": SetWireValue(part, 2, (GetWireValue(part, 0) == GetWireValue(part, 1)) ? 1 : 0); break;
                case "NOTEQUAL": SetWireValue(part, 2, (GetWireValue(part, 0) != GetWireValue(part, 1)) ? 1 : 0); break;
                // setreset leaves the memory unchanged if the inputs are both zero
                case "SETRESET":
                    {
                        // Reset is written after set, so when both inputs are non-zero the output
                        // ends as 0.
                        if (GetWireValue(part, 0) != 0)
                            SetWireValue(part, 2, 1);
                        if (GetWireValue(part, 1) != 0)
                            SetWireValue(part, 2, 0);
                        break;
                    }

                case "PULSE":
                    {
                        int event1 = GetWireValue(part, 0);
                        // Memory holds last step's input, so the output is 1 only in the step
                        // where the input goes from 0 to non-zero; inputs 0, 1, 1, 0 give 0, 1, 0,
                        // 0.
                        if (event1 != 0 && part.memory == 0)
                            SetWireValue(part, 1, 1);
                        else
                            SetWireValue(part, 1, 0);
                        part.memory = event1;
                        break;
                    }
                // memory is the internal rising edge detector
                // memory bit 0 represents the clock value
                // memory bit 1 represents if the output is toggled.
                case "TOGGLE":
                    {
                        int event1 = GetWireValue(part, 0);
                        // Trace from memory 0: input 1 flips bit 1, giving output 1 and memory 3;
                        // the held input causes no flip; input 0 makes memory 2; the next input 1
                        // flips back to output 0.
                        if (event1 != 0 && (part.memory & 1) == 0)
                            part.memory = part.memory ^ 2;
                        SetWireValue(part, 1, ((part.memory & 2) == 0) ? 0 : 1);
                        if (event1 != 0)
                            part.memory |= 1;
                        else
                            part.memory &= 0xfe;
                        break;
                    }
                case "TOUCH": SimulateTouch(part); break;
                case "TOUCHCAPTURE": SimulateTouchCapture(part); break;


                // CAN Communications blocks
                case "CANRX": SimulateCanReceive(part); break;
                // The two CAN receive and transmit variants share one routine, which reads the
                // name again to choose port 1 or 2.
                case "CANRX2": SimulateCanReceive(part); break;
   

                case "CANTX": SimulateCanTransmit(part); break;
                case "CANTX2": SimulateCanTransmit(part); break;

                case "BYTETOINT": SimulateByteToInt(part); break;
                case "INTTOBYTE": SimulateIntToByte(part); break;




                // Display Blocks
                case "BITMAP": SimulateBitmap(part); break;
                // Sprites use the same enable-only routine as bitmaps.
                case "SPRITE": SimulateBitmap(part); break;
                case "CLEAR": SimulateClear(part); break;

                case "VALUE": SimulateValue(part); break;
                case "NEEDLE": SimulateNeedle(part); break;
                case "PROGRESS": SimulateProgress(part); break;
                case "TEXT": SimulateText(part); break;
                case "BACKGROUND": SimulateBackground(part); break;


                case "CANCHANGE": SimulateCanChange(part); break;
                case "VERSION": SimulateVersion(part); break;
                case "NOTIFY": SimulateNotify(part); break;
                // Names that match no case leave their output wires unchanged.
                default:
                    break;
            }
        }


        /// <summary>
        /// The digit after "AND" gives the number of inputs; after the loop i equals that count, so
        /// the output pin is the one after the inputs: "AND3" reads pins 0 to 2 and writes pin 3.
        /// "AND0" writes 1 to pin 0.
        /// </summary>
        public static void SimulateAND(Part part)
        {
            String str = part.name;
            int pinCount = str[3] - '0';

            int i;
            int result = 1;
            for (i = 0; i < pinCount; i++)
            {
                if (GetWireValue(part, i) == 0)
                    result = 0;
            }

            SetWireValue(part, i, result);
        }

        /// <summary>
        /// This is the OR form of SimulateAND: "OR4" reads pins 0 to 3 and writes pin 4; the result
        /// is 1 when any input is non-zero.
        /// </summary>
        public static void SimulateOR(Part part)
        {
            String str = part.name;
            int pinCount = str[2] - '0';

            int i;
            int result = 0;
            for (i = 0; i < pinCount; i++)
            {
                if (GetWireValue(part, i) != 0)
                    result = 1;
            }

            SetWireValue(part, i, result);
        }


        /// <summary>
        /// The input must stay on for the timer period; for example, with timer 500 and step 100,
        /// the output turns to 1 on the fifth consecutive step. Until then the else branch writes
        /// nothing, so the output keeps the 0 written by the last reset.
        /// </summary>
        public static void SimulateDelayOn(Part part)
        {
            if (GetWireValue(part, 0) == 0)
            {
                part.memory = 0;
                SetWireValue(part, 1, 0);
            }
            else
            {
                part.memory += timeElapsedPerStep;
                if (part.memory >= part.timer)
                    SetWireValue(part, 1, 1);
            }
        }


        /// <summary>
        /// Free-running pulse generator: the remainder is kept after subtracting timer, so the
        /// average period stays exact. For example, timer 250 and step 100 fire at 300 with 50 left
        /// over. At most one pulse is output per step.
        /// </summary>
        public static void SimulateTimer(Part part)
        {
            part.timerMemory += timeElapsedPerStep;


            if (part.timerMemory >= part.timer)
            {
                part.timerMemory -= part.timer;
                SetWireValue(part, 0, 1);
            }
            else
                SetWireValue(part, 0, 0);

        }




        /// <summary>
        /// This mirrors DelayOn: a non-zero input sets the output to 1 at once, and the output
        /// drops to 0 only after the input has been 0 long enough for the accumulator to reach
        /// timer.
        /// </summary>
        public static void SimulateDelayOff(Part part)
        {
            if (GetWireValue(part, 0) != 0)
            {
                part.memory = 0;
                SetWireValue(part, 1, 1);
            }
            else
            {
                part.memory += timeElapsedPerStep;
                if (part.memory >= part.timer)
                    SetWireValue(part, 1, 0);
            }
        }


        /// <summary>
        /// An unconnected pin discards the value. An inverted pin stores 1 - value, which swaps 0
        /// and 1 but turns other numbers into odd values, such as 5 becoming -4. Because
        /// GetWireValue inverts as well, a value written and read back through the same pin comes
        /// back unchanged.
        /// </summary>
        public static void SetWireValue(Part part, int pin, int value)
        {
            if (part.pinList[pin].connectedWire != null)
            {
                if (part.pinList[pin].isInverted)
                    value = 1 - value;

                part.pinList[pin].connectedWire.simulatorValue = value;
            }
        }

        /// <summary>
        /// An unconnected input reads 0 even when the pin is marked inverted, because the inversion
        /// is applied only to a real wire value.
        /// </summary>
        public static int GetWireValue(Part part, int pin)
        {
            if (part.pinList[pin].connectedWire == null)
                return 0;

            int val = part.pinList[pin].connectedWire.simulatorValue;

            if (part.pinList[pin].isInverted)
                val = 1 - val;

            return val;
        }


        public static void SimulateTouch(Part part)
        {
            // A drawPage of 0 isn't tied to the current page. Otherwise the part only responds on
            // its own page. The hit test includes the left and top edges and excludes right and
            // bottom, so X == draw.X + width misses.
            if (part.drawPage != 0 && part.drawPage != design.simulatePage)
                SetWireValue(part, 0, 0);
            else if (Simulator.disableTouch)
                SetWireValue(part, 0, 0);
            else if (touchSimulate.X >= part.draw.X && touchSimulate.Y >= part.draw.Y
              && touchSimulate.X < part.draw.X + part.width && touchSimulate.Y < part.draw.Y + part.height)
                SetWireValue(part, 0, 1);
            else
                SetWireValue(part, 0, 0);

        }

        /// <summary>
        /// The output pulses on release. The press must begin inside the part, which sets memory to
        /// 1. Lifting the finger while memory is still 1 makes the output 1 for that one step.
        /// </summary>
        public static void SimulateTouchCapture(Part part)
        {
            if (part.drawPage != 0 && part.drawPage != design.simulatePage)
                SetWireValue(part, 0, 0);
            else if (Simulator.disableTouch)
                SetWireValue(part, 0, 0);
            else
            {
                bool inside = false;
                // The X coordinate alone decides presence, matching the (-1, -1) no-touch marker.
                bool occupied = (touchSimulate.X != -1);

                // memoryBool is last step's presence, so rising is true only in the first step of
                // a new touch.
                bool rising = (occupied && part.memoryBool == false);

                if (occupied)
                {
                    if (touchSimulate.X >= part.draw.X && touchSimulate.Y >= part.draw.Y
                      && touchSimulate.X < part.draw.X + part.width && touchSimulate.Y < part.draw.Y + part.height)
                        inside = true;
                }
                if (rising && inside)
                {
                    part.memory = 1;
                    SetWireValue(part, 0, 0);
                }
                else if (part.memory == 1 && !occupied)
                {
                    SetWireValue(part, 0, 1);
                }

                else
                    SetWireValue(part, 0, 0);


                // Clearing whenever the point isn't inside cancels a press dragged off the part.
                // Because a release is also not inside, this also ends the release pulse after one
                // step.
                if (!inside)
                    part.memory = 0;



                part.memoryBool = occupied;
            }

        }



        public static void SimulateEncode(Part part)
        {
            // Later pins overwrite earlier ones, so the highest active input among pins 0 to 9
            // decides pin 10; if none is active, pin 10 is left unchanged.
            for (int newValue = 0; newValue < 10; newValue++)
            {
                if (GetWireValue(part, newValue) != 0)
                    SetWireValue(part, 10, newValue);
            }
        }


        public static void SimulateDecode(Part part)
        {
            int i;
            int number = GetWireValue(part, 0);
            // One-hot output on pins 1 to 10; a number outside 0..9, such as 12 or -1, sets them
            // all to 0.
            for (i = 0; i < 10; i++)
                SetWireValue(part, 1 + i, (number == i) ? 1 : 0);
        }

        public static void SimulateToByte(Part part)
        {
            int i;
            int value = 0;
            // Input pin i becomes bit i, so pins 0 and 3 non-zero give 1 + 8 = 9 on pin 8.
            for (i = 0; i < 8; i++)
            {
                if (GetWireValue(part, i) != 0)
                    value |= (1 << i);
            }

            SetWireValue(part, 8, value);
        }

        public static void SimulateToBits(Part part)
        {
            int i;
            int value = GetWireValue(part, 0);
            // Only the low eight bits are spread over pins 1 to 8; 0x105 sets pins 1 and 3, and
            // bit 8 is dropped.
            for (i = 0; i < 8; i++)
                SetWireValue(part, 1 + i, ((value & (1 << i)) == 0) ? 0 : 1);
        }





        /// <summary>
        /// latchMemory bit 0 holds last step's pin 0 and bit 1 holds last step's pin 1, so each
        /// input counts once per 0-to-non-zero edge: pin 0 increments and pin 1 decrements. Load
        /// (pin 3 taking pin 4) runs after counting and reset (pin 2) runs last, so reset wins.
        /// </summary>
        public static void SimulateCounter(Part part)
        {
            bool clockPresent = (GetWireValue(part, 0) != 0);
            bool memoryClockPresent = ((part.latchMemory & 1) != 0);

            bool upPresent = (GetWireValue(part, 1) != 0);
            bool memoryUpPresent = ((part.latchMemory & 2) != 0);

            if (clockPresent && !memoryClockPresent)
                part.memory++;
            if (upPresent && !memoryUpPresent)
                part.memory--;


            if (GetWireValue(part, 3) != 0) // LOAD?
                part.memory = GetWireValue(part, 4);

            if (GetWireValue(part, 2) != 0) // RESET?
                part.memory = 0;


            // A constant of 0 leaves the count unbounded. Otherwise disableOverflow clamps to
            // 0..constant, and without it, with constant 9, 10 wraps to 0 and -1 wraps to 9.
            if (part.constant != 0) // Count by?
            {
                if (part.disableOverflow)
                {
                    if (part.memory > part.constant)
                        part.memory = part.constant;
                    if (part.memory < 0)
                        part.memory = 0;
                }
                else
                {
                    if (part.memory > part.constant) // wrap around
                        part.memory = 0;
                    if (part.memory < 0)
                        part.memory = part.constant;
                }

            }


            SetWireValue(part, 5, part.memory);

            // Edge bits are saved after the output is written, so the next step compares against
            // this step's inputs.
            if (clockPresent)
                part.latchMemory |= 1;
            else
                part.latchMemory &= ~((uint)1);


            if (upPresent)
                part.latchMemory |= 2;
            else
                part.latchMemory &= ~((uint)2);


        }


        /// <summary>
        /// Adds every whole period that has passed; for example, timer 100 with 250 accumulated
        /// adds 2 and keeps 50. A timer of 0 never counts. Load (pin 1 taking pin 2) runs before
        /// START on pin 0, so START's reset to 0 wins.
        /// </summary>
        public static void SimulateTimerCounter(Part part)
        {
            part.timerMemory += timeElapsedPerStep;


            if (part.timerMemory >= part.timer && part.timer != 0)
            {
                int count = part.timerMemory / part.timer;

                part.memory += count;
                part.timerMemory -= count * part.timer;
            }

            if (GetWireValue(part, 1) != 0) // LOAD?
                part.memory = GetWireValue(part, 2);

            if (GetWireValue(part, 0) != 0) // START?
                part.memory = 0;


            if (part.constant != 0) // Count by?
            {
                if (part.disableOverflow)
                {
                    if (part.memory > part.constant)
                        part.memory = part.constant;
                    if (part.memory < 0)
                        part.memory = 0;
                }
                else
                {
                    // Wrapping shifts by constant + 1, so with constant 9 a count of 11 becomes 1
                    // and -2 becomes 8.
                    if (part.memory > part.constant) // wrap around
                        part.memory -= part.constant + 1;
                    if (part.memory < 0)
                        part.memory += part.constant + 1;
                }

            }

            SetWireValue(part, 3, part.memory);
        }






        public static void SimulateClock(Part part)
        {
            // Local wall-clock time in 24-hour form: hour 0..23, minute and second 0..59.
            DateTime now = DateTime.Now;
            SetWireValue(part, 0, now.Hour);
            SetWireValue(part, 1, now.Minute);
            SetWireValue(part, 2, now.Second);
        }


        public static void SimulateCalendar(Part part)
        {
            // Local date: month 1..12, day 1..31 and four-digit year on pins 0, 1 and 2.
            DateTime now = DateTime.Now;
            SetWireValue(part, 0, now.Month);
            SetWireValue(part, 1, now.Day);
            SetWireValue(part, 2, now.Year);
        }



        /// <summary>
        /// memory holds a running sum scaled by 2^constant. The output is that sum shifted back
        /// down, taken before the new sample is added. With constant 2 and a steady input of 8,
        /// memory goes 8, 14, 18.5 as an integer, and so on toward 32, and the output settles at 8.
        /// </summary>
        public static void SimulateAverage(Part part)
        {
            int newValue = GetWireValue(part, 0);
            int remove = part.memory >> part.constant;
            part.memory -= remove;
            part.memory += newValue;

            SetWireValue(part, 1, remove);
        }

        public static void SimulateBuffer(Part part)
        {
            // While pin 1 is non-zero, pin 0 is copied to pin 2; otherwise pin 2 holds whatever it
            // last had.
            if (GetWireValue(part, 1) != 0)
                SetWireValue(part, 2, GetWireValue(part, 0));
        }

        public static void SimulateDelayCycle(Part part)
        {
            // The output is last step's input, normalised to 0 or 1, so a change on pin 0 appears
            // one step later.
            SetWireValue(part, 1, part.memory);
            if (GetWireValue(part, 0) != 0)
                part.memory = 1;
            else
                part.memory = 0;
        }

        public static void SimulateMemory(Part part)
        {
            // Slot number from the part's constant, clamped so -3 becomes 0 and 400 becomes 255;
            // parts sharing a slot share one value in design.simulateMemory.
            int index = part.constant;
            if (index < 0) index = 0;
            if (index >= CANcreate.Simulator.maxMemory) index = CANcreate.Simulator.maxMemory - 1;

            int clock = GetWireValue(part, 1);
            // Stores pin 0 only on the clock's 0-to-non-zero edge, with part.memory holding last
            // step's clock; the output is read after the store, so the new value appears the same
            // step.
            if (clock != 0 && part.memory == 0)
                design.simulateMemory[index] = GetWireValue(part, 0);

            SetWireValue(part, 2, design.simulateMemory[index]);
            part.memory = clock;
        }

        public static void SimulateMemoryIndex(Part part)
        {
            // Like SimulateMemory, but the slot comes from pin 2 each step and is clamped into
            // 0..255.
            int index = GetWireValue(part, 2);
            if (index < 0) index = 0;
            if (index >= CANcreate.Simulator.maxMemory) index = CANcreate.Simulator.maxMemory - 1;

            int clock = GetWireValue(part, 1);
            if (clock != 0 && part.memory == 0)
                design.simulateMemory[index] = GetWireValue(part, 0);

            SetWireValue(part, 3, design.simulateMemory[index]);
            part.memory = clock;
        }



        public static void SimulateCanReceive(Part part)
        {
            // The flag is cleared first, so it reads 1 only in a step where at least one matching
            // message was consumed.
            SetWireValue(part, 0, 0);

            int port = 1;

            if (part.name == "CANRX2")
                port = 2;


            // check for incoming messages matching the CAN ID.
            int i;
            for (i = 0; i < Connect.receivedMessageList.Count; i++)
            {
                TCLightMsg msg = Connect.receivedMessageList[i];
                if (msg.Port != port) continue;
                // Only the bits set in canMask must match; for example, mask 0x7F0 with canID
                // 0x120 accepts IDs 0x120 to 0x12F.
                if ((msg.ID & part.canMask) == (part.canID & part.canMask))
                {
                    // Length is clamped to 0..8. Data pins past the length keep their earlier
                    // values, and when several messages match, the last one's bytes remain on the
                    // pins.
                    int length = msg.Len;
                    if (length < 0)
                        length = 0;
                    if (length > 8)
                        length = 8;

                    SetWireValue(part, 0, 1);

                    int j;
                    for (j = 0; j < length; j++)
                        SetWireValue(part, 1 + j, msg.Data[j]);


                    // Matching messages are consumed. Stepping i back keeps the loop from skipping
                    // the entry that moved into the removed slot.
                    Connect.receivedMessageList.RemoveAt(i);
                    i--;
                }
            }



        }


        public static void SimulateCanTransmit(Part part)
        {
            // A message is sent on every step that pin 0 is non-zero, not just on its edge.
            if (GetWireValue(part, 0) == 0)
                return;


            int length = 8;
            int port = 1;


            if (part.name == "CANTX2")
                port = 2;


            byte[] data = new byte[8];

            int i;
            // All eight data pins are sent, each cut to its low byte, so 300 is sent as 44.
            for (i = 0; i < length; i++)
                data[i] = (byte)(GetWireValue(part, 1 + i));

            TransmitCANMessage(port, part.canID, length, data);
        }

        // This returns true if the message was sent, either through the CAN connection or the software simulator
        public static bool TransmitCANMessage(int port, UInt32 ID, int bytes, byte[] data)
        {
            // When a CAN connection is active the result comes from it; otherwise the message goes
            // to the message form as a transmitted extended-ID message, and false is returned only
            // when neither exists.
            if (Connect.active)
            {
                return Connect.TransmitMessage( port, ID, bytes, data);
            }

            // Here for software simulation.
            if (Global.messageForm != null)
            {
                TCLightMsg msg = new TCLightMsg();
                msg.MsgType = Peak.Can.Basic.TPCANMessageType.PCAN_MESSAGE_EXTENDED;
                msg.ID = ID;
                // The byte count is capped at the message buffer length; data must hold at least
                // that many bytes.
                bytes = Math.Min(bytes, msg.Data.Length);
                msg.Len = (byte)bytes;
                for (int i = 0; i < bytes; i++)
                    msg.Data[i] = data[i];

                MessageSource src;
                // Ports 2, 3, 10 and 11 have their own sources; any other port, including 1, is
                // reported as Design1.
                switch (port)
                {
                    case 2: src = MessageSource.Design2; break;
                    case 3: src = MessageSource.Design3; break;
                    case 10: src = MessageSource.Wifi; break;
                    case 11: src = MessageSource.Bluetooth; break;
                    default: src = MessageSource.Design1; break;
                }
                Global.messageForm.AddTransmitMessage(msg, src);
                
                return true;
            }

            return false;
        }


        /// <summary>
        /// The file holds "x y" or "x,y" rows with rising x. The output is linearly interpolated
        /// for the input: rows (0,0) and (10,100) give 40 for input 4. An input below the first x
        /// gives the first y, and an input above the last x gives the last y.
        /// </summary>
        public static void SimulateTable(Part part)
        {
            string path = GetSimulateDirectory() + "\\" + part.filename;

            FileStream fileStream = null;
            TextReader reader = null;


            try
            {
                if (File.Exists(path))
                {
                    fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
                    reader = new StreamReader(fileStream);
                }
            }
            catch
            {
                // Any failure opening the file falls through to the pass-through below, where the
                // output simply copies the input.
                fileStream = null;
            }
            if (fileStream == null)
            {
                SetWireValue(part, 1, GetWireValue(part, 0));
                return;
            }

            int index = GetWireValue(part, 0);
            int memoryIndex = part.memory;
            // The index is stored before the early return, so an unchanged input skips the file
            // read except on the first pass after Init.
            part.memory = index;



            if (memoryIndex == index && !firstPass)
            {
                reader.Close();
                fileStream.Close();
                return;
            }

            int i = index;
            int x1 = -1;
            int y1 = -1;
            int x2 = -1;
            // Starting y2 at the input means an empty file outputs the input unchanged.
            int y2 = index;
            bool locate = false;



            String line;
            char[] separators = new char[2];
            separators[0] = ' ';
            separators[1] = ',';
            for (; ; )
            {
                // Read data from the file.  Leave the loop if end of file (null return)
                // is reached or if any error occurs.
                try
                {
                    line = reader.ReadLine();
                    if (line == null)
                        break;

                    String[] words = line.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                    x2 = int.Parse(words[0]);
                    y2 = int.Parse(words[1]);
                }
                catch
                {
                    // A row that can't be parsed ends the search, and the last good row's y is
                    // used.
                    break;
                }



                if (index <= x2)
                {
                    if (x1 == -1)
                    {
                        i = y2;
                        locate = true;
                        break;
                    }

                    // Integer math, multiplied before dividing, so rounding is toward zero: rows
                    // (0,0) and (3,10) give 3 for input 1, not 3.33.
                    i = ((index - x1) * (y2 - y1)) / (x2 - x1) + y1;
                    locate = true;
                    break;
                }

                x1 = x2;
                y1 = y2;
            }

            if (!locate)
                i = y2;

            reader.Close();
            fileStream.Close();

            SetWireValue(part, 1, i);

        }


        public static void SimulateErase(Part part)
        {
            int newValue = GetWireValue(part, 0);

            // Only a 0-to-non-zero edge on pin 0 gets past this; memory always records the current
            // input for the next step.
            if (newValue == 0 || part.memory != 0)
            {
                part.memory = newValue;
                return;
            }
            part.memory = newValue;

            string path = GetSimulateDirectory() + "\\" + part.filename;
            FileStream fileStream = null;

            try
            {
                // FileMode.Create truncates an existing file to empty or creates it; failures are
                // ignored.
                fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
                fileStream.Close();
            }
            catch
            {

            }
        }


        public static void SimulateWriteText(Part part)
        {
            int newValue = GetWireValue(part, 0);

            // Same edge test as SimulateErase: the text is appended once per rising edge of pin 0.
            if (newValue == 0 || part.memory != 0)
            {
                part.memory = newValue;
                return;
            }
            part.memory = newValue;

            string path = GetSimulateDirectory() + "\\" + part.filename;
            FileStream fileStream = null;
            TextWriter writer = null;

            try
            {
                // Append mode creates the file if needed. No line break is added here, and write
                // errors are ignored.
                fileStream = new FileStream(path, FileMode.Append, FileAccess.Write);
                writer = new StreamWriter(fileStream);
                writer.Write(Legacy.Format(part.customText));
                writer.Close();
                fileStream.Close();
            }
            catch
            {
            }
        }

        public static void SimulateWriteFormat(Part part)
        {
            int newValue = GetWireValue(part, 0);

            if (newValue == 0 || part.memory != 0)
            {
                part.memory = newValue;
                return;
            }
            part.memory = newValue;

            string path = GetSimulateDirectory() + "\\" + part.filename;
            FileStream fileStream = null;
            TextWriter writer = null;

            try
            {
                fileStream = new FileStream(path, FileMode.Append, FileAccess.Write);
                writer = new StreamWriter(fileStream);
                // Pins 1 to 4 are passed to Legacy.Format with the custom text, and the result is
                // appended.
                string str = Legacy.Format(part.customText, GetWireValue(part, 1), GetWireValue(part, 2), GetWireValue(part, 3), GetWireValue(part, 4));
                writer.Write(str);
                writer.Close();
                fileStream.Close();
            }
            catch
            {
            }
        }



        /// <summary>
        /// Every file part uses the Disk folder under the user root. Creation errors are ignored
        /// and the path is still returned, so the callers' own try blocks deal with failures.
        /// </summary>
        public static string GetSimulateDirectory()
        {
            string path = Library.rootUserFolder + "\\Disk";
            try
            {
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
            }
            catch
            {
            }
            return path;
        }



        public static void SimulateRecord(Part part)
        {

            int newValue = GetWireValue(part, 0);
            int recordValue = GetWireValue(part, 1);

            // Recording happens on the 0-to-non-zero edge of pin 1; the value written comes from
            // pin 0.
            if (recordValue == 0 || part.memory != 0)
            {
                part.memory = recordValue;
                return;
            }
            part.memory = recordValue;



            // for now all simulate drive files are located at "User\Disk"
            string path = GetSimulateDirectory() + "\\RECORD.CSV";

            FileStream fileStream = null;
            TextWriter writer = null;

            try
            {
                fileStream = new FileStream(path, FileMode.Append, FileAccess.Write);
                writer = new StreamWriter(fileStream);


                // we are going to insert dates into the file


                // here is our naming scheme.  eg.
                // "Tirepressure2,12:00:00,2011/12/12,1.04"
                // " string      ,time    ,mm/dd/yy  ,new Value"

                DateTime time = DateTime.Now;
                // Minutes and seconds are zero-padded but the hour isn't, so five past nine in the
                // morning, seven seconds in, reads 9:05:07.
                string timeStr = string.Format("{0}:{1:00}:{2:00}", time.Hour, time.Minute, time.Second);

                string line;

                // this records the date before recording the first time of the day.
                if (time.DayOfYear != lastRecordedDay)
                {
                    lastRecordedDay = time.DayOfYear;
                    line = string.Format("Date,{0},{1}-{2}-{3}\n",
                                   timeStr, time.Month, time.Day, time.Year);

                    writer.Write(line);
                }

                // Now we are recording the value.
                line = string.Format("{0},{1},{2}\n", part.customText, timeStr, newValue);
                writer.Write(line);


                writer.Close();
                fileStream.Close();
            }
            catch (Exception e)
            {
                // Unlike the other file writers, a failure here is shown to the user in a message
                // box.
                MessageBox.Show(e.Message);
            }



        }





        public static void SimulateByteToInt(Part part)
        {
            // Pins 0 to 3 are bytes from least to most significant: 0x78, 0x56, 0x34, 0x12 give
            // 0x12345678. A top byte of 0x80 or more gives a negative int.
            uint lsb = (uint)(GetWireValue(part, 0) & 0xff);
            uint lsb2 = (uint)((GetWireValue(part, 1) & 0xff) << 8);
            uint lsb3 = (uint)((GetWireValue(part, 2) & 0xff) << 16);
            uint msb = (uint)((GetWireValue(part, 3) & 0xff) << 24);

            uint value = msb | lsb3 | lsb2 | lsb;

            SetWireValue(part, 4, (int)value);
        }


        public static void SimulateIntToByte(Part part)
        {
            // The reverse of ByteToInt: the int is split into bytes with the low byte on pin 1, so
            // -1 gives 255 on all four pins.
            uint value = (uint)GetWireValue(part, 0);

            uint v0 = value & 0xff;
            uint v1 = (value & 0xff00) >> 8;
            uint v2 = (value & 0xff0000) >> 16;
            uint v3 = (value & 0xff000000) >> 24;

            SetWireValue(part, 1, (int)v0);
            SetWireValue(part, 2, (int)v1);
            SetWireValue(part, 3, (int)v2);
            SetWireValue(part, 4, (int)v3);
        }


        public static void SimulateCanChange(Part part)
        {
            // Pins 1 to 8 are the current bytes and pins 10 to 17 the last copies. A non-zero pin
            // 0 or any difference raises the flag on pin 9. The copies are then refreshed, so
            // unchanged bytes trigger only once.
            int trig = 0;
            if (GetWireValue(part, 0) != 0)
                trig = 1;

            int i;

            for (i = 0; i < 8; i++)
                if (GetWireValue(part, 1 + i) != GetWireValue(part, 10 + i))
                    trig = 1;

            if (trig != 0)
            {
                for (i = 0; i < 8; i++)
                    SetWireValue(part, 10 + i, GetWireValue(part, 1 + i));
            }

            SetWireValue(part, 9, trig);
        }

        /// <summary>
        /// Takes the first queued script message for the port, removes it and copies its Len bytes
        /// into data, which must be large enough. Only one message is taken per call; with none, it
        /// returns false with ID and bytes set to 0.
        /// </summary>
        public static bool ReceiveCANMessage(int port, out UInt32 ID, out int bytes, byte[] data)
        {

            // check for incoming messages matching the port.
            for (int i = 0; i < Connect.scriptMessageList.Count; i++)
            {
                TCLightMsg msg = Connect.scriptMessageList[i];
                if (msg.Port == port)
                {
                    Connect.scriptMessageList.RemoveAt(i);
                    ID = msg.ID;
                    bytes = msg.Len;
                    port = msg.Port;

                    for (int j = 0; j < bytes; j++)
                        data[j] = msg.Data[j];

                    return true;
                }
            }
            ID = 0;
            bytes = 0;
            port = 1;
            return false;

        }




        /// <summary>
        /// Display parts only record whether they are enabled; drawing uses simulatorEnable
        /// elsewhere.
        /// </summary>
        public static void SimulateBitmap(Part part)
        {
            part.simulatorEnable = (GetWireValue(part, 0) != 0);
        }

        public static void SimulateSprite(Part part)
        {
            part.simulatorEnable = (GetWireValue(part, 0) != 0);
        }

        public static void SimulateClear(Part part)
        {
            part.simulatorEnable = (GetWireValue(part, 0) != 0);
        }


        public static void SimulateText(Part part)
        {
            part.simulatorEnable = (GetWireValue(part, 0) != 0);
        }

        public static void SimulateBackground(Part part)
        {
            part.simulatorEnable = (GetWireValue(part, 0) != 0);
        }



        /// <summary>
        /// Value, needle and progress parts take the displayed value from pin 0 and the enable from
        /// pin 1.
        /// </summary>
        public static void SimulateValue(Part part)
        {
            part.simulatorValue = GetWireValue(part, 0);
            part.simulatorEnable = (GetWireValue(part, 1) != 0);
        }

        public static void SimulateNeedle(Part part)
        {
            part.simulatorValue = GetWireValue(part, 0);
            part.simulatorEnable = (GetWireValue(part, 1) != 0);
        }


        public static void SimulateProgress(Part part)
        {
            part.simulatorValue = GetWireValue(part, 0);
            part.simulatorEnable = (GetWireValue(part, 1) != 0);
        }




        public static void SimulateVersion(Part part)
        {
            // Outputs the major and minor numbers of Global.GetVersion on pins 0 and 1.
            Version v = Global.GetVersion();
            SetWireValue(part, 0, v.Major);
            SetWireValue(part, 1, v.Minor);
        }


        public static void SimulateNotify(Part part)
        {
            bool rising = (GetWireValue(part, 0) != 0);

            if (rising)
            rising &= (part.memoryBool == false);

            // memoryBool keeps this step's input so the next step can tell a 0-to-non-zero edge.
            part.memoryBool = (GetWireValue(part, 0) != 0);
        }
    }
}
