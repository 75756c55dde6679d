using CommLayer;
using FeatureAuxPowerSupply;
using FeatureGenerics.DataHandler;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using Utility;
using Xunit;
using Plugin = FeatureAuxPowerSupply.FeatureAuxPowerSupply;

/// <summary>
/// Each job through the plug-in as the host joins it: new plug-in, then its view model, data
/// handler and script on the device stand-in.
/// </summary>
public class FeatureAuxPowerSupplyTests
{
    /// <summary>
    /// xUnit makes a new instance of the class for each test, so no test sees another's plug-in.
    /// </summary>
    private readonly Plugin plugin = new Plugin();

    [Fact]
    public void HandsTheHostItsParts()
    {
        var viewModel = this.plugin.GetViewModel(1);
        Assert.IsType<AuxPowerSupplyViewModel>(viewModel);
        Assert.Equal(FeatureSet.AuxPowerSupply.FeatureId, viewModel.FeatureId);
        var handler = this.plugin.GetDataHandler(viewModel);
        Assert.IsAssignableFrom<IFileDataHandler>(handler);
        Assert.Same(viewModel, handler.Model);
        Assert.NotNull(this.plugin.GetScript("FeatureAuxPowerScript", new DeviceStandIn()));
        // An unknown script id gives null, not an exception.
        Assert.Null(this.plugin.GetScript("UnknownScript", new DeviceStandIn()));
    }

    [Fact]
    public void ChoosesTheVoltage()
    {
        var viewModel = this.NewViewModel();
        // Keys 0 and 1 are in the list; key 2 is used below as the value that makes the model
        // invalid.
        Assert.Equal(new[] { "24 V", "12 V" }, new[] { viewModel.AuxSupplyVoltageList[0], viewModel.AuxSupplyVoltageList[1] });
        Assert.True(viewModel.IsValid);
        Assert.Equal(0, viewModel.AuxSupplyVoltage.Value);

        var changes = 0;
        viewModel.ViewModelChanged += (sender, valueChanged) => changes++;
        // One set of the value raises one ViewModelChanged and validates the model again.
        viewModel.AuxSupplyVoltage.Value = 2;
        Assert.False(viewModel.IsValid);
        Assert.Equal(1, changes);
        // While events are suspended, validation still runs, because OnParameterValueChanged
        // validates before it tries to raise the event. So the count stays at 1 while IsValid
        // turns true again.
        viewModel.SuspendEvents();
        viewModel.AuxSupplyVoltage.Value = 1;
        viewModel.ResumeEvents();
        Assert.Equal(1, changes);
        Assert.True(viewModel.IsValid);

        var clone = (FeatureViewModel)viewModel.Clone();
        // The clone holds key 1 and only the configuration is compared, so changing the live key
        // to 0 makes them differ.
        Assert.True(viewModel.EqualsViewModelFromDevice(clone, false, true));
        viewModel.AuxSupplyVoltage.Value = 0;
        Assert.False(viewModel.EqualsViewModelFromDevice(clone, false, true));
        viewModel.Copy(clone);
        Assert.Equal(1, viewModel.AuxSupplyVoltage.Value);
        Assert.True(viewModel.IsValid);
        // A model of another feature is refused by Copy and never equals this one.
        Assert.Throws<ArgumentException>(() => viewModel.Copy(new OtherViewModel()));
        Assert.False(viewModel.EqualsViewModelFromDevice(new OtherViewModel(), false, true));
    }

    [Fact]
    public void SavesTheVoltageIntoFileData()
    {
        var viewModel = this.NewViewModel();
        var handler = this.plugin.GetDataHandler(viewModel);
        var fileHandler = (IFileDataHandler)handler;
        string error = null;
        handler.ErrorMessage += (sender, message) => error = message;
        viewModel.AuxSupplyVoltage.Value = 1;
        // Without permission to save, the data carries no items.
        Assert.Empty(fileHandler.GetFeatureData(false).ItemData);

        var data = fileHandler.GetFeatureData(true);
        Assert.Equal((FeatureSet.AuxPowerSupply.FeatureId, 1), (data.FeatureId, data.FeatureVersion));
        var item = Assert.Single(data.ItemData);
        Assert.Equal(FeatureSet.AuxPowerSupply.AuxSupplyVoltage, item.Key);
        // The item's table has one row, and its column named after the item holds the key as a
        // byte.
        Assert.Equal((byte)1, item.Value.FeatureData.Rows[0][FeatureSet.AuxPowerSupply.AuxSupplyVoltage]);
        Assert.Null(error);

        // Key 2 makes the model invalid. Saving then gives no items and raises ErrorMessage, whose
        // text holds the feature id.
        viewModel.AuxSupplyVoltage.Value = 2;
        Assert.False(fileHandler.IsDataValidForSaving());
        Assert.Empty(fileHandler.GetFeatureData(true).ItemData);
        Assert.Contains(FeatureSet.AuxPowerSupply.FeatureId, error);
    }

