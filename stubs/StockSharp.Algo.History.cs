// Stand-in for StockSharp's FinamHistorySource, which no registry here serves, and for the Finam
// export server, which can't be reached: it reads Finam's export layout from
// FinamData\<security id>.csv beside the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using StockSharp.Algo.Storages;
using StockSharp.BusinessEntities;
using StockSharp.Messages;

namespace StockSharp.Algo.History.Russian.Finam
{
	public class FinamHistorySource
	{
		private static readonly string DataFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FinamData");

		public string DumpFolder { get; set; }

		public FinamHistorySource(InMemoryNativeIdStorage nativeIdStorage, InMemoryExchangeInfoProvider exchangeInfoProvider)
		{
		}

		/// <summary>
		/// Walks the instruments of the data folder in name order, saving each to the storage and
		/// handing it to newSecurity, until isCancelled is true.
		/// </summary>
		public void Refresh(ISecurityStorage storage, Security criteria, Action<Security> newSecurity, Func<bool> isCancelled)
		{
			if (!Directory.Exists(DataFolder))
				return;
			foreach (string file in Directory.GetFiles(DataFolder, "*.csv").OrderBy(f => f, StringComparer.Ordinal))
			{
				if (isCancelled())
					break;
				Security security = new Security { Id = Path.GetFileNameWithoutExtension(file) };
				storage.Save(security);
				newSecurity(security);
			}
		}

		/// <summary>
		/// The instrument's rows of Finam's export layout (TICKER, PER, DATE, TIME, OPEN, HIGH, LOW,
		/// CLOSE, VOL, after a header line) whose day lies from from to to, both days included.
		/// </summary>
		public IEnumerable<TimeFrameCandleMessage> GetCandles(Security security, TimeSpan timeFrame, DateTime from, DateTime to)
		{
			List<TimeFrameCandleMessage> candles = new List<TimeFrameCandleMessage>();
			foreach (string line in File.ReadAllLines(Path.Combine(DataFolder, security.Id + ".csv")).Skip(1))
			{
				string[] cells = line.Split(',');
				DateTime openTime = DateTime.ParseExact(cells[2] + cells[3], "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
				if (openTime.Date < from.Date || openTime.Date > to.Date)
					continue;
				candles.Add(new TimeFrameCandleMessage
				{
					OpenTime = openTime,
					OpenPrice = decimal.Parse(cells[4], CultureInfo.InvariantCulture),
					HighPrice = decimal.Parse(cells[5], CultureInfo.InvariantCulture),
					LowPrice = decimal.Parse(cells[6], CultureInfo.InvariantCulture),
					ClosePrice = decimal.Parse(cells[7], CultureInfo.InvariantCulture),
					TotalVolume = decimal.Parse(cells[8], CultureInfo.InvariantCulture),
					TimeFrame = timeFrame
				});
			}
			return candles;
		}
	}
}
