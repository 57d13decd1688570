// Stand-in for the StockSharp.BusinessEntities package, which no registry here serves: only the
// members that BinDataLoader calls.
namespace StockSharp.BusinessEntities
{
	public class Security
	{
		public string Id { get; set; }

		public ExchangeBoard Board { get; set; }

		public override string ToString()
		{
			return Id;
		}
	}

	public class ExchangeBoard
	{
		public static readonly ExchangeBoard Micex = new ExchangeBoard("MICEX");

		public static readonly ExchangeBoard Forts = new ExchangeBoard("FORTS");

		private readonly string _code;

		private ExchangeBoard(string code)
		{
			_code = code;
		}

		public override string ToString()
		{
			return _code;
		}
	}
}
