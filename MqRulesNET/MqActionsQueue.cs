using System;
using MqCenX20;
using MqUtilsNET;

namespace MqRulesNET
{
    /// <summary>
    /// The queue of actions of the service: runs the action executor for a project.
    /// </summary>
    public class MqActionsQueue
    {
        private readonly IMqCenApp _cenApp;

        public MqActionsQueue(IMqCenApp cenApp)
        {
            _cenApp = cenApp;
        }

        public void ExecuteActions(CMqProject project)
        {
            try
            {
                // GAP: the action executor (MqQUANORAActionExec.PerformActions(project, _cenApp)) is not in the solution yet
                MqEventLog.LogWarning("MqActionsQueue.ExecuteActions: no action executor to run the actions of " + project.ProjectName);
            }
            catch (Exception ex)
            {
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }
    }
}
