/*
 * Holds the Census session and target project that derived import rules share.
 */
using MqCenCore;

namespace RecordImporter
{
    public abstract partial class ImportRule
    {
        protected MqCensusSessionCore _session;
        protected VNProject _projectTarget;
    }
}
