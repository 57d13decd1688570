using System;
using System.Resources;

namespace BinDataLoader
{
    internal enum BootMode
    {
        Single,
        Milti
    }

    internal enum HistorySource
    {
        Finam,
        FinViz,
        GoogleFinance,
        Quandl,
        Xignite,
        YahooFinance
    }
}

namespace BinDataLoader.Enumeration
{
    internal enum CandleType
    {
        TimeFrame,
        Range,
        Volume,
        Tick,
        PnF,
        Renko
    }

    internal enum KeyArg
    {
        Security,
        From,
        To,
        TestType,
        TimeFrame
    }

    internal enum TestType
    {
        Candle,
        Tick,
        Depth,
        Level1,
        OrderLog,
        CandleAndDepth,
        TickAndDepth
    }

    internal enum TimeFrame
    {
        Decade,
        Year,
        Month,
        Week,
        Day,
        Hour,
        Minute,
        Second,
        Millisecond
    }
}

namespace BinDataLoader.Properties
{
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal class Resources
    {
        private static ResourceManager _resourceManager;

        private static System.Globalization.CultureInfo _resourceCulture;

        internal Resources()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (_resourceManager == null)
                    _resourceManager = new ResourceManager("BinDataLoader.Properties.Resources", typeof(Resources).Assembly);
                return _resourceManager;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get { return _resourceCulture; }
            set { _resourceCulture = value; }
        }
    }
}
