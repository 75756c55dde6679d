// Stand-in for a device on the network: a communication manager that keeps the bytes written to
// each node's items and answers each request from them.
using CommLayerInterface;
using NetworkLayout;
using Utility.Types;

namespace CommLayer
{
    /// <summary>
    /// Answers a write with an Acknowledge and a read with a Return carrying what the item holds.
    /// </summary>
    public class DeviceStandIn : ICommunicationManager
    {
        private readonly Dictionary<(NetworkNode, string), byte[]> items = new Dictionary<(NetworkNode, string), byte[]>();

        public event EventHandler<CommunicationMessage> MessageReceived;

        /// <summary>
        /// The bytes that a node's item holds: one 0 byte where nothing was written yet.
        /// </summary>
        public byte[] Holds(NetworkNode node, string itemName)
        {
            return this.items.TryGetValue((node, itemName), out var data) ? data.ToArray() : new byte[1];
        }

        public void Send(CommunicationMessage message)
        {
            if (message.Status == ReadWriteStatus.Write)
            {
                this.items[(message.Node, message.ItemName)] = message.Data.ToArray();
                this.Reply(message, ReadWriteStatus.Acknowledge, new byte[0]);
            }
            else if (message.Status == ReadWriteStatus.Read)
            {
                this.Reply(message, ReadWriteStatus.Return, this.Holds(message.Node, message.ItemName));
            }
        }

        private void Reply(CommunicationMessage request, ReadWriteStatus status, byte[] data)
        {
            this.MessageReceived?.Invoke(this, new CommunicationMessage(request.Node, status, request.ItemName, data));
        }
    }
}
