// Stand-in for the maker's APS library: the providers of PROVIDER.DB.
using System.Collections.Generic;
using System.Linq;
using APS.Utilities;

namespace APS.Objects
{
    public class Provider
    {
        public int Id { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public class ProviderList : List<Provider>
    {
        public ProviderList(bool flag)
        {
            TableFile table = TableFile.Read("PROVIDER.DB");
            if (table == null)
                throw new OpenTableException("PROVIDER.DB");

            int idIndex = table.Fields.IndexOf("PROVIDERID");
            int nameIndex = table.Fields.IndexOf("NAME");

            AddRange(table.Records
                .Select(record => new Provider() { Id = int.Parse(record[idIndex]), Name = record[nameIndex] })
                .OrderBy(provider => provider.Id));
        }
    }
}
