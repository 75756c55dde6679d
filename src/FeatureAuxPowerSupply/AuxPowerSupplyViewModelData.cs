/*
 * View model for the aux supply voltage, a single byte parameter whose range and starting value
 * come from the keys of the defaults table. The protected constructor builds the parameter
 * dictionary and then applies the defaults. Cloning builds a fresh dictionary and copies values
 * without applying defaults. Copy and the device comparison accept only this type: Copy throws on
 * any other type, while the comparison returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FeatureGenerics.ViewModel;
using Utility;

namespace FeatureAuxPowerSupply
{
    public class AuxPowerSupplyViewModelData : FeatureViewModel
    {
        #region Public Variables
        /// <summary>
        /// Casts the entry built in InitializeParameterDictionary, so the cast holds only while
        /// that entry stays a Parameter&lt;byte&gt;.
        /// </summary>
        public Parameter<byte> AuxSupplyVoltage => (Parameter<byte>)this.Parameters[FeatureSet.AuxPowerSupply.AuxSupplyVoltage];

        public Dictionary<byte, string> AuxSupplyVoltageList => AuxPowerSupplyDefaults.AuxSupplyVoltageList;

        #endregion

        #region ConstructorAndDestructor
        /// <summary>
        /// Constructor for Settings ViewModel
        /// </summary>
        /// <param name="featureId"></param>
        /// <param name="readableName"></param>
        /// <param name="featureVersion"></param>
        /// <param name="featureIdExtension"></param>
        protected AuxPowerSupplyViewModelData(string featureId, string readableName, int featureVersion = 1, int? featureIdExtension = null): base(featureId, readableName, featureVersion, featureIdExtension)
        {
            HasEnabled = false;
            // Must run before InitializeDefaults, which reaches the parameter through this
            // dictionary.
            this.InitializeParameterDictionary();
            this.InitializeDefaults();
        }

        /// <summary>
        /// Constructor for cloning
        /// </summary>
        /// <param name="other">the object to copy</param>
        private AuxPowerSupplyViewModelData(AuxPowerSupplyViewModelData other) : base(other.FeatureId, other.ReadableName, other.FeatureVersion, other.FeatureIdExtension)
        {
            this.InitializeParameterDictionary();
            // Calls the base Copy directly, so neither the type check nor the change notification
            // of the overrides runs while cloning.
            base.Copy(other);
        }
        #endregion

        #region Public Functions



        /// <summary>
        /// Standard clone method.
        /// </summary> 
        public override object Clone()
        {
            // Always builds this base type, so cloning an AuxPowerSupplyViewModel yields an object
            // whose constructor never subscribed events.
            return new AuxPowerSupplyViewModelData(this);
        }

        /// <summary>
        /// Copy function for the model
        /// </summary>
        /// <param name="model">the Feature Viewmodel that has the values to copy</param>
        public override void Copy(FeatureViewModel model)
        {

            // A model of another type throws instead of being partly copied.
            if (!(model is AuxPowerSupplyViewModelData other))
            {
                throw new ArgumentException(Strings.Copy_Error_FailedToCopy);
            }
            base.Copy(model);
            this.InvokeViewModelChanged(false);
        }


        public override bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration)
        {
            if (!(other is AuxPowerSupplyViewModelData second))
            {
                return false;
            }

            return this.EqualsWithParams(second, compareEnable, compareConfiguration);
        }

        #endregion


        #region Private Functions


        /// <summary>
        /// Initializes the parameter dictionary
        /// </summary>
        public sealed override void InitializeParameterDictionary()
        {
            this.Parameters = new Dictionary<string, Parameter>()
            {
                {FeatureSet.AuxPowerSupply.AuxSupplyVoltage, new Parameter<byte>(FeatureSet.AuxPowerSupply.AuxSupplyVoltage, Strings.ParameterName_AuxSupplyVoltage)},

            };
        }

        public void InitializeDefaults()
        {
            // With keys 0 and 1 this gives Max 1, Min 0 and a starting Value of 0, the first entry
            // of the list; adding a key outside that span widens the range.
            this.AuxSupplyVoltage.Max = AuxPowerSupplyDefaults.AuxSupplyVoltageList.Keys.Max();
            this.AuxSupplyVoltage.Min = AuxPowerSupplyDefaults.AuxSupplyVoltageList.Keys.Min();
            this.AuxSupplyVoltage.Value = AuxPowerSupplyDefaults.AuxSupplyVoltageList.Keys.Min();
        }
        #endregion
    }
}
