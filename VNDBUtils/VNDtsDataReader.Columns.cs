/*
 * Maps a field ID to its column name through m_oFlds, giving null when the ID is not found.
 */
namespace VNDBUtils
{
    public partial class VNDtsDataReader
    {
        private string GetRowColumnName(int fieldID)
        {
            Field field = m_oFlds.GetField(fieldID);
            return field == null ? null : field.Name;
        }
    }
}
