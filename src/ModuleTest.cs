/*
 * Defines the steps of a guided module test, run by a ModuleTestForm that owns the CAN link,
 * register access, message log and module description. ModuleTest is the base with do-nothing
 * hooks, and each subclass overrides only the hooks it needs: Init, periodic Update and
 * Update100ms ticks, incoming CAN messages, outgoing control traffic and bytes in a shared PKT
 * control buffer. Each test keeps its own progress in a TestState field plus step counters or
 * bitmasks, and reports isComplete and progressPercent back to the form. The form's Confirm and
 * Override buttons call back into the active test, and an override marks the test passed while
 * setting the overridden flag.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace CANcreate
{
    /// <summary>
    /// Base for every guided test; each virtual member is a no-op or returns a neutral default
    /// (false, or a progress of 0 or 1 derived from isComplete), so a subclass only overrides what
    /// it uses.
    /// </summary>
    class ModuleTest
    {
        protected ModuleTestForm form;

        /// <summary>
        /// Set to true by a subclass's OverrideClicked when the user forces a test to pass instead
        /// of the hardware proving it.
        /// </summary>
        public bool overridden = false;

        public ModuleTest(ModuleTestForm form)
        {
            this.form = form;
        }

        public virtual void Init() { }
        public virtual void Update() { }
        public virtual void Update100ms() { }
        public virtual void ProcessMessage(TCLightMsg msg) { }
        public virtual void TransmitControl() { }
        public virtual void SetPKTControlBytes(byte[] buffer) { }
        public virtual void WaitForBackgroundTest() { }
        public virtual bool enablePKTTests { get { return false; } }
        public virtual bool isComplete { get { return false; } }
        public virtual float progressPercent { get { return isComplete ? 1.0f : 0; } }
        public virtual bool isActiveUserTest { get { return false; } }
        public virtual bool enableConfirmButton { get { return false; } }
        public virtual bool enableOverrideButton { get { return false; } }

        public virtual void ConfirmClicked() { }
        public virtual void OverrideClicked() { }

        public virtual void TestComplete() { }
        public virtual void TestCanceled() { }

        /// <summary>
        /// Reads straight through to the form, so it reflects whatever module description the form
        /// currently holds.
        /// </summary>
        public ModuleInfo moduleInfo { get { return form.moduleInfo; } }

    }

    /// <summary>
    /// Interactive test: the user presses every switch, then, on modules with LEDs, confirms that
    /// the switch LEDs show each colour in the cycle.
    /// </summary>
    class SwitchAndLEDTest : ModuleTest
    {
        /// <summary>
        /// Moves forward only through NextStep, which adds one to the enum value, so the declared
        /// order of TestState members sets the order of the steps.
        /// </summary>
        private TestState state;
        /// <summary>
        /// One flag per switch, set once that switch has been seen pressed and never cleared; sized
        /// in Init from the module's switch count.
        /// </summary>
        private bool[] pressedButtons;
        /// <summary>
        /// Latest switch bitmask from register 20 (bit i is switch i), after optional inversion;
        /// TransmitCycleLEDs also reads it to show held buttons.
        /// </summary>
        private int buttonStatus = 0;
        /// <summary>
        /// Index of the current colour in the LED cycle, 0 to 6; see TransmitCycleLEDs for the
        /// colour of each value.
        /// </summary>
        private int cycleLEDs = 0;
        /// <summary>
        /// Counts Update100ms calls; every tenth call moves cycleLEDs on by one.
        /// </summary>
        private int cycleLEDsDelay = 0;

        public SwitchAndLEDTest(ModuleTestForm form)
            : base(form)
        { }

        public override void Init()
        {
            pressedButtons = new bool[form.moduleInfo.switches];
            SetAllSwitchColor(0, 0, form.ledBrightness, 0); // blue
            // Init sets StartSwitch and NextStep then advances it by one, so the first active step
            // is the member declared after StartSwitch.
            state = TestState.StartSwitch;
            NextStep();
        }

        public override void Update()
        {
            switch (state)
            {
                case TestState.PressButtons:
                    UpdatePressButtons();
                    break;
            }
        }

        public void NextStep() 
        {
            // If the form is no longer running a test, the step is not advanced at all.
            if (!form.InProgress())
                return;

            state = (TestState)(((int)state) + 1);
            switch (state)
            {
                case TestState.PressButtons:
                    if (form.moduleInfo.hasLEDs)
                    {
                        form.AddMessage("All LEDs should currently be off.");
                    }
                    form.AddMessage("Please press all the switch buttons.");
                    if (form.moduleInfo.hasLEDs)
                    {
                        form.AddMessage("Each button's LED will start cycling colors once the button is pressed.");
                    }
                    TransmitCycleLEDs();
                    break;
                case TestState.ConfirmColors:
                    // Modules without LEDs have nothing to confirm, so NextStep is called again at
                    // once to skip past the colour check.
                    if (!form.moduleInfo.hasLEDs)
                    {
                        NextStep();
                    }
                    else
                    {
                        if (form.cycleTestAllColors)
                        {
                            form.AddMessage("Please verify that all LEDs light red, green, blue, white, yellow, cyan, and magenta.");
                        }
                        else
                        {
                            if (form.moduleInfo.whiteLed)
                            {
                                form.AddMessage("Please verify that all LEDs light red, green, blue, and white.");
                            }
                            else
                            {
                                form.AddMessage("Please verify that all LEDs light red, green, and blue.");
                            }
                        }
                        form.AddMessage("Click confirm to continue.");
                    }
                    break;
            }
        }

        /// <summary>
        /// Confirm is offered only while the colour check is showing, which only modules with LEDs
        /// reach.
        /// </summary>
        public override bool enableConfirmButton { get { return form.moduleInfo.hasLEDs && state == TestState.ConfirmColors; } }
        public override bool enableOverrideButton { get { return state == TestState.PressButtons; } }

        public override bool isComplete { get { return state == TestState.EndSwitch; } }
        public override float progressPercent 
        { 
            get
            {
                if (isComplete)
                    return 1.0f;
                int pressedCount = 0;
                for (int i = 0; i < pressedButtons.Length; i++)
                {
                    if (pressedButtons[i])
                        pressedCount++;
                }
                // Dividing by the switch count plus one keeps the bar below full until the test
                // completes, and avoids dividing by zero on a module with no switches; for example
                // 4 switches with 3 pressed give 3/5 = 0.6, and all 4 pressed give 0.8.
                return (float)pressedCount / (pressedButtons.Length + 1);
            } 
        }

        public override void ConfirmClicked()
        {
            switch (state)
            {
                case TestState.ConfirmColors:
                    form.AddLogMessage("LEDs confirmed by user.");
                    NextStep();
                    break;
            }
        }

        /// <summary>
        /// Called on each Update while waiting for presses; it polls the switches, refreshes the
        /// LEDs when the switch state changes, and moves on once every switch has been pressed and
        /// all are released.
        /// </summary>
        private void UpdatePressButtons()
        {
            if (form.moduleInfo == null)
                return;

            int old = buttonStatus;
            buttonStatus = form.ReadRegisterVerify(20);
            // A negative value from ReadRegisterVerify means the read failed, so nothing else is
            // done this tick.
            if (buttonStatus < 0)
                return;
            // When switches read inverted, each of the low bits is flipped and the higher bits are
            // masked off; for example with 3 switches a raw 0b101 becomes 0b010.
            if (Settings.guidedTestInvertSwitches)
            {
                int validMask = 0;
                for (int i = 0; i < form.moduleInfo.switches; i++)
                {
                    buttonStatus = buttonStatus ^ (1 << i);
                    validMask |= 1 << i;
                }
                buttonStatus &= validMask;
            }

            // A change in the pressed set updates the LEDs straight away instead of waiting for
            // the next colour tick, so a held button lights up when it is pressed.
            if (old != buttonStatus)
            {
                old = buttonStatus;
                TransmitCycleLEDs();
            }

            bool allPressed = true;
            for (int i = 0; i < form.moduleInfo.switches; i++)
            {
                bool bit = ((buttonStatus & (1 << i)) != 0);
                if (bit)
                {
                    if (!pressedButtons[i])
                    {
                        form.AddMessage("Button #{0} pressed.", i + 1);
                    }
                    pressedButtons[i] = true;
                }
                if (!pressedButtons[i])
                    allPressed = false;
            }
            // Needing buttonStatus to be 0 as well means the step ends only when the last button
            // has been released, not while it is still held.
            if (allPressed && buttonStatus == 0)
            {
                form.AddLogMessage("All switch buttons have been pressed.");
                NextStep();
            }
        }

        /// <summary>
        /// Writes one colour per switch: a held switch shows only the white channel, a switch that
        /// has been pressed (or any switch during the colour check) shows the current cycle colour,
        /// and the rest are turned off. It stops at the first failed write and leaves the remaining
        /// switches unchanged.
        /// </summary>
        private void TransmitCycleLEDs()
        {
            if (form.moduleInfo == null)
                return;
            int ledLevel = form.ledBrightness;

            for (int i = 0; i < form.moduleInfo.switches; i++)
            {
                if ((buttonStatus & (1 << i)) != 0)
                {
                    if (!SetSwitchColor(i, 0, 0, 0, ledLevel))
                        return;
                }
                else
                {
                    if (pressedButtons[i] || state == TestState.ConfirmColors)
                    {
                        switch (cycleLEDs)
                        {
                            // Cycle values 0 to 6 are red, green, blue, white, red+green,
                            // green+blue and red+blue; Update100ms limits how far the cycle goes.
                            case 0: if (!SetSwitchColor(i, ledLevel, 0, 0, 0)) return; break;
                            case 1: if (!SetSwitchColor(i, 0, ledLevel, 0, 0)) return; break;
                            case 2: if (!SetSwitchColor(i, 0, 0, ledLevel, 0)) return; break;
                            case 3: if (!SetSwitchColor(i, 0, 0, 0, ledLevel)) return; break;
                            case 4: if (!SetSwitchColor(i, ledLevel, ledLevel, 0, 0)) return; break;
                            case 5: if (!SetSwitchColor(i, 0, ledLevel, ledLevel, 0)) return; break;
                            case 6: if (!SetSwitchColor(i, ledLevel, 0, ledLevel, 0)) return; break;
                        }
                    }
                    else
                    {
                        if (!SetSwitchColor(i, 0, 0, 0, 0))
                            return;
                    }
                }
            }
        }

        /// <summary>
        /// On every tenth call the colour cycle moves on, wrapping at 3 colours (RGB), at 4 if the
        /// module has a white LED, or at 7 when all colours are tested; for example with a white
        /// LED the sequence is 0,1,2,3,0.
        /// </summary>
        public override void Update100ms()
        {
            cycleLEDsDelay++;
            if (cycleLEDsDelay >= 10)
            {
                cycleLEDsDelay = 0;
                cycleLEDs++;
                int cycleLEDsMax = form.moduleInfo.whiteLed ? 4 : 3;
                if (form.cycleTestAllColors)
                    cycleLEDsMax = 7;
                if (cycleLEDs >= cycleLEDsMax)
                    cycleLEDs = 0;
                // The colours are sent only in the two steps that show them, so LEDs stay as they
                // are before and after those steps.
                switch (state)
                {
                    case TestState.PressButtons:
                    case TestState.ConfirmColors:
                        TransmitCycleLEDs();
                        break;
                }
                // On modules with a backlight, register 1 is rewritten with 25 on every tenth
                // call.
                if (form.moduleInfo.backlight)
                {
                    //illuminate display
                    form.WriteRegisterVerify(1, 25);
                }
            }
        }

        /// <summary>
        /// Gives up at the first switch whose write fails and returns false, leaving the later
        /// switches unchanged.
        /// </summary>
        public bool SetAllSwitchColor(int red, int green, int blue, int white)
        {
            if (form.moduleInfo == null)
                return false;

            for (int i = 0; i < form.moduleInfo.switches; i++)
            {
                if (!SetSwitchColor(i, red, green, blue, white))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Packs the four channels into one 32-bit word (red in bits 0-7, green 8-15, blue 16-23,
        /// white 24-31) and writes it to every LED register of the switch.
        /// </summary>
        public bool SetSwitchColor(int index, int red, int green, int blue, int white)
        {
            if (form.moduleInfo == null)
                return false;
            int ledsPerSwitch = form.moduleInfo.ledsPerSwitch;
            int extraLedCount = 0;
            // On the PKU1200M, switch 1 writes three more registers than ledsPerSwitch, continuing
            // past the end of its normal block.
            if (form.moduleInfo.module.Equals("PKU1200M", StringComparison.InvariantCultureIgnoreCase) && index == 1)
            {
                extraLedCount = 3;
            }

            uint value = 0;
            // Without a white LED, white is folded into the RGB channels by taking the larger
            // value, so (0,0,0,50) becomes (50,50,50,0) and shows as white-ish.
            if (!form.moduleInfo.whiteLed)
            {
                red = Math.Max(red, white);
                green = Math.Max(green, white);
                blue = Math.Max(blue, white);
                white = 0;
            }
            value = (uint)(red << 0);
            value |= (uint)(green << 8);
            value |= (uint)(blue << 16);
            value |= (uint)(white << 24);

            // The PKU1000 has its own register layout, so it is sent the already packed value and
            // skips the linear layout below.
            if (form.moduleInfo.module.Equals("PKU1000", StringComparison.InvariantCultureIgnoreCase))
            {
                return SetSwitchColorPKU1000(index, value);
            }

            for (int i = 0; i < (ledsPerSwitch + extraLedCount); i++)
            {
                // Switch registers start at 10, one block per switch; for example with 2 LEDs per
                // switch, switch 3 writes registers 16 and 17.
                if (!form.WriteRegisterVerify(10 + (index * ledsPerSwitch) + i, value))
                {
                    return false;
                }
            }
            return true;
        }



        /// <summary>
        /// Maps a PKU1000 switch index to up to three LED offsets from a fixed table, each written
        /// at register 10 plus the offset; switches 8 and 9 use only two LEDs, and indexes outside
        /// 0-9 return false without writing anything.
        /// </summary>
        public bool SetSwitchColorPKU1000(int index, uint value)
        {
            int[] registerIndex = new int[3];
            for(int i = 0; i < 3; i++)
            {
                // -1 marks an unused slot, which the write loop skips; this is how switches 8 and
                // 9 end up with two registers.
                registerIndex[i] = -1;
            }
            switch (index)
            {
                case 0:
                    registerIndex[0] = 1;
                    registerIndex[1] = 2;
                    registerIndex[2] = 3;
                    break;
                case 1:
                    registerIndex[0] = 4;
                    registerIndex[1] = 5;
                    registerIndex[2] = 6;
                    break;
                case 2:
                    registerIndex[0] = 7;
                    registerIndex[1] = 8;
                    registerIndex[2] = 9;
                    break;
                case 3:
                    registerIndex[0] = 10;
                    registerIndex[1] = 11;
                    registerIndex[2] = 12;
                    break;
                case 4:
                    // For example switch 4 maps to offsets 15, 16 and 17, so registers 25, 26 and
                    // 27 are written.
                    registerIndex[0] = 15;
                    registerIndex[1] = 16;
                    registerIndex[2] = 17;
                    break;
                case 5:
                    registerIndex[0] = 18;
                    registerIndex[1] = 19;
                    registerIndex[2] = 20;
                    break;
                case 6:
                    registerIndex[0] = 21;
                    registerIndex[1] = 22;
                    registerIndex[2] = 23;
                    break;
                case 7:
                    registerIndex[0] = 24;
                    registerIndex[1] = 25;
                    registerIndex[2] = 26;
                    break;
                case 8:
                    registerIndex[0] = 0;
                    registerIndex[1] = 14;
                    break;
                case 9:
                    registerIndex[0] = 13;
                    registerIndex[1] = 27;
                    break;
                default:
                    return false;
            }
            for (int i = 0; i < 3; i++)
            {
                if (registerIndex[i] == -1)
                    continue;
                if (!form.WriteRegisterVerify(10 + registerIndex[i], value))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Finishing and cancelling both end with all switch LEDs turned off.
        /// </summary>
        public override void TestComplete()
        {
            TestCanceled();
        }

        public override void TestCanceled()
        {
            SetAllSwitchColor(0, 0, 0, 0);
        }

        bool anyPressedButtons { get { for (int i = 0; i < pressedButtons.Length; i++) { if (pressedButtons[i]) return true; } return false; } }

        public override void OverrideClicked()
        {
            // The override works only during the press step; NextStep moves on to the following
            // step, which still runs, and the test is then flagged as overridden.
            if (state == TestState.PressButtons)
            {
                form.AddLogMessage("Button Press Test Overridden!");
                NextStep();
                overridden = true;
            }
        }

        /// <summary>
        /// The test needs the user until it is complete, for both the press step and the colour
        /// check.
        /// </summary>
        public override bool isActiveUserTest { get { return !isComplete; } }
    }

    /// <summary>
    /// Background test of RS-485 in both directions: loopback is enabled on the module, both sides
    /// transmit, and CAN messages reporting letters received in each direction set bits until all
    /// eight have been seen.
    /// </summary>
    class RS485Test : ModuleTest
    {
        /// <summary>
        /// Mask for bits 0-3 of testStep, set by 'A' to 'D' in messages on ID 0x18FFFF03.
        /// </summary>
        const int moduleToPKT = 0x0F;
        /// <summary>
        /// Mask for bits 4-7 of testStep, set by 'a' to 'd' in messages on ID 0x18FFFFFE.
        /// </summary>
        const int PKTToModule = 0xF0;

        /// <summary>
        /// Bitmask of letters seen so far; bits are only ever added, and 0xFF means both directions
        /// have finished.
        /// </summary>
        private int testStep = 0;
        /// <summary>
        /// Starts at the enum's zero value; WaitForBackgroundTest changes it to Waiting once its
        /// status lines have been logged, and it becomes Passed when the test passes or is
        /// overridden.
        /// </summary>
        private TestState state;

        public RS485Test(ModuleTestForm form)
            : base(form)
        {
        }

        public override void Init()
        {
            form.WriteRegisterVerify(2, 1); //tell module to enable RS-485 loopback
        }

        public override void Update100ms()
        {
            if (isComplete)
                return;
            // The pass line is logged here only if the waiting lines were printed earlier;
            // otherwise WaitForBackgroundTest logs the pass on the form's first wait pass.
            if (testStep == 0xFF)
            {
                if (state == TestState.Waiting)
                {
                    form.AddLogMessage("RS-485 test passed.");
                }
                state = TestState.Passed;
            }
        }

        public override void ProcessMessage(TCLightMsg msg)
        {
            // Only the first data byte is checked; repeated letters set the same bit again, and
            // unknown letters or IDs are ignored.
            if (msg.ID == 0x18FFFF03) // module to pkt
            {
                if (msg.Data[0] == 'A')
                {
                    testStep |= (1 << 0);
                }
                if (msg.Data[0] == 'B')
                {
                    testStep |= (1 << 1);
                }
                if (msg.Data[0] == 'C')
                {
                    testStep |= (1 << 2);
                }
                if (msg.Data[0] == 'D')
                {
                    testStep |= (1 << 3);
                }
            }
            if (msg.ID == 0x18FFFFFE) // pkt to module
            {
                if (msg.Data[0] == 'a')
                {
                    testStep |= (1 << 4);
                }
                if (msg.Data[0] == 'b')
                {
                    testStep |= (1 << 5);
                }
                if (msg.Data[0] == 'c')
                {
                    testStep |= (1 << 6);
                }
                if (msg.Data[0] == 'd')
                {
                    testStep |= (1 << 7);
                }
            }
        }

        /// <summary>
        /// Until all four module-to-PKT letters have been seen, sends one 8-byte extended frame on
        /// CAN.commandID with 0xFE in the first byte and zeros after it, after a 1 ms sleep.
        /// </summary>
        public override void TransmitControl()
        {
            if (isComplete)
                return;
            TCLightMsg msg = new TCLightMsg();
            if ((testStep & moduleToPKT) != moduleToPKT)
            {
                form.Sleep(1);
                msg.MsgType = Peak.Can.Basic.TPCANMessageType.PCAN_MESSAGE_EXTENDED;
                msg.ID = CAN.commandID;
                msg.Len = 8;
                msg.Data[0] = 0xFE;
                msg.Data[1] = 0;
                msg.Data[2] = 0;
                msg.Data[3] = 0;
                msg.Data[4] = 0;
                msg.Data[5] = 0;
                msg.Data[6] = 0;
                msg.Data[7] = 0;

                Connect.TransmitMessage(msg);
            }
        }

        /// <summary>
        /// While PKT-to-module letters are still missing, byte 2 of the shared PKT control buffer
        /// is set to 1; it is not cleared here once they all arrive.
        /// </summary>
        public override void SetPKTControlBytes(byte[] buffer)
        {
            if (isComplete)
                return;
            if ((testStep & PKTToModule) != PKTToModule)
            {
                buffer[2] = 1;
            }
        }

        /// <summary>
        /// Once complete, this only logs a pass on the form's first wait pass; otherwise the first
        /// call lists which directions are still pending and moves to Waiting, so later calls log
        /// nothing.
        /// </summary>
        public override void WaitForBackgroundTest()
        {
            if (isComplete)
            {
                if (form.firstWaitPass)
                    form.AddLogMessage("RS-485 test passed.");
            }
            else
            {
                if (state == 0)
                {
                    form.AddLogMessage("Waiting on RS-485 test to pass:");
                    if ((testStep & moduleToPKT) != moduleToPKT)
                    {
                        form.AddLogMessage("Waiting on RS-485 transmit from module to PKT...");
                    }
                    if ((testStep & PKTToModule) != PKTToModule)
                    {
                        form.AddLogMessage("Waiting on RS-485 transmit from PKT to module...");
                    }
                    state = TestState.Waiting;
                }
            }
        }

        public override bool enablePKTTests { get { return true; } }

        public override bool isComplete { get { return state == TestState.Passed; } }

        public override float progressPercent
        {
            get
            {
                int count = 0;
                for (int i = 0; i < 8; i++)
                {
                    if ((testStep & (1 << i)) != 0)
                        count++;
                }
                // One eighth per letter seen; for example testStep 0x0F (module-to-PKT done) gives
                // 0.5.
                return (float)count / 8;
            }
        }

        /// <summary>
        /// Override is offered only while the test is incomplete and the form is not on its first
        /// wait pass.
        /// </summary>
        public override bool enableOverrideButton { get { if (isComplete) return false; if (form.firstWaitPass) return false; return true; } }

        public override void OverrideClicked()
        {
            if (!enableOverrideButton)
                return;
            form.AddLogMessage("RS-485 Test Overridden!");
            state = TestState.Passed;
            overridden = true;
        }
    }

    /// <summary>
    /// Background test of the auxiliary outputs, run as steps 0 to 12: first all outputs must read
    /// off, then each output is driven in turn and must read back alone as on, and then each is
    /// driven with its short line set and must report alone as shorted. Steps for outputs the
    /// module lacks are skipped one per tick.
    /// </summary>
    class AuxOutputTest : ModuleTest
    {
        private TestState state;
        /// <summary>
        /// 0 waits for all off, 1-6 turn output step-1 on, 7-12 test output step-7 for a short, and
        /// 13 means passed.
        /// </summary>
        private int step = 0;
        /// <summary>
        /// Output on/off bits from the first data byte of CAN message 0x18FFFF02, written by
        /// ProcessMessage.
        /// </summary>
        private int outputFeedback = 0;
        /// <summary>
        /// Bit for the output whose short is being tested, copied into byte 0 of the PKT control
        /// buffer; it is reset to 0 at the start of each tick, so it is non-zero only during steps
        /// 7-12.
        /// </summary>
        private int shortControl = 0;
        /// <summary>
        /// Value read back from register 21 in TransmitControl; a failed read leaves it negative,
        /// which matches no single-bit value.
        /// </summary>
        private int feedbackStatus = 0;
        
        public AuxOutputTest(ModuleTestForm form)
            : base(form)
        { }

        public override bool enablePKTTests { get { return true; } }

        public override void Update100ms()
        {
            if (isComplete)
                return;

            shortControl = 0;

            if (step == 0)
            {
                if (outputFeedback == 0)
                {
                    step++;
                }
            }
            else if (step <= 6)
            {
                if (step > moduleInfo.outputs)
                {
                    step++;
                }
                else
                {
                    // The feedback must equal exactly this one bit, so any other output still
                    // reading on holds the step; for example at step 3 the feedback must be 0b100.
                    if (outputFeedback == (1 << (step - 1)))
                    {
                        step++;
                    }
                }
            }
            else if (step <= 12)
            {
                shortControl = (1 << (step - 7));
                // step - 6 is the output number, so on a module with 4 outputs, steps 11 and 12
                // are skipped.
                if (step - 6 > moduleInfo.outputs)
                {
                    step++;
                }
                else
                {
                    if (feedbackStatus == (1 << (step - 7)))
                    {
                        step++;
                    }
                }
                if (step == 13)
                {
                    if (state == TestState.Waiting)
                    {
                        form.AddLogMessage("Output test passed.");
                    }
                    state = TestState.Passed;
                }
            }
        }

        /// <summary>
        /// Steps 1-6 and 7-12 drive the same six outputs, because (step-1) % 6 gives bit 0-5; for
        /// example both step 2 and step 8 give 0b10, and every other step drives nothing.
        /// </summary>
        private uint GetOutputDriveSetting()
        {
            if (step < 1 || step > 12)
                return 0;
            int outputBit = ((step - 1) % 6);

            return ((uint)1) << outputBit;
        }

        public override void TransmitControl()
        {
            if (isComplete)
                return;

            form.Sleep(1);

            // Register 0 sets which output is driven; if this write fails, the feedback register
            // is not read this time.
            if (!form.WriteRegisterVerify(0, GetOutputDriveSetting()))
                return; // failed to write register

            form.Sleep(1);

            feedbackStatus = form.ReadRegisterVerify(21);
            if (feedbackStatus < 0)
                return; // failed to read status
        }

        public override void WaitForBackgroundTest()
        {
            if (isComplete)
            {
                if (form.firstWaitPass)
                    form.AddLogMessage("Output test passed.");
            }
            else
            {
                if (state == 0)
                {
                    form.AddLogMessage("Waiting on output test to pass:");
                    if (step == 0)
                    {
                        form.AddLogMessage("Waiting for all outputs to detect as off...");
                    }
                    else if (step <= 6)
                    {
                        form.AddLogMessage("Waiting for output #{0} to detect as on...", step);
                    }
                    else if (step <= 12)
                    {
                        form.AddLogMessage("Waiting for output #{0} to detect as shorted...", step - 6);
                    }
                    state = TestState.Waiting;
                }
            }
        }

        /// <summary>
        /// Progress counts steps out of 13, so reaching step 13 and being complete both give 1.0.
        /// </summary>
        public override float progressPercent { get { return isComplete ? 1.0f : (float)step / 13.0f; } }

        public override void SetPKTControlBytes(byte[] buffer)
        {
            if (isComplete)
                return;
            buffer[0] = (byte)shortControl;
        }

        public override void ProcessMessage(TCLightMsg msg)
        {
            //output feedback
            if (msg.ID == 0x18FFFF02)
            {
                outputFeedback = (int)msg.Data[0];
            }
        }

        public override bool isComplete { get { return state == TestState.Passed; } }

        public override bool enableOverrideButton { get { if (isComplete) return false; if (form.firstWaitPass) return false; return true; } }

        public override void OverrideClicked()
        {
            if (!enableOverrideButton)
                return;
            form.AddLogMessage("Auxiliary Output Test Overridden!");
            state = TestState.Passed;
            overridden = true;
        }

        /// <summary>
        /// Writing 0 to register 0 turns every output off, both on cancel and on completion.
        /// </summary>
        public override void TestCanceled()
        {
            form.WriteRegisterVerify(0, 0);
        }

        public override void TestComplete()
        {
            TestCanceled();
        }
    }

    /// <summary>
    /// Background test of the add-on keys: all keys must first read as off, then each key in turn
    /// is driven through the PKT control buffer and must be the only key reading as on, until every
    /// key the module has is done.
    /// </summary>
    class AddOnKeyTest : ModuleTest
    {
        /// <summary>
        /// Key bitmask read from register 22 in TransmitControl; a negative value means the read
        /// failed and matches no step.
        /// </summary>
        int keyStatus = 0;
        TestState state;
        /// <summary>
        /// Bit of the key being driven, copied into byte 1 of the PKT control buffer; it is reset
        /// every tick, so it is 0 during step 0.
        /// </summary>
        int keyControl = 0;
        /// <summary>
        /// 0 waits for all keys off, and 1 to auxInputs drive key step-1; passing the last key sets
        /// state to Passed.
        /// </summary>
        int step = 0;

        public AddOnKeyTest(ModuleTestForm form)
            : base(form)
        { }

        public override void Update100ms()
        {
            if (isComplete)
                return;

            keyControl = 0;

            if (step == 0)
            {
                if (keyStatus == 0)
                {
                    step++;
                }
            }
            else
            {
                if (step <= moduleInfo.auxInputs)
                {
                    keyControl = (1 << (step - 1));
                    // keyStatus must equal just this key's bit, so a key stuck on holds the step;
                    // for example at step 2 the status must be 0b10.
                    if (keyStatus == (1 << (step - 1)))
                    {
                        step++;
                        if (step == moduleInfo.auxInputs + 1)
                        {
                            if (state == TestState.Waiting)
                            {
                                form.AddLogMessage("Add-on key test passed.");
                            }
                            state = TestState.Passed;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Progress divides the step by 4 whatever the module's auxInputs count is.
        /// </summary>
        public override float progressPercent { get { return isComplete ? 1.0f : (float)step / 4.0f; } }

        public override void TransmitControl()
        {
            if (isComplete)
                return;
            form.Sleep(1);
            // Register 4 is written with 0 before each read of the key status in register 22.
            form.WriteRegisterVerify(4, 0);
            form.Sleep(1);
            keyStatus = form.ReadRegisterVerify(22);
            if (keyStatus < 0)
                return;
        }

        public override void WaitForBackgroundTest()
        {
            if (isComplete)
            {
                if (form.firstWaitPass)
                    form.AddLogMessage("Add-on key test passed.");
            }
            else
            {
                // The waiting lines are logged only on the first call after the test starts;
                // changing state to Waiting lets Update100ms log the pass later.
                if (state == 0)
                {
                    form.AddLogMessage("Waiting on add-on key test to pass:");
                    if (step == 0)
                    {
                        form.AddLogMessage("Waiting on all add-on keys to read as off...");
                    }
                    else
                    {
                        form.AddLogMessage("Waiting on add-on key #{0} to read as on...", step);
                    }
                    state = TestState.Waiting;
                }
            }
        }

        public override void SetPKTControlBytes(byte[] buffer)
        {
            if (isComplete)
                return;
            buffer[1] = (byte)keyControl;
        }

        public override bool enablePKTTests { get { return true; } }
        public override bool isComplete { get { return state == TestState.Passed; } }
        /// <summary>
        /// Same rule as the other background tests: override only while incomplete and not on the
        /// form's first wait pass.
        /// </summary>
        public override bool enableOverrideButton { get { if (isComplete) return false; if (form.firstWaitPass) return false; return true; } }

        public override void OverrideClicked()
        {
            if (!enableOverrideButton)
                return;
            form.AddLogMessage("Add-On Key Test Overridden!");
            state = TestState.Passed;
            overridden = true;
        }
    }

}
