using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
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
    public static class AuxPowerSupplyDefaults
    {
        public static Dictionary<byte, string> AuxSupplyVoltageList => new Dictionary<byte, string>() 
        {
            { 0, Strings.AuxSupplyVoltageValue_24V},
            { 1, Strings.AuxSupplyVoltageValue_12V }
        };
    }

    public sealed class AuxPowerSupplyViewModel : AuxPowerSupplyViewModelData
    {
        public AuxPowerSupplyViewModel(string featureId, string readableName, int featureVersion = 1, int? featureIdExtension = null)
            : base(featureId, readableName, featureVersion, featureIdExtension)

        {
            this.SubscribeEvents();

        }

        public override void Copy(FeatureViewModel model)
        {
            this.UnsubscribeEvents();
            base.Copy(model);
            this.SubscribeEvents();
            this.InvokeViewModelChanged(false);
        }

    }

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [DebuggerNonUserCode]
    [CompilerGenerated]
    internal class Strings
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("FeatureAuxPowerSupply.Resources.FeatureAuxPowerSupplyStrings", typeof(Strings).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string ParameterName_AuxSupplyVoltage
        {
            get
            {
                return ResourceManager.GetString("ParameterName_AuxSupplyVoltage", resourceCulture);
            }
        }

        internal static string AuxSupplyVoltageValue_24V
        {
            get
            {
                return ResourceManager.GetString("AuxSupplyVoltageValue_24V", resourceCulture);
            }
        }

        internal static string AuxSupplyVoltageValue_12V
        {
            get
            {
                return ResourceManager.GetString("AuxSupplyVoltageValue_12V", resourceCulture);
            }
        }

        internal static string Copy_Error_FailedToCopy
        {
            get
            {
                return ResourceManager.GetString("Copy_Error_FailedToCopy", resourceCulture);
            }
        }
    }
}
