/*
 * Carries four string settings for a directory API: key, secret, client id, customer id.
 */
namespace Entities.Common
{
    public class GSuiteCredentials
    {
        public string API_DirectoryKEY { get; set; }
        public string API_DirectorySecret { get; set; }
        public string API_DirectoryClientId { get; set; }

        public string API_DirectoryCustomerId { get; set; }
    }
}
