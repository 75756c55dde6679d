using CommLayer;
using CommLayerInterface;
using NetworkLayout;
using Utility;
using Utility.Types;

/// <summary>
/// Protocol 1.0 script: the aux supply voltage is one item of the node, one byte holding the list
/// key.
/// </summary>
class FeatureScript_1_0 : AuxPowerSupplyScript
{
    #region Constructor
    public FeatureScript_1_0(ICommunicationManager commManager) : base(commManager)
    {
        commManager.MessageReceived += (sender, message) => this.HandleMessage(message);
    }
    #endregion

    protected override void ReadNode(NetworkNode node)
    {
        this.CommManager.Send(new CommunicationMessage(node, ReadWriteStatus.Read, FeatureSet.AuxPowerSupply.AuxSupplyVoltage, new byte[0]));
    }

    protected override void OnWriteNode(byte[] values, NetworkNode node)
    {
        this.CommManager.Send(new CommunicationMessage(node, ReadWriteStatus.Write, FeatureSet.AuxPowerSupply.AuxSupplyVoltage, values));
    }

    /// <summary>
    /// Takes the node's replies about this item; a Return's byte goes into the voltage table before
    /// the waiting action ends.
    /// </summary>
    protected override void HandleMessage(CommunicationMessage message)
    {
        if (message.ItemName != FeatureSet.AuxPowerSupply.AuxSupplyVoltage)
        {
            return;
        }

        if (message.Status == ReadWriteStatus.Return)
        {
            this.FeatureData[FeatureSet.AuxPowerSupply.AuxSupplyVoltage].Rows.Add(message.Data[0]);
        }
        this.EndAction(message.Status, message.Node);
    }
}
