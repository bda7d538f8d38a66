/*
 * Plain data record of settings fields, nId, tName, tValue, nType, Description and
 * tValidationRule, with no logic.
 */
namespace Entities.Common
{
    public class SettingRecord
    {
        public int nId { get; set; }
        public string tValue { get; set; }
        public string tName { get; set; }
        public int nType { get; set; }
        public string Description { get; set; }

        public string tValidationRule { get; set; }
    }
}
