/*
 * Holds the project imported into, assignable only in a constructor.
 */
using MqCenCore;

namespace RecordImporter
{
    public partial class RecordImporterManager
    {
        private readonly VNProject _projectImportTo;
    }
}
