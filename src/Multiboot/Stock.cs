/*
 * One entry of a multiboot security list: name, security id and board text. XmlSerializer uses the
 * parameterless constructor when rebuilding entries.
 */
using System;

namespace BinDataLoader.Multiboot
{
    [Serializable]
    public class Stock
    {
        public string Name { get; set; }

        public string Id { get; set; }

        public string Board { get; set; }

        public Stock()
        {
        }

        public Stock(string name, string id, string board)
        {
            Name = name;
            Id = id;
            Board = board;
        }
    }
}
