// Stand-in for the host's CommLayer, CommLayerInterface, NetworkLayout and DeviceLayerInterface
// libraries: the messages sent to device nodes and the manager that carries them.
using NetworkLayout;
using Utility.Types;

namespace NetworkLayout
{
    /// <summary>
    /// A device node of the network; a node is known by its reference.
    /// </summary>
    public class NetworkNode
    {
    }
}

namespace DeviceLayerInterface
{
    public interface IDeviceProperties
    {
    }
}

namespace CommLayerInterface
{
    /// <summary>
    /// A request to a node or a node's reply: its status, the item it is about and the data bytes.
    /// </summary>
    public class CommunicationMessage
    {
        public CommunicationMessage(NetworkNode node, ReadWriteStatus status, string itemName, byte[] data)
        {
            this.Node = node;
            this.Status = status;
            this.ItemName = itemName;
            this.Data = data;
        }

        public NetworkNode Node { get; }

        public ReadWriteStatus Status { get; }

        public string ItemName { get; }

        public byte[] Data { get; }
    }
}

namespace CommLayer
{
    using CommLayerInterface;

    /// <summary>
    /// Sends messages to the nodes and delivers their replies.
    /// </summary>
    public interface ICommunicationManager
    {
        event EventHandler<CommunicationMessage> MessageReceived;

        void Send(CommunicationMessage message);
    }
}
