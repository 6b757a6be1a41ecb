/*
 * Carries red, green and blue components as long values with no range check. The parameterless
 * constructor leaves red at 255 and green and blue at 0, and LineInfo uses that as its default
 * colour.
 */
namespace Algo.API.Indicators
{
    public class RGBColor
    {   

        public RGBColor(){}
        public RGBColor(long r, long g, long b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }

        private long r = 255;
        public long R
        {
            get { return r; }
            set { this.r = value; }
        }

        private long g;
        public long G
        {
            get { return g; }
            set { this.g = value; }
        }

        private long b;
        public long B
        {
            get { return b; }
            set { this.b = value; }
        }

    }
}
