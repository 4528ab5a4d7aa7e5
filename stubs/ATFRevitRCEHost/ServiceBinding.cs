// Stand-in for the engine's WCF binding: a duplex net.tcp binding, unsecured, for this machine's loopback.
using System.ServiceModel;

namespace ATFRevitRCEHost
{
    public class ServiceBinding : NetTcpBinding
    {
        public ServiceBinding()
            : base(SecurityMode.None)
        {
            MaxReceivedMessageSize = int.MaxValue;
        }
    }
}
