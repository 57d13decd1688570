// Stand-in for the StockSharp.Messages package, which no registry here serves: only what the
// history source fills and the storage writes.
using System;

namespace StockSharp.Messages
{
	public class TimeFrameCandleMessage
	{
		public DateTime OpenTime { get; set; }

		public decimal OpenPrice { get; set; }

		public decimal HighPrice { get; set; }

		public decimal LowPrice { get; set; }

		public decimal ClosePrice { get; set; }

		public decimal TotalVolume { get; set; }

		public TimeSpan TimeFrame { get; set; }
	}
}
