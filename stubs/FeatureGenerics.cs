// Stand-in for the host's FeatureGenerics library: the view model, data handler, script and
// plug-in bases that a feature plug-in builds on.
using System.Data;
using CommLayer;
using DeviceLayerInterface;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using Utility;
using Utility.Types;

namespace FeatureGenerics
{
    public static class FeatureGenericStrings
    {
        public const string DataHandler_Error_FeatureDataIsInvalid = "The data of feature {0} is invalid and is not saved.";
    }
}

namespace FeatureGenerics.ViewModel
{
    /// <summary>
    /// A setting of a view model; it tells its owner when its value changes.
    /// </summary>
    public abstract class Parameter
    {
        protected Parameter(string key, string readableName)
        {
            this.ReadableName = readableName;
        }

        public event EventHandler ValueChanged;

        public string ReadableName { get; }

        public abstract bool IsValid { get; }

        public abstract void CopyFrom(Parameter other);

        public abstract bool ValueEquals(Parameter other);

        protected void OnValueChanged()
        {
            this.ValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A setting that is valid while Min &lt;= Value &lt;= Max.
    /// </summary>
    public class Parameter<T> : Parameter where T : IComparable<T>
    {
        private T value;

        public Parameter(string key, string readableName) : base(key, readableName)
        {
        }

        public T Min { get; set; }

        public T Max { get; set; }

        public T Value
        {
            get => this.value;
            set
            {
                this.value = value;
                this.OnValueChanged();
            }
        }

        public override bool IsValid => this.Min.CompareTo(this.value) <= 0 && this.value.CompareTo(this.Max) <= 0;

        public override void CopyFrom(Parameter other)
        {
            var source = (Parameter<T>)other;
            this.Min = source.Min;
            this.Max = source.Max;
            this.Value = source.Value;
        }

        public override bool ValueEquals(Parameter other)
        {
            return other is Parameter<T> second && this.value.CompareTo(second.value) == 0;
        }
    }

    /// <summary>
    /// A feature's settings, keyed by parameter name, with their validity and change event.
    /// </summary>
    public abstract class FeatureViewModel : ICloneable
    {
        private bool eventsSuspended;

        protected FeatureViewModel(string featureId, string readableName, int featureVersion, int? featureIdExtension)
        {
            this.FeatureId = featureId;
            this.ReadableName = readableName;
            this.FeatureVersion = featureVersion;
            this.FeatureIdExtension = featureIdExtension;
        }

        /// <summary>
        /// Raised when the model changes; the argument tells whether a parameter's value changed.
        /// </summary>
        public event EventHandler<bool> ViewModelChanged;

        public string FeatureId { get; }

        public string ReadableName { get; }

        public int FeatureVersion { get; }

        public int? FeatureIdExtension { get; }

        public bool HasEnabled { get; protected set; } = true;

        public bool IsValid { get; private set; } = true;

        public Dictionary<string, Parameter> Parameters { get; protected set; }

        public abstract object Clone();

        public abstract void InitializeParameterDictionary();

        public abstract bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration);

        /// <summary>
        /// Copies each parameter's value and limits from a model with the same parameters.
        /// </summary>
        public virtual void Copy(FeatureViewModel model)
        {
            foreach (var parameter in model.Parameters)
            {
                this.Parameters[parameter.Key].CopyFrom(parameter.Value);
            }
            this.Validate();
        }

        public void Validate()
        {
            this.IsValid = this.Parameters.Values.All(parameter => parameter.IsValid);
        }

        public void SubscribeEvents()
        {
            foreach (var parameter in this.Parameters.Values)
            {
                parameter.ValueChanged += this.OnParameterValueChanged;
            }
        }

        public void UnsubscribeEvents()
        {
            foreach (var parameter in this.Parameters.Values)
            {
                parameter.ValueChanged -= this.OnParameterValueChanged;
            }
        }

        public void SuspendEvents()
        {
            this.eventsSuspended = true;
        }

        public void ResumeEvents()
        {
            this.eventsSuspended = false;
        }

        public void InvokeViewModelChanged(bool valueChanged)
        {
            if (!this.eventsSuspended)
            {
                this.ViewModelChanged?.Invoke(this, valueChanged);
            }
        }

        /// <summary>
        /// This model has no enable switch of its own, so only the configuration is compared.
        /// </summary>
        protected bool EqualsWithParams(FeatureViewModel other, bool compareEnable, bool compareConfiguration)
        {
            return !compareConfiguration || this.Parameters.All(parameter => parameter.Value.ValueEquals(other.Parameters[parameter.Key]));
        }

        private void OnParameterValueChanged(object sender, EventArgs e)
        {
            this.Validate();
            this.InvokeViewModelChanged(true);
        }
    }
}

namespace FeatureGenerics.DataHandler
{
    /// <summary>
    /// One item of a feature in the configuration file: its name and its table.
    /// </summary>
    public class FeatureItemData
    {
        public string ItemName { get; set; }

        public DataTable FeatureData { get; set; }
    }

