using System;
using System.Linq;
using System.Drawing;

namespace Algo.API.Drawing
{
    /// <summary>
    /// This class provides various methods in order to customize the charts. With the help
    /// of this class you can draw position lines and buy and sell tags on the chart.
    /// </summary>
    public class Draw
    {
        /// <summary>
        /// Internal, so scripts obtain a Draw through the API rather than creating one.
        /// </summary>
        internal Draw()
        {
        }

        /// <summary>
        /// This method draws a position line for the current account.
        /// </summary>
        /// <param name="color">Colour of the line that will be drawn.</param>
        /// <param name="accountName">Name of the account.</param>
        /// <param name="panel">Panel number where line will be drawn.</param>
        /// <returns>A double representing the position of the line</returns>
        public double DrawPositionLine(int? color, string accountName, int? panel)
        {
            // An empty account name is replaced, but the asset lookup below always uses the
            // current account.
            if (string.IsNullOrEmpty(accountName))
            {
                accountName = Account.GetCurrentAccount().AccountName;
            }
            if (panel == null)
            {
                panel = 0;
            }

            if (color == null)
            {
                color = Color.Blue.ToArgb();

            }
            // An empty symbol name is the chart's symbol; when no position is held there the
            // panel's lines are removed and 0 is returned.
            Asset asset = Account.GetCurrentAccount().GetAssetBySymbolName("");
            if (asset != null && asset.IsExist())
            {
                Double price = asset.GetPrice();
                AlgoAPI.GetAPIObject().DrawPositionLine(price, panel.Value, color.Value);
                return price;
            }
            else
            {
                DeletePositionLine(panel);
                return 0;
            }

        }

        /// <summary>
        /// This method removes all the position lines from the specified panel.
        /// </summary>
        /// <param name="panel">Panel number from which all position lines 
        /// should be removed.</param>
        public void DeletePositionLine(int? panel)
        {
            // A null panel means panel 0.
            if (panel == null)
            {
                panel = 0;
            }

            AlgoAPI.GetAPIObject().DeletePositionLineByKey(panel.Value);
        }

        /// <summary>
        /// A null colour means green and a null panel means panel 0.
        /// </summary>
        public void DrawBuyTag(int iIndex, int iYValue, int? iColor, int? iPanel)
        {
            if (iPanel == null)
            {
                iPanel = 0;
            }
            if (iColor == null)
            {
                iColor = Color.Green.ToArgb();
            }

            AlgoAPI.GetAPIObject().DrawBuyTag(iIndex, iYValue, iPanel.Value, iColor.Value);
        }

        /// <summary>
        /// A null colour means red and a null panel means panel 0.
        /// </summary>
        public void DrawSellTag(int iIndex, int iYValue, int? iColor, int? iPanel)
        {
            if (iPanel == null)
            {
                iPanel = 0;
            }
            if (iColor == null)
            {
                iColor = Color.Red.ToArgb();
            }

            AlgoAPI.GetAPIObject().DrawSellTag(iIndex, iYValue, iPanel.Value, iColor.Value);

        }
    }
}
