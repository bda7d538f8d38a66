using MqCenX20;

namespace MqEvaluatorCore
{
}
