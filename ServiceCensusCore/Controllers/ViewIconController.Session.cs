using MqCenCore;

namespace ServiceCensusCore.Controllers
{
    public partial class ViewIconController
    {
        /// <summary>
        /// The service's Census session, kept between requests.
        /// </summary>
        private static MqCensusSessionCore cenSession;
    }
}
