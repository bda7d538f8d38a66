using System.Collections.Generic;
using System.Linq;

namespace VNDBUtils
{
    public class FieldCollection : List<Field>
    {
        public Field GetField(string name)
        {
            return this.FirstOrDefault(f => string.Equals(f.Name, name, System.StringComparison.OrdinalIgnoreCase));
        }

        public Field GetField(int id)
        {
            return this.FirstOrDefault(f => f.ID == id);
        }
    }
}
