/*
 * Builds studies. Each typed method passes its arguments to GetIndicator, which creates the study
 * by reflection, wires its exposed series to its Calculate, runs Init and appends it to a list.
 * The arguments must match a study constructor in count, order and type, because Activator chooses
 * the constructor from them at run time. The list field is static, so every IndicatorAccess
 * instance shares it.
 */
using System;
using System.Collections.Generic;
using Algo.API.Interface;

namespace Algo.API.Indicators
{
    public partial class IndicatorAccess : IIndicatorAccess
    {
        /// <summary>
        /// Studies are added with no duplicate check, so asking twice with the same arguments
        /// creates and lists two separate studies.
        /// </summary>
        private static List<IndicatorBase> indicatorLst = new List<IndicatorBase>();

        public List<IndicatorBase> IndicatorLst
        {
            get { return indicatorLst; }
        }

        public IMAStudy Ma(int Length, IDataSeries Source, MAStudyType type)
        {
            // MAStudy has two constructors, and these three arguments select the one without an
            // offset.
            return GetIndicator<MAStudy>(Length, Source, type);
        }

        public IMACDStudy Macd(int fastLength, int slowLength, int smoothing, IDataSeries source)
        {
            return GetIndicator<MACDStudy>(fastLength, slowLength, smoothing, source);
        }

        public ITRStudy TR()
        {

            return GetIndicator<TRStudy>();
        }

        public IATRStudy ATR(int Length, MAStudyType type)
        {
            return GetIndicator<ATRStudy>(Length, type);
        }

        public ICCIStudy Cci(int Length, IDataSeries Source)
        {
            return GetIndicator<CCIStudy>(Length, Source);
        }

        public IROCStudy Roc(int Length, IDataSeries Source)
        {
            return GetIndicator<ROCStudy>(Length, Source);
        }

        public IBollingerStudy Bollinger(int Length, int StdDev, IDataSeries Source, MAStudyType type)
        {
            return GetIndicator<BollingerStudy>(Length, StdDev, Source, type);
        }

        public IMeanDevationStudy MeanDevation(int Length, IDataSeries TP, IDataSeries MATP)
        {
            return GetIndicator<MeanDevationStudy>(Length, TP, MATP);
        }

        public ISD SD(int Length, IDataSeries Source)
        {

            return GetIndicator<SD>(Length, Source);
        }

        /// <summary>
        /// Creates the study, joins each series it exposes to its Calculate, so that reading a bar
        /// past the end computes the bars up to it, runs Init and lists it.
        /// </summary>
        public T GetIndicator<T>(params object[] args) where T : IndicatorBase
        {
            // Activator.CreateInstance throws MissingMethodException when no public constructor
            // fits the argument types.
            T indicator = (T)Activator.CreateInstance(typeof(T), args);
            foreach (var property in typeof(T).GetProperties())
            {
                // Only public properties whose type is or derives from IDataSeries are wired.
                // MACDStudy's three series, for example, all point to the same Calculate.
                if (typeof(IDataSeries).IsAssignableFrom(property.PropertyType))
                {
                    ((IDataSeries)property.GetValue(indicator, null)).onCalculate = indicator.Calculate;
                }
            }
            indicator.Init();
            indicatorLst.Add(indicator);
            return indicator;
        }


    }
}
