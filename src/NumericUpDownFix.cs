/*
 * Each mouse-wheel event moves the value by exactly one Increment in the wheel's direction; base
 * OnMouseWheel is not called, so neither its own stepping nor the MouseWheel event happens.
 */
using System;

namespace CANcreate
{
    public class NumericUpDownFix : System.Windows.Forms.NumericUpDown
    {
        protected override void OnMouseWheel(System.Windows.Forms.MouseEventArgs e)
        {
            System.Windows.Forms.HandledMouseEventArgs hme = e as System.Windows.Forms.HandledMouseEventArgs;
            if (hme != null)
            {
                hme.Handled = true;
            }
            decimal num = base.Value;
            if (e.Delta > 0)
            {
                num += base.Increment;
            }
            else
            {
                if (e.Delta >= 0)
                {
                    return;
                }
                num -= base.Increment;
            }
            // Clamping is needed because setting Value outside Minimum and Maximum throws.
            base.Value = Math.Max(base.Minimum, Math.Min(base.Maximum, num));
        }
    }
}
