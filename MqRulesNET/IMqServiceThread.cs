namespace MqRulesNET
{
    /// <summary>
    /// A thread of the Census service (SLA evaluator, mail integration): the service host starts and stops it.
    /// </summary>
    public interface IMqServiceThread
    {
        bool Running { get; }

        void OnStart(IMqServiceControl service);

        void OnStop();
    }

    /// <summary>
    /// The service host, as its threads see it.
    /// </summary>
    public interface IMqServiceControl
    {
        void StopService();
    }
}
