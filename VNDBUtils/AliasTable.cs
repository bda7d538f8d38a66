/*
 * Plain holder for one alias row, which DataAccessAliasTable fills with the mapped id and name.
 */
namespace VNDBUtils
{
    public class AliasTable: IAliasTable
    {
        public int CompositeID { get; set; }

        public int Id { get; set; }

        public string Name { get; set; }
    }
}
