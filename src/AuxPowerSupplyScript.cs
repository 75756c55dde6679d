/*
 * Base script that keeps a single-column byte table for the aux supply voltage and queues read and
 * write actions under the feature's Values name. Subclasses supply the node read, the node write
 * and the message handling that the queued lambdas and replies rely on.
 */
using System.Data;
using CommLayer;
using CommLayerInterface;
using NetworkLayout;
using FeatureGenerics.Scripts;
using Utility;
using Utility.Types;

abstract class AuxPowerSupplyScript : FeatureScript
{

    #region Constructor
    protected AuxPowerSupplyScript(ICommunicationManager commManager) : base(commManager)
    {
        // The table is stored under the same name as its only column, which is also the key the
        // data handler passes to GetData before reading row 0.
        System.Data.DataTable auxPowerSupplyTable = new System.Data.DataTable(FeatureSet.AuxPowerSupply.AuxSupplyVoltage);

        auxPowerSupplyTable.Columns.Add(FeatureSet.AuxPowerSupply.AuxSupplyVoltage, typeof(byte));

        FeatureData.Add(FeatureSet.AuxPowerSupply.AuxSupplyVoltage, auxPowerSupplyTable);
    }
    #endregion

    #region Public Interface

    internal void QueueReadAction(NetworkNode node)
    {
        // Earlier results are dropped before the read is queued, so the table holds no rows until
        // the new read fills it.
        this.FeatureData[FeatureSet.AuxPowerSupply.AuxSupplyVoltage].Clear();

        this.QueueAction(() => this.ReadNode(node),
            FeatureSet.AuxPowerSupply.Values,
            ReadWriteStatus.Return,
            node
        );
    }

    internal void QueueWriteAction(byte[] values, NetworkNode node)
    {
        // Unlike the read, a write leaves the table as it is and is queued with Acknowledge rather
        // than Return.
        this.QueueAction(() => this.OnWriteNode(values, node),
            FeatureSet.AuxPowerSupply.Values,
            ReadWriteStatus.Acknowledge,
            node
        );
    }
    #endregion
    protected abstract void ReadNode(NetworkNode node);

    protected abstract void OnWriteNode(byte[] values, NetworkNode node);

    protected abstract void HandleMessage(CommunicationMessage message);
}
