/*
 * Holds a four-channel red, green, blue and white level, where 100 is full scale, and gives it a
 * readable name. description sorts each channel into bright (80 or more), dim (40-79) or low. It
 * packs these classes into a bit mask with four bits per channel and matches the mask against
 * named combinations. When nothing matches, it falls back to "Off" or to a list of per-channel
 * percentages. The static properties return new preset instances.
 */
using System;
using System.Linq;
using System.Text;

namespace CANcreate.Designer
{
    internal class PkuColor
    {
        public const int Full = 100;
        public const int Half = 50;

        public int R;
        public int G;
        public int B;
        public int W;

        public PkuColor()
        {
        }

        public PkuColor(int R, int G, int B, int W)
        {
            this.R = R;
            this.G = G;
            this.B = B;
            this.W = W;
        }

        /// <summary>
        /// True only when all four channels are exactly zero.
        /// </summary>
        public bool isBlack
        {
            get
            {
                return R == 0 && G == 0 && B == 0 && W == 0;
            }
        }

        public string description
        {
            get
            { 
                const int full_r = 100;
                const int full_g = 100;
                const int full_b = 100;
                const int full_w = 100;

                uint mask = 0;
                // The bright bit takes precedence over the dim bit. For example, R = 85 sets bit
                // 1, R = 60 sets bit 0, and R = 30 sets neither.
                if (R >= full_r * 80 / 100) mask |= 1 << 1;
                else if (R >= full_r * 40 / 100) mask |= 1 << 0;

                if (G >= full_g * 80 / 100) mask |= 1 << 5;
                else if (G >= full_g * 40 / 100) mask |= 1 << 4;

                if (B >= full_b * 80 / 100) mask |= 1 << 9;
                else if (B >= full_b * 40 / 100) mask |= 1 << 8;

                if (W >= full_w * 80 / 100) mask |= 1 << 13;
                else if (W >= full_w * 40 / 100) mask |= 1 << 12;

                //             wwwwBBBBggggRRRR
                const uint rr = (1 << 1);
                const uint _r = (1 << 0);
                const uint gg = (1 << 5);
                const uint _g = (1 << 4);
                const uint bb = (1 << 9);
                const uint _b = (1 << 8);
                const uint ww = (1 << 13);
                const uint _w = (1 << 12);
                         
                // Only exact mask matches are named. R = 90, G = 90 gives "Yellow", but R = 90, G
                // = 50 (rr|_g) matches no case and falls through.
                switch (mask)
                {
                    case rr: return "Red";
                    case _r: return "Dark Red";
                    case gg: return "Green";
                    case _g: return "Dark Green";
                    case rr|gg: return "Yellow";
                    case _r|_g: return "Dark Yellow";
                    case bb: return "Blue";
                    case _b: return "Dark Blue";
                    case bb|gg: return "Cyan";
                    case _b|_g: return "Dark Cyan";
                    case bb|rr: return "Magenta";
                    case _b|_r: return "Dark Magenta";
                    case ww: return "White";
                    case _w: return "Dark White";
                    case rr|gg|bb: return "Mixed White";
                    case _r|_g|_b: return "Dark Mixed White";
                    default: break;
                }

                // Below 40, a channel sets no mask bit, so a level such as R = 20 gets here and is
                // described as "Red 20%".
                if (R == 0 && G == 0 && B == 0 && W == 0) return "Off";

                var sb = new StringBuilder();
                // The first channel is spelled "Red" and the others use single letters. For
                // example, R = 90, G = 50 gives "Red 90%, G 50%".
                if (R > 0) sb.AppendFormat("Red {0}%", R * 100 / full_r);
                if (G > 0)                
                { 
                    if (sb.Length > 0)
                        sb.Append(", ");
                    sb.AppendFormat("G {0}%", G *100/full_g);
                }
                if (B > 0)                
                { 
                    if (sb.Length > 0)
                        sb.Append(", ");
                    sb.AppendFormat("B {0}%", B *100/full_b);
                }
                if (W > 0)                 
                { 
                    if (sb.Length > 0)
                        sb.Append(", ");
                    sb.AppendFormat("W {0}%", W *100/full_w);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Each access builds a new instance, so changing a returned color does not affect later
        /// ones.
        /// </summary>
        public static PkuColor Black { get { return new PkuColor(0, 0, 0, 0); } }
        public static PkuColor White { get { return new PkuColor(0, 0, 0, Full); } }
        public static PkuColor Red { get { return new PkuColor(Full, 0, 0, 0); } }
        public static PkuColor Yellow { get { return new PkuColor(Full, Full, 0, 0); } }
        public static PkuColor Green { get { return new PkuColor(0, Full, 0, 0); } }
        public static PkuColor Cyan { get { return new PkuColor(0, Full, Full, 0); } }
        public static PkuColor Blue { get { return new PkuColor(0, 0, Full, 0); } }
        public static PkuColor Magenta { get { return new PkuColor(Full, 0, Full, 0); } }
    }
}
