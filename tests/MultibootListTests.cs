/*
 * Checks that a list of Multiboot.Stock written as UTF-16 XML reads back with the same names, ids
 * and boards in the same order. It then checks that the stocks and futures lists under
 * MultibootSource\Finam beside the tests read as empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Xunit;

namespace BinDataLoader.Tests
{
	public class MultibootListTests
	{
		/// <summary>
		/// Built once and shared by the write and both reads, so all of them use the same XML
		/// shape.
		/// </summary>
		private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(List<Multiboot.Stock>));

		// Reads the way MainWindow.ReadMultibootList does.
		private static List<Multiboot.Stock> Read(string path)
		{
			// StreamReader finds the byte order mark, so the UTF-16 file reads without naming an
			// encoding.
			using (StreamReader textReader = new StreamReader(path))
			{
				return (List<Multiboot.Stock>)Serializer.Deserialize(textReader);
			}
		}

		[Fact]
		public void ListReadsBackAsWrittenAndShippedListsAreEmpty()
		{
			List<Multiboot.Stock> written = new List<Multiboot.Stock>
			{
				new Multiboot.Stock("Сбербанк", "SBER@TQBR", "MICEX"),
				new Multiboot.Stock("Si-6.17", "SiM7@FORTS", "FORTS")
			};
			// The temp file is deleted in finally even when an assertion fails.
			string path = Path.GetTempFileName();
			try
			{
				// Written the way MainWindow.WriteMultibootList does.
				using (StreamWriter textWriter = new StreamWriter(path, append: false, Encoding.Unicode))
				{
					Serializer.Serialize(textWriter, written);
				}
				List<Multiboot.Stock> read = Read(path);
				Assert.Equal(written.Count, read.Count);
				for (int i = 0; i < written.Count; i++)
				{
					Assert.Equal(written[i].Name, read[i].Name);
					Assert.Equal(written[i].Id, read[i].Id);
					Assert.Equal(written[i].Board, read[i].Board);
				}
			}
			finally
			{
				File.Delete(path);
			}

			// A missing shipped list makes the read throw, which fails the test.
			foreach (string list in new[] { "stocks.xml", "futures.xml" })
				Assert.Empty(Read(Path.Combine(AppContext.BaseDirectory, "MultibootSource", "Finam", list)));
		}
	}
}
