namespace CANcreate.Designer
{
    /// <summary>
    /// When a state applies; stored in four bits (PkuState.GetCondition).
    /// </summary>
    internal enum PkuCondition
    {
        DontCare = 0,
        Off,
        AnyOn,
        On1,
        On2,
        On3
    }

    /// <summary>
    /// How a state's LED lights; stored in three bits (PkuState.GetStyle).
    /// </summary>
    internal enum PkuStateStyle
    {
        Solid = 0,
        Flash,
        Blink,
        Pulse,
        Fade,
        Strobe,
        Alternate,
        Breathe
    }
}
