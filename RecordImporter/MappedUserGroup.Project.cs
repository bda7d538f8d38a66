/*
 * Holds the users project, assignable only in a MappedUserGroup constructor.
 */
using MqCenCore;

namespace RecordImporter
{
    public partial class MappedUserGroup
    {
        private readonly VNProject _projectUsers;
    }
}
