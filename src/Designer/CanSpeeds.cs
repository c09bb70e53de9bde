namespace CANcreate.Designer {
    /// <summary>
    /// Members carry explicit, non-consecutive values, so casts from integers must use these exact
    /// numbers.
    /// </summary>
    internal enum CanSpeeds {
        Speed125 = 18,
        Speed250 = 52,
        Speed500 = 86,
        Speed1000 = 120,
        AutoBaud = 154
    }
}