    /// <summary>
    /// A feature's part of the configuration file data.
    /// </summary>
    public class FeatureData
    {
        public FeatureData(string featureId, int? featureIdExtension, int featureVersion)
        {
            this.FeatureId = featureId;
            this.FeatureIdExtension = featureIdExtension;
            this.FeatureVersion = featureVersion;
        }

        public string FeatureId { get; }

        public int? FeatureIdExtension { get; }

        public int FeatureVersion { get; }

        public Dictionary<string, FeatureItemData> ItemData { get; } = new Dictionary<string, FeatureItemData>();
    }

    /// <summary>
    /// The side of a data handler that the host uses to save to and load from its file.
    /// </summary>
    public interface IFileDataHandler
    {
        bool IsDataValidForSaving();

        FeatureViewModel SetFeatureData(FeatureData data, bool allowLoadingEnabled, bool allowLoadingConfiguration);

        FeatureData GetFeatureData(bool allowSaving);
    }

    /// <summary>
    /// Joins a feature's view model to its device script; the host sets Script and the nodes.
    /// </summary>
    public abstract class FeatureDataHandlerBase
    {
        private FeatureScript script;

        protected FeatureDataHandlerBase(FeatureViewModel viewModel, IFeatures feature)
        {
            this.Model = viewModel;
            this.TempModel = (FeatureViewModel)viewModel.Clone();
            this.FeatureId = feature.FeatureId;
        }

        public event EventHandler<string> ErrorMessage;

        public FeatureViewModel Model { get; }

        /// <summary>
        /// The values last read from the device.
        /// </summary>
        public FeatureViewModel TempModel { get; }

        public string FeatureId { get; }

        public NetworkNode ReadNode { get; set; }

        public NetworkNode WriteNode { get; set; }

        public FeatureScript Script
        {
            get => this.script;
            set
            {
                this.script = value;
                this.script.FeatureDataReceived += this.HandleFeatureDataReceived;
            }
        }

        public abstract void ReadConfiguration();

        public abstract void WriteConfiguration();

        public abstract void HandleFeatureDataReceived(string featureName);

        protected void InvokeErrorMessage(string message)
        {
            this.ErrorMessage?.Invoke(this, message);
        }

        protected void ExecuteReadWriteFunction(Action function, string featureName)
        {
            try
            {
                function();
            }
            catch (Exception ex)
            {
                this.InvokeErrorMessage($"{featureName}: {ex.Message}");
            }
        }
    }
}

namespace FeatureGenerics.Scripts
{
    /// <summary>
    /// Talks to device nodes for a feature: runs its queued actions one at a time, each until the
    /// node's reply with the awaited status comes back, and keeps the read data by table name.
    /// </summary>
    public abstract class FeatureScript
    {
        private readonly Queue<QueuedAction> actions = new Queue<QueuedAction>();

        private QueuedAction running;

        protected FeatureScript(ICommunicationManager commManager)
        {
            this.CommManager = commManager;
        }

        /// <summary>
        /// Raised with the action's feature name when a read has ended.
        /// </summary>
        public event Action<string> FeatureDataReceived;

        protected ICommunicationManager CommManager { get; }

        protected Dictionary<string, DataTable> FeatureData { get; } = new Dictionary<string, DataTable>();

        public DataTable GetData(string name)
        {
            return this.FeatureData[name];
        }

        protected void QueueAction(Action action, string featureName, ReadWriteStatus awaitedStatus, NetworkNode node)
        {
            this.actions.Enqueue(new QueuedAction(action, featureName, awaitedStatus, node));
            if (this.running == null)
            {
                this.RunNext();
            }
        }

        /// <summary>
        /// Ends the running action when it waits for this reply.
        /// </summary>
        protected void EndAction(ReadWriteStatus status, NetworkNode node)
        {
            var ended = this.running;
            if (ended == null || ended.AwaitedStatus != status || ended.Node != node)
            {
                return;
            }
            this.running = null;
            if (status == ReadWriteStatus.Return)
            {
                this.FeatureDataReceived?.Invoke(ended.FeatureName);
            }
            this.RunNext();
        }

        private void RunNext()
        {
            if (this.actions.Count > 0)
            {
                this.running = this.actions.Dequeue();
                this.running.Action();
            }
        }

        private record QueuedAction(Action Action, string FeatureName, ReadWriteStatus AwaitedStatus, NetworkNode Node);
    }
}

namespace FeatureGenerics.Interfaces
{
    /// <summary>
    /// What the host takes from a feature plug-in.
    /// </summary>
    public interface IFeaturePlugin
    {
        string FeatureId { get; }

        FeatureScript GetScript(string scriptId, ICommunicationManager commManager, object specialParametersObject = null);

        FeatureViewModel GetViewModel(int featureVersion, string featureId = null, string readableName = null, object specialParametersObject = null);

        void InitializeViewModel(IDeviceProperties properties, FeatureViewModel viewModel, NetworkNode readNode = null);

        FeatureDataHandlerBase GetDataHandler(FeatureViewModel viewModel, IFeatures featureSet = null, PrivilegesData privilegesData = null);
    }
}
