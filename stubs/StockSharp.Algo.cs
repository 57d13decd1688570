// Stand-in for the StockSharp.Algo package, which no registry here serves: only the members that
// BinDataLoader calls. The candle storage really saves, in a plain binary layout of its own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StockSharp.BusinessEntities;
using StockSharp.Messages;

namespace StockSharp.Algo
{
	public class CollectionSecurityProvider
	{
		private readonly List<Security> _securities;

		public CollectionSecurityProvider()
			: this(Enumerable.Empty<Security>())
		{
		}

		public CollectionSecurityProvider(IEnumerable<Security> securities)
		{
			_securities = securities.ToList();
		}
	}

	public class InMemoryExchangeInfoProvider
	{
	}
}

namespace StockSharp.Algo.Candles
{
	public class TimeFrameCandle
	{
	}
}

namespace StockSharp.Algo.Storages
{
	public interface ISecurityStorage
	{
		void Delete(Security security);

		void DeleteBy(Security criteria);

		void Save(Security security);
	}

	public class InMemoryNativeIdStorage
	{
	}

	public interface IMarketDataStorage
	{
		void Save(IEnumerable<TimeFrameCandleMessage> data);
	}

	public class LocalMarketDataDrive
	{
		public string Path { get; }

		public LocalMarketDataDrive(string path)
		{
			Path = path;
		}
	}

	public class StorageRegistry
	{
		public LocalMarketDataDrive DefaultDrive { get; set; }

		public IMarketDataStorage GetCandleStorage(Type candleType, Security security, object arg)
		{
			return new CandleStorage(System.IO.Path.Combine(DefaultDrive.Path, security.Id), candleType.Name + "_" + arg.ToString().Replace(':', '-'));
		}
	}

	/// <summary>
	/// A folder per security and a file per day, "yyyy_MM_dd_{candle type}_{time frame}.bin"; a save
	/// rewrites the days it holds and leaves the others.
	/// </summary>
	internal class CandleStorage : IMarketDataStorage
	{
		private readonly string _folder;

		private readonly string _name;

		public CandleStorage(string folder, string name)
		{
			_folder = folder;
			_name = name;
		}

		public void Save(IEnumerable<TimeFrameCandleMessage> data)
		{
			Directory.CreateDirectory(_folder);
			foreach (IGrouping<DateTime, TimeFrameCandleMessage> day in data.GroupBy(c => c.OpenTime.Date))
			{
				using (BinaryWriter writer = new BinaryWriter(File.Create(Path.Combine(_folder, day.Key.ToString("yyyy_MM_dd") + "_" + _name + ".bin"))))
				{
					foreach (TimeFrameCandleMessage candle in day)
					{
						writer.Write(candle.OpenTime.Ticks);
						writer.Write(candle.OpenPrice);
						writer.Write(candle.HighPrice);
						writer.Write(candle.LowPrice);
						writer.Write(candle.ClosePrice);
						writer.Write(candle.TotalVolume);
						writer.Write(candle.TimeFrame.Ticks);
					}
				}
			}
		}
	}
}