    [Fact]
    public void LoadsTheVoltageFromFileData()
    {
        var viewModel = this.NewViewModel();
        var fileHandler = (IFileDataHandler)this.plugin.GetDataHandler(viewModel);
        viewModel.AuxSupplyVoltage.Value = 1;
        var data = fileHandler.GetFeatureData(true);
        // The live model is set back to 0 to show that loading leaves it alone.
        viewModel.AuxSupplyVoltage.Value = 0;

        // SetFeatureData hands back a separate model holding the loaded key 1.
        var loaded = (AuxPowerSupplyViewModelData)fileHandler.SetFeatureData(data, false, true);
        Assert.Equal(1, loaded.AuxSupplyVoltage.Value);
        Assert.True(loaded.IsValid);
        Assert.Equal(0, viewModel.AuxSupplyVoltage.Value);
        // With configuration loading off, or with data that has no items, the returned key is 0.
        Assert.Equal(0, ((AuxPowerSupplyViewModelData)fileHandler.SetFeatureData(data, false, false)).AuxSupplyVoltage.Value);
        Assert.Equal(0, ((AuxPowerSupplyViewModelData)fileHandler.SetFeatureData(fileHandler.GetFeatureData(false), false, true)).AuxSupplyVoltage.Value);

        // An out-of-range byte in the file loads into an invalid model instead of throwing.
        data.ItemData[FeatureSet.AuxPowerSupply.AuxSupplyVoltage].FeatureData.Rows[0][0] = (byte)2;
        Assert.False(fileHandler.SetFeatureData(data, false, true).IsValid);
    }

    [Fact]
    public void WritesTheVoltageToTheDevice()
    {
        var (viewModel, handler, device) = this.OnDevice();
        viewModel.AuxSupplyVoltage.Value = 1;
        handler.WriteConfiguration();
        Assert.Equal(new byte[] { 1 }, device.Holds(handler.WriteNode, FeatureSet.AuxPowerSupply.AuxSupplyVoltage));
    }

    [Fact]
    public void ReadsTheVoltageFromTheDevice()
    {
        var (viewModel, handler, device) = this.OnDevice();
        var fromDevice = (AuxPowerSupplyViewModelData)handler.TempModel;
        viewModel.AuxSupplyVoltage.Value = 1;
        handler.WriteConfiguration();
        viewModel.AuxSupplyVoltage.Value = 0;

        // The Return reply passes through the script's HandleMessage and FeatureDataReceived into
        // TempModel before ReadConfiguration returns.
        handler.ReadConfiguration();
        Assert.Equal(1, fromDevice.AuxSupplyVoltage.Value);
        Assert.Equal(0, viewModel.AuxSupplyVoltage.Value);
        Assert.False(viewModel.EqualsViewModelFromDevice(fromDevice, false, true));

        // A second write and read reports the newly written 0, not the earlier 1.
        handler.WriteConfiguration();
        handler.ReadConfiguration();
        Assert.Equal(0, fromDevice.AuxSupplyVoltage.Value);
    }

    private AuxPowerSupplyViewModel NewViewModel()
    {
        return (AuxPowerSupplyViewModel)this.plugin.GetViewModel(1);
    }

    private (AuxPowerSupplyViewModel, FeatureDataHandlerBase, DeviceStandIn) OnDevice()
    {
        var device = new DeviceStandIn();
        var viewModel = this.NewViewModel();
        var handler = this.plugin.GetDataHandler(viewModel);
        handler.Script = this.plugin.GetScript("FeatureAuxPowerScript", device);
        handler.ReadNode = handler.WriteNode = new NetworkNode();
        return (viewModel, handler, device);
    }

    /// <summary>
    /// A model of another feature with an empty parameter dictionary, for the Copy and compare
    /// rejection checks.
    /// </summary>
    private class OtherViewModel : FeatureViewModel
    {
        public OtherViewModel() : base("Other", "Other", 1, null)
        {
            this.Parameters = new Dictionary<string, Parameter>();
        }

        public override object Clone() => new OtherViewModel();

        public override void InitializeParameterDictionary()
        {
        }

        public override bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration) => false;
    }
}
