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
                new MqQUANORAActionExec.MqQUANORAActionExec().PerformActions(project, _cenApp);
            }
            catch (Exception ex)
            {
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }
    }
}
