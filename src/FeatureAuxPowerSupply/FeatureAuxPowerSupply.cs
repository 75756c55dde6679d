/*
 * Plugin entry that hands the host the aux power supply script, view model and data handler,
 * building a new one on each successful call.
 */
using System.Resources;
using System.Runtime.CompilerServices;
using CommLayer;
using DeviceLayerInterface;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Interfaces;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using Utility;
using Utility.Types;


namespace FeatureAuxPowerSupply
{
    public class FeatureAuxPowerSupply : IFeaturePlugin
    {
        public string FeatureId => FeatureSet.AuxPowerSupply.FeatureId;

        public FeatureScript GetScript(string scriptId, ICommunicationManager commManager,object specialParametersObject=null)
        {
            switch (scriptId)
            {
                // Only this script id is known; any other id yields null, which callers have to
                // handle.
                case ("FeatureAuxPowerScript"):
                    return new FeatureScript_1_0(commManager);

                default:
                    return null;
            }
        }

        public FeatureViewModel GetViewModel(int featureVersion, string featureId = null, string readableName = null,object specialParametersObject=null)
        {
            // Only featureVersion is passed through; the id and readable name always come from the
            // feature set, so the optional arguments have no effect.
            return new AuxPowerSupplyViewModel(FeatureSet.AuxPowerSupply.FeatureId, FeatureSet.AuxPowerSupply.ShortName, featureVersion);
        }

        public void InitializeViewModel(IDeviceProperties properties, FeatureViewModel viewModel, NetworkNode readNode = null)
        {
            
        }

        public FeatureDataHandlerBase GetDataHandler(FeatureViewModel viewModel, IFeatures featureSet = null,PrivilegesData privilegesData=null)
        {
            // The handler receives only the view model; featureSet and privilegesData are not
            // used.
            return new AuxPowerSupplyDataHandler(viewModel);
        }
    }
}
