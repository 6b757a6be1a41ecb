/*
 * Holds options as public fields with defaults: flags start false, numeric settings start at -1
 * and the level color starts at Color.Empty. Nothing here validates or applies them.
 */
using System.Drawing;
  


namespace MT.API
{
    public class MT4CompilerOption
    {
        public string Link;
        public string Copyright;

        public bool Library=false;

        public bool IndicatorChartWindow = false;
        public bool IndicatorSeparateWindow = false;

        public int StackSize = -1;

        public int IndicatorBuffers = -1;
        public double IndicatorMinimum = -1;
        public double IndicatorMaximum = -1;
        /// <summary>
        /// Each per-line array has a fixed length of eight, so only line indexes 0 through 7 exist.
        /// </summary>
        public Color[] IndicatorColor = new Color[8];
        public int[] IndicatorWidth = new int[8];
        public int[] IndicatorStyle = new int[8];

        public double[] IndicatorLevel = new double[8];

        public Color IndicatorLevelColor = Color.Empty;
        public int IndicatorLevelWidth = -1;
        public int IndicatorLevelStyle = -1;

        public bool ShowConfirm =false;

        public bool ShowInputs = false;
    }
}
