// Stand-in for the host's Utility library: the feature set keys and the types this plug-in uses.
namespace Utility
{
    /// <summary>
    /// A feature of the host's feature set.
    /// </summary>
    public interface IFeatures
    {
        string FeatureId { get; }
    }

    /// <summary>
    /// The keys of the aux power supply feature.
    /// </summary>
    public sealed class AuxPowerSupplyFeature : IFeatures
    {
        public string FeatureId => "AuxPowerSupply";

        public string ShortName => "AuxPower";

        public string AuxSupplyVoltage => "AuxSupplyVoltage";

        public string Values => "AuxPowerSupplyValues";
    }

    public static class FeatureSet
    {
        public static readonly AuxPowerSupplyFeature AuxPowerSupply = new AuxPowerSupplyFeature();
    }
}

namespace Utility.Types
{
    /// <summary>
    /// The user's privileges; this plug-in does not look at them.
    /// </summary>
    public class PrivilegesData
    {
    }

    public enum ReadWriteStatus
    {
        Read,
        Write,
        Return,
        Acknowledge
    }
}
