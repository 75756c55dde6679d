// Plays the host's part: loads the plug-in, chooses the aux supply voltage key given as the first
// argument, writes it to a device stand-in and reads it back, then saves it and loads it again.
using CommLayer;
using FeatureAuxPowerSupply;
using FeatureGenerics.DataHandler;
using NetworkLayout;
using Utility;
using Plugin = FeatureAuxPowerSupply.FeatureAuxPowerSupply;

var plugin = new Plugin();
var viewModel = (AuxPowerSupplyViewModelData)plugin.GetViewModel(1);
var handler = plugin.GetDataHandler(viewModel);
var fileHandler = (IFileDataHandler)handler;
handler.Script = plugin.GetScript("FeatureAuxPowerScript", new DeviceStandIn());
handler.ReadNode = handler.WriteNode = new NetworkNode();
handler.ErrorMessage += (sender, message) => Console.WriteLine($"Error: {message}");

string Describe(AuxPowerSupplyViewModelData model) =>
    $"key {model.AuxSupplyVoltage.Value} ({model.AuxSupplyVoltageList.GetValueOrDefault(model.AuxSupplyVoltage.Value, "not in the list")})";

viewModel.AuxSupplyVoltage.Value = byte.Parse(args.FirstOrDefault() ?? "0");
Console.WriteLine($"Chosen {viewModel.AuxSupplyVoltage.ReadableName}: {Describe(viewModel)}, model is {(viewModel.IsValid ? "valid" : "invalid")}");
if (!viewModel.IsValid)
{
    fileHandler.GetFeatureData(true);
    return;
}

handler.WriteConfiguration();
handler.ReadConfiguration();
Console.WriteLine($"Device returned: {Describe((AuxPowerSupplyViewModelData)handler.TempModel)}");

var data = fileHandler.GetFeatureData(true);
var item = data.ItemData[FeatureSet.AuxPowerSupply.AuxSupplyVoltage];
Console.WriteLine($"Saved for {data.FeatureId} version {data.FeatureVersion}: item {item.ItemName} = {item.FeatureData.Rows[0][0]}");

var loaded = (AuxPowerSupplyViewModelData)fileHandler.SetFeatureData(data, false, true);
Console.WriteLine($"Loaded: {Describe(loaded)}, model is {(loaded.IsValid ? "valid" : "invalid")}");
