using System.Data;

using FeatureAuxPowerSupply;
using FeatureGenerics.DataHandler;
using FeatureGenerics.ViewModel;
using Utility;
using NetworkLayout;
using Utility.Types;

/// <summary>
/// Data handler that moves the single aux supply voltage byte between the view model, the device
/// script and configuration file tables.
/// </summary>
class AuxPowerSupplyDataHandler : FeatureDataHandlerBase, IFileDataHandler
{
    #region Private Properties

    private AuxPowerSupplyViewModelData Parameters
    {
        get => (AuxPowerSupplyViewModelData)this.Model;
    }

    private AuxPowerSupplyViewModelData tempParameters
    {
        get => (AuxPowerSupplyViewModelData) this.TempModel;
    }

    #endregion

    #region Constructor

    public AuxPowerSupplyDataHandler(FeatureViewModel viewModel) : base(viewModel, FeatureSet.AuxPowerSupply)
    {

    }

    #endregion

    #region IFileDataHandler Implementations

    /// <summary>
    /// Returns false if the model is not valid
    /// </summary>
    /// <returns>True if valid</returns>
    public bool IsDataValidForSaving()
    {
        return this.Model.IsValid;
    }



    /// <summary>
    /// Sets the values after a file load
    /// </summary>
    /// <param name="data">Data to set</param>
    /// <param name="allowLoadingEnabled">Should an enable be loaded?</param>
    /// <param name="allowLoadingConfiguration">Should the configuration be load?</param>
    public FeatureViewModel SetFeatureData(FeatureData data, bool allowLoadingEnabled, bool allowLoadingConfiguration)
    {
        FeatureItemData auxSupplyVoltageData;


        // Loading works on a clone, so the live Parameters model stays unchanged until the caller
        // applies the returned model.
        var returnModel = (AuxPowerSupplyViewModelData)Parameters.Clone();
        if (allowLoadingConfiguration)
        {
            // Events are suspended so that setting the value raises no change notifications
            // partway through the load; ResumeEvents must follow.
            returnModel.SuspendEvents();

            // Reads only the first row of the item table; a file saved without this item keeps the
            // current value, and an empty table throws here.
            if (data.ItemData.TryGetValue(FeatureSet.AuxPowerSupply.AuxSupplyVoltage, out auxSupplyVoltageData))
            {
                returnModel.AuxSupplyVoltage.Value = (byte)auxSupplyVoltageData.FeatureData.Rows[0][FeatureSet.AuxPowerSupply.AuxSupplyVoltage];
            }

            returnModel.ResumeEvents();
        }

        // Validation runs even when configuration loading is not allowed, so the returned clone
        // always carries a current validity state.
        returnModel.Validate();
        return returnModel;
    }

    /// <summary>
    /// Builds the FeatureData object
    /// </summary>
    public FeatureData GetFeatureData(bool allowSaving)
    {
        FeatureItemData fidAuxSupplyVoltage;

        var returnData = new FeatureData(FeatureId, Model.FeatureIdExtension, Model.FeatureVersion);
        // An invalid model reports an error and returns a FeatureData with no items, so the caller
        // still receives an object.
        if (!Parameters.IsValid)
        {
            var error = string.Format(FeatureGenerics.FeatureGenericStrings.DataHandler_Error_FeatureDataIsInvalid, base.FeatureId);
            InvokeErrorMessage(error);
            return returnData;
        }

        if (!allowSaving)
        {
            return returnData;
        }

        // The table and column are both named after the item key, matching the column that
        // SetFeatureData reads back.
        var auxSupplyVoltageDataTableData = new DataTable(FeatureSet.AuxPowerSupply.AuxSupplyVoltage);
        {
            auxSupplyVoltageDataTableData.Columns.Add(FeatureSet.AuxPowerSupply.AuxSupplyVoltage,typeof(byte));
            auxSupplyVoltageDataTableData.Rows.Add(Parameters.AuxSupplyVoltage.Value);

            fidAuxSupplyVoltage = new FeatureItemData
            {
                ItemName = FeatureSet.AuxPowerSupply.AuxSupplyVoltage,
                FeatureData = auxSupplyVoltageDataTableData
            };
        }

        returnData.ItemData.Add(fidAuxSupplyVoltage.ItemName, fidAuxSupplyVoltage);

        return returnData;
    }
            #endregion

    #region Override Functions

    public override void ReadConfiguration()
    {
        var script = (AuxPowerSupplyScript)this.Script;
        // The read is queued on the script; the value arrives later through
        // HandleFeatureDataReceived under the Values feature name.
        this.ExecuteReadWriteFunction(() => script.QueueReadAction(ReadNode), FeatureSet.AuxPowerSupply.Values);
    }

    public override void WriteConfiguration()
    {
        var script = (AuxPowerSupplyScript)this.Script;
        // The device payload is exactly one byte holding the list key (0 or 1), not a voltage in
        // volts.
        byte[] values = new byte[1] {Parameters.AuxSupplyVoltage.Value};
        this.ExecuteReadWriteFunction(() => script.QueueWriteAction(values, WriteNode), FeatureSet.AuxPowerSupply.Values);
    }
    #endregion
    /// <summary>
    /// Handles the Reading Data received
    /// </summary>
    /// <param name="featureName">Name of the feature to which data is received</param>
    public override void HandleFeatureDataReceived(string featureName)
    {
        if (featureName == FeatureSet.AuxPowerSupply.Values)
        {
            var features = Script.GetData(FeatureSet.AuxPowerSupply.AuxSupplyVoltage);
            // Received data goes to the temporary model, not Parameters; the device value is kept
            // apart from the edited value.
            tempParameters.AuxSupplyVoltage.Value = features.Rows[0].Field<byte>(FeatureSet.AuxPowerSupply.AuxSupplyVoltage);
        }
    }
}
