/*
 * Gives the partial evaluator engine a field that holds its census session.
 */
using MqCenCore;

namespace MqEvaluatorCore
{
    public partial class MqEvaluatorEngine
    {
        private MqCensusSessionCore _cenSess;
    }
}
