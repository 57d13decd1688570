/*
 * Presents a fixed collection of securities as a security storage. Lookups come from the base
 * collection provider, Save does nothing, and deletions throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using StockSharp.Algo;
using StockSharp.Algo.Storages;
using StockSharp.BusinessEntities;

namespace BinDataLoader
{
	class FinamSecurityStorage : CollectionSecurityProvider, ISecurityStorage
	{
		List<Security> list;
		public FinamSecurityStorage(List<Security> list) : base(list)
		{
			this.list = list;
		}

		/// <summary>
		/// Wraps the one security in an array, so the provider holds only it.
		/// </summary>
		public FinamSecurityStorage(Security security) : base(new[] { security })
		{
		}

		public FinamSecurityStorage(IEnumerable<Security> securities) : base(securities)
		{
		}

		public void Delete(Security security)
		{
			throw new NotSupportedException();
		}

		public void DeleteBy(Security criteria)
		{
			throw new NotSupportedException();
		}

		public void Save(Security security)
		{
		}
	}
}
