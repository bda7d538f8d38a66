/*
 * Describes one error: its ErrorId category, a key and key name, and message text.
 */
namespace Entities.Common
{
    public class ErrorCode
    {
        public virtual ErrorId ErrorId { get; set; }
        public virtual string Key { get; set; }

        public virtual string KeyName { get; set; }

        public virtual string ErrorMessage { get; set; }
    }
}
