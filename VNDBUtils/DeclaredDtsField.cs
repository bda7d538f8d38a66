/*
 * A field id and name pair, set only by the constructor and read-only outside the class.
 */
namespace VNDBUtils
{
    public class DeclaredDtsField
    {
        public string Name { get; private set; }
        public int ID { get; private set; }

        public DeclaredDtsField(int id, string name)
        {
            this.Name = name;
            this.ID = id;
        }
    }
}
