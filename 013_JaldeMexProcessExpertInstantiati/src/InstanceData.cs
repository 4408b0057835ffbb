/*
 * Keeps a snapshot of an instance's solver state in one entry of a local content container and
 * pushes that snapshot back onto the solver objects. The snapshot holds parameter values, validity
 * flags, validation messages and paths, reference type enabled flags, role internal-connection
 * flags and external link info. Update rebuilds the snapshot from the parent's solver instance,
 * writes it with DataContractSerializer and drops the in-memory copy; LoadData reads it back
 * lazily whenever Field is null. Synchronize loads once, then applies the snapshot on two parallel
 * tasks that only read the shared Field. CheckSum hashes the snapshot with the parent path and
 * caches the text until the next Update, while the migration and conflict methods read and rewrite
 * the entry with BinaryFormatter instead.
 */
namespace JaldeMex.ProcessExpert.Instantiation
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Formatters.Binary;
	using System.Security.Cryptography;
	using System.Text;
	using System.Threading.Tasks;
	using FoundationUtils;
	using JaldeMex.ProcessExpert.Data.Attribute;
	using JaldeMex.ProcessExpert.FoundationServices;
	using JaldeMex.ProcessExpert.Repository;
	using JaldeMex.ProcessExpert.Solver;

	[DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    [Persistible]
    internal class InstanceData : Data.Entity
    {
        /// <summary>
        /// Entry name inside the local content under which every read and write of the snapshot is
        /// stored.
        /// </summary>
        private const string DataFileName = "Data";
        /// <summary>
        /// Hex text of the last computed hash; null means CheckSum must recompute it, and Update
        /// sets it back to null.
        /// </summary>
        private string checkSumCache;

        [Persistent]
        private Data.Reference<Instance> parentReference;

        [Persistent]
        private Data.Reference<LocalContent> dataFileReference;
        
        /// <summary>
        /// Creates a new floating local content and registers an empty entry under DataFileName in
        /// it, before any snapshot has been written.
        /// </summary>
        public InstanceData(Instance parent)
        {
            this.Parent = parent;
            this.DataFile = DomainRoot.CreateFloatingLocalContent<LocalData>();

            using (MemoryStream memoryStream = new MemoryStream())
            {
                this.DataFile.AddFile(InstanceData.DataFileName, memoryStream);
            }
        }

        #region Public Properties

        [Persistent]
        public Instance Parent
        {
            get
            {
                return (Instance)this.parentReference;
            }

            private set
            {
                // Raises OnModified only when the reference actually changes, passing the new
                // value and the previous one.
                if (this.parentReference != value)
                {
                    Instance oldInstance = (Instance)this.parentReference;
                    this.parentReference = value;
                    this.OnModified(nameof(InstanceData.Parent), value, oldInstance);
                }
            }
        }

        [Persistent]
        private LocalContent DataFile
        {
            get
            {
                return (LocalContent)this.dataFileReference;
            }

            set
            {
                if (this.dataFileReference != value)
                {
                    LocalContent oldLocalContent = (LocalContent)this.dataFileReference;
                    this.dataFileReference = value;
                    this.OnModified("DataFile", value, oldLocalContent);
                }
            }
        }

        #endregion Public Properties

        #region Private Properties

        /// <summary>
        /// Deserialized snapshot held in memory; null means not loaded. LoadData and
        /// LoadDataForMigration fill it, while Update, Unload and SynchronizeConflictParameter set
        /// it to null.
        /// </summary>
        private InstanceDataField Field { get; set; }

        #endregion Private Properties

        #region ImplementationMethods

        /// <summary>
        /// Deletes the backing local content first, then lets the base class evict the entity.
        /// </summary>
        public override void Evict()
        {
            DomainRoot.DeleteLocalContent(this.DataFile);
            base.Evict();
        }

        /// <summary>
        /// LoadData has to finish before either task starts, because both tasks read Field; Parent
        /// is read once into a local that both tasks share. WaitAll blocks until both are done and
        /// rethrows any task failure wrapped in an AggregateException.
        /// </summary>
        public void Synchronize()
        {
            this.LoadData();
            Instance instance = this.Parent;
            Task taskSyncParameter = Task.Run(() => { this.SynchronizeParameterInformation(instance); });

            Task taskSyncReferenceTypes = Task.Run(() => { this.SynchronizeReferenceTypesInformation(instance); });

            Task.WaitAll(taskSyncParameter, taskSyncReferenceTypes);
        }

        /// <summary>
        /// synchronize Paramater
        /// </summary>
        /// <param name="instance"></param>
        private void SynchronizeParameterInformation(Instance instance)
        {
            this.SynchronizeParameter(instance);
        }

        /// <summary>
        /// Synchronize Reference Type,
        /// Extennal Link Info
        /// </summary>
        /// <param name="instance"></param>
        private void SynchronizeReferenceTypesInformation(Instance instance)
        {
            // On this task, reference type flags are applied before external links are rebuilt.
            this.SynchronizeReferenceTypes(instance);
            this.SynchronizeExternalLinkInfo(instance);
        }

        /// <summary>
        /// synchronize external link info
        /// </summary>
        /// <param name="instance"></param>
        private void SynchronizeExternalLinkInfo(Instance instance)
        {
            // LinkData is dereferenced without a check; UpdateInstanceData never stores null here,
            // because it substitutes an empty ExternalLinkInfo.
            ExternalLinkInfo linkData = this.Field.LinkData;

            List<ExternalLinkedRoleInfo> externalLinkedRoleInfos = linkData.ExternalLinkedRoleInfos;
            if (externalLinkedRoleInfos != null)
            {
                foreach (ExternalLinkedRoleInfo externalLinkedRoleInfo in externalLinkedRoleInfos)
                {
                    // Roles are looked up by their stored full path; an entry whose role is not
                    // found is skipped, and the role's existing links stay as they are.
                    Role role = instance.SolverInstance.GetObject<Role>(externalLinkedRoleInfo.OwnerFullPath);
                    if (role != null)
                    {
                        InstanceHelper.ClearAndAddRange(role.ExternalLinkedRoles, externalLinkedRoleInfo.LinkedRoles);
                    }
                }
            }

            List<ExternalLinkedParameterInfo> externalLinkedParameterInfos = linkData.ExternalLinkedParameterInfos;
            if (externalLinkedParameterInfos != null)
            {
                foreach (ExternalLinkedParameterInfo externalLinkedParameterInfo in externalLinkedParameterInfos)
                {
                    // Because of the as cast, a path that resolves to a parameter which is not an
                    // InterfaceParameter is skipped in the same way as a path that is not found.
                    InterfaceParameter interfaceParameter =
                        instance.SolverInstance.GetParameter(externalLinkedParameterInfo.OwnerPath) as
                            InterfaceParameter;
                    if (interfaceParameter != null)
                    {
                        InstanceHelper.ClearAndAddRange(interfaceParameter.ExternalDependencies, externalLinkedParameterInfo.LinkedDependencyParameters);
                        InstanceHelper.ClearAndAddRange(interfaceParameter.ExternalDependents, externalLinkedParameterInfo.LinkedDependentParameters);
                    }
                }
            }

        }

        /// <summary>
        /// sync the reference types
        /// </summary>
        /// <param name="instance"></param>
        private void SynchronizeReferenceTypes(Instance instance)
        {
            // ElementStates is positional: the i-th reference type receives the i-th stored flag,
            // so the enumeration order of AllReferenceType must match the order in which
            // UpdateInstanceData appended the flags. For example, with 5 reference types and 3
            // stored flags, the first 3 are synchronized and the last 2 are only traced.
            IEnumerable<ReferenceType> referenceTypes = instance.SolverInstance.AllReferenceType;

            int count = 0;

            foreach (ReferenceType referenceType in referenceTypes)
            {
                if (count < this.Field.ElementStates.Count())
                {
                    referenceType.SynchronizeIsEnabled(this.Field.ElementStates[count++]);
                }
                else
                {
                    PlatformServiceHub.Instance.Logger
                        .Trace(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                "Reference Type exceeds the number of Element States for '{0}'",
                                referenceType.Identifier));
                }
            }

            // Second pass with its own counter: roles alone consume InterfaceInternalStates,
            // matching UpdateInstanceData, which appends a flag only for a Role.
            count = 0;

            foreach (Role role in referenceTypes.OfType<Role>())
            {
                if (count < this.Field.InterfaceInternalStates.Count())
                {
                    role.SynchronizeInternallyConnectedValue(this.Field.InterfaceInternalStates[count++]);
                }
                else
                {
                    PlatformServiceHub.Instance.Logger
                        .Trace(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                "Role exceeds the number of Interface Internal States for '{0}'",
                                role.Identifier));
                }
            }
        }

        /// <summary>
        /// sync the parameters based on the number of parameters available in the instance
        /// </summary>
        /// <param name="instance"></param>
        private void SynchronizeParameter(Instance instance)
        {
            // Two strategies: positional matching when all three stored lists have exactly one
            // entry per current parameter, otherwise lookup by full path.
            IEnumerable<Parameter> parameters = instance.SolverInstance.AllParameters;

            int count = 0;

            int NoOfParameters = parameters.Count();

            // For example, 4 parameters and three lists of 4 entries each send stored entries 0 to
            // 3 to the parameters in enumeration order.
            if (NoOfParameters == Field.ParameterValues.Count && NoOfParameters == Field.ParameterStates.Count && NoOfParameters == Field.ParameterValidationMessages.Count)
            {
                foreach (Parameter parameter in parameters)
                {
                    string parameterValue = this.Field.ParameterValues[count];
                    bool parameterState = this.Field.ParameterStates[count];
                    string parameterValidationMessages = this.Field.ParameterValidationMessages[count];

                    parameter.SynchronizeData(parameterValue, parameterState, parameterValidationMessages);
                    count++;
                }

            }
            else if (Field.ParameterPath != null)
            {
                foreach (Parameter parameter in parameters)
                {
                    if (Field.ParameterPath.Contains(parameter.FullPath))
                    {
                        // The found position indexes the value, state and message lists, which is
                        // only correct while all four lists were filled in step.
                        int index = Field.ParameterPath.FindIndex(x => x == parameter.FullPath);
                        string parameterValue = this.Field.ParameterValues[index];
                        bool parameterState = this.Field.ParameterStates[index];
                        string parameterValidationMessages = this.Field.ParameterValidationMessages[index];
                        parameter.SynchronizeData(parameterValue, parameterState, parameterValidationMessages);
                    }
                    else
                    {
                        // A parameter with no stored path is reset to an empty value, a valid
                        // state and an empty message.
                        parameter.SynchronizeData(string.Empty, true, string.Empty);
                    }
                }
            }
            
        }

        /// <summary>
        /// update the instance data
        /// </summary>
        private void UpdateInstanceData()
        {          
                // Rebuilds the snapshot from scratch; each parameter appends one entry to each of
                // the four lists, so a given index refers to the same parameter in all of them.
                IList<Parameter> parameters = this.Parent.SolverInstance.AllParameters;
                this.Field = new InstanceDataField();
                foreach (Parameter parameter in parameters)
                {
                    string value = parameter.GetStringValue();
                    bool isValid = parameter.IsValid;
                    string message = parameter.ValidationErrorMessage;

                    this.Field.ParameterValues.Add(value);
                    this.Field.ParameterStates.Add(isValid);
                    this.Field.ParameterValidationMessages.Add(message);
                    this.Field.ParameterPath.Add(parameter.FullPath);
                }

                foreach (ReferenceType referenceType in this.Parent.SolverInstance.AllReferenceType)
                {
                    this.Field.ElementStates.Add(referenceType.IsEnabled);
                    // Only roles add an internal-connection flag, so InterfaceInternalStates is
                    // shorter than ElementStates whenever some reference types are not roles.
                    if (referenceType is Role role)
                    {
                        this.Field.InterfaceInternalStates.Add(role.IsInternallyConnected);
                    }
                }

                // A missing link info is replaced by an empty one, so readers of LinkData can
                // always dereference it.
                ExternalLinkInfo externalLinkInfo = this.Parent.ExternalLinkInfo ?? new ExternalLinkInfo();
                this.Field.LinkData = externalLinkInfo;
        }

        private void LoadData()
        {
            // An already loaded Field takes precedence over the stored entry, so unsaved in-memory
            // changes are not overwritten by a reload.
            if (this.Field == null)
            {
                LocalContent localContent = this.DataFile;
                if (localContent != null)
                {
                    using (Stream objectBinarystream = localContent.GetStream(InstanceData.DataFileName))
                    {
                        DataContractSerializer ser = new DataContractSerializer(typeof(InstanceDataField));
                        this.Field = ser.ReadObject(objectBinarystream) as InstanceDataField;
                    }
                }
            }
        }

        /// <summary>
        /// Same lazy guard as LoadData, but reads the entry with BinaryFormatter, whose binder is
        /// limited to the types listed in InstanceDataFieldTypes.
        /// </summary>
        private void LoadDataForMigration()
        {
            if (this.Field == null)
            {
                LocalContent localContent = this.DataFile;
                if (localContent != null)
                {
                    using (Stream objectBinarystream = localContent.GetStream(InstanceData.DataFileName))
                    {
                        var binaryFormatter = new BinaryFormatter { Binder = new AllowedTypesBinder("an instance data file", InstanceDataFieldTypes) };
                        this.Field = binaryFormatter.Deserialize(objectBinarystream) as InstanceDataField;
                    }
                }
            }
        }

        /// <summary>
        /// commitImmediately chooses between UnsafeCopyStream and AddFile to store the serialized
        /// snapshot under the same entry name.
        /// </summary>
        public void Update(bool commitImmediately)
        {
            this.UpdateInstanceData();

            using (MemoryStream memoryStream = new MemoryStream())
            {
                DataContractSerializer serializer = new DataContractSerializer(typeof(InstanceDataField));
                serializer.WriteObject(memoryStream, Field);

                // WriteObject leaves the position at the end of the stream; without rewinding, the
                // store call would read zero bytes.
                memoryStream.Seek(0, SeekOrigin.Begin);
                if (commitImmediately)
                {
                    this.DataFile.UnsafeCopyStream(InstanceData.DataFileName, memoryStream);
                }
                else
                {
                    this.DataFile.AddFile(InstanceData.DataFileName, memoryStream);
                }
            }

            // Dropping Field makes the next reader load what was just written, and clearing the
            // cache forces CheckSum to recompute.
            this.Field = null;
            this.checkSumCache = null;
        }
        

        /// <summary>
        /// Loads the snapshot if needed and returns the link info object held by the loaded Field.
        /// </summary>
        public ExternalLinkInfo GetExternalLinkData()
        {
            this.LoadData();
            return this.Field.LinkData;
        }

        /// <summary>
        /// Unload the InstanceData.Field to release the memory.
        /// </summary>
        public void Unload()
        {
            this.Field = null;
        }

        /// <summary>
        /// Hash input, in order: each parameter value as ASCII, with null or empty written as a
        /// single zero byte; then one byte per flag for element states, interface internal states
        /// and parameter states, in that order; then the parent's full path as ASCII. For example,
        /// values "ab" and "" give 61 62 00, and flags true, false give 01 00. The SHA-256 digest
        /// is returned as dash-separated hex; validation messages, paths and link data do not
        /// affect it.
        /// </summary>
        public string CheckSum
        {
            get
            {
                if (checkSumCache != null)
                    return checkSumCache;

                LoadData();

                List<byte> totalValues = new List<byte>();
                totalValues.AddRange(Field.ParameterValues.SelectMany(s => (String.IsNullOrEmpty(s)) ? new byte[1] : Encoding.ASCII.GetBytes(s)));

                List<bool> states = new List<bool>();

                states.AddRange(Field.ElementStates);
                states.AddRange(Field.InterfaceInternalStates);
                states.AddRange(Field.ParameterStates);

                // Each flag becomes 0 for false and 1 for true.
                byte[] b2 = Array.ConvertAll(states.ToArray(), value => value == false ? (byte)0 : (byte)1);

                totalValues.AddRange(b2);

                byte[] pathBytes = Encoding.ASCII.GetBytes(Parent.FullPath);
                totalValues.AddRange(pathBytes);

                var sha1 = SHA256.Create();

                var result = sha1.ComputeHash(totalValues.ToArray());

                checkSumCache = BitConverter.ToString(result);

                return checkSumCache;
            }

        }

        /// <summary>
        /// Reads the entry through the BinaryFormatter path, replaces ParameterPath with the full
        /// paths of the current parameters, and writes the entry back with BinaryFormatter through
        /// AddFile.
        /// </summary>
        public void UpdateParameterPathIntoInstanceData()
        {
            this.LoadDataForMigration();
            IList<Parameter> parameters = this.Parent.SolverInstance.AllParameters;
            Field.ParameterPath = new HashSet<string>();
            if (Field != null)
            {
                foreach (Parameter parameter in parameters)
                {
                    Field.ParameterPath.Add(parameter.FullPath);
                }
            }
            using (MemoryStream memoryStream = new MemoryStream())
            {
                var serializer = new BinaryFormatter();
                serializer.Serialize(memoryStream, this.Field);

                memoryStream.Seek(0, SeekOrigin.Begin);
                this.DataFile.AddFile(InstanceData.DataFileName, memoryStream);
            }
        }

        /// <summary>
        /// Refills the value, state and message lists from the given parameters; ParameterPath is
        /// left unchanged.
        /// </summary>
        private void ClearAndUpdateFieldParameters(IEnumerable<Parameter> parameters)
        {

            Field.ParameterValues.Clear();
            Field.ParameterStates.Clear();
            Field.ParameterValidationMessages.Clear();

            foreach (Parameter parameter in parameters)
            {
                string value = parameter.GetStringValue();
                bool isValid = parameter.IsValid;
                string message = parameter.ValidationErrorMessage;

                Field.ParameterValues.Add(value);
                Field.ParameterStates.Add(isValid);
                Field.ParameterValidationMessages.Add(message);
            }
        }
        /// <summary>
        /// Expects Field to be loaded already, because it does not call LoadData itself. It acts
        /// only when the stored counts differ from the current parameter count and paths are
        /// stored. A parameter whose path is not stored and ends in "ItemName" is reset without
        /// consuming a stored slot; every other parameter takes the next slot. For example, stored
        /// entries [A, C] and parameters A, B.ItemName, C give A slot 0, reset B, and give C slot
        /// 1.
        /// </summary>
        public void SynchronizeConflictParameter(Instance instance)
        {
            IEnumerable<Parameter> parameters = instance.SolverInstance.AllParameters;
            int count = 0;
            int NoOfParameters = parameters.Count();
            if (NoOfParameters != Field.ParameterValues.Count || NoOfParameters != Field.ParameterStates.Count || NoOfParameters != Field.ParameterValidationMessages.Count)
            {
                if(Field.ParameterPath != null)
                {
                    foreach (Parameter parameter in parameters)
                    {
                        if (!Field.ParameterPath.Contains(parameter.FullPath) && parameter.FullPath.EndsWith("ItemName"))
                        {
                            parameter.SynchronizeData(string.Empty, true, string.Empty);
                        }
                        else
                        {
                            string parameterValue = this.Field.ParameterValues[count];
                            bool parameterState = this.Field.ParameterStates[count];
                            string parameterValidationMessages = this.Field.ParameterValidationMessages[count];


                            parameter.SynchronizeData(parameterValue, parameterState, parameterValidationMessages);
                            count++;
                        }
                    }

                    // After the values are pushed, the three lists are rebuilt from the live
                    // parameters, so their counts match again before the snapshot is rewritten and
                    // unloaded.
                    ClearAndUpdateFieldParameters(parameters);
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        var serializer = new BinaryFormatter();
                        serializer.Serialize(memoryStream, this.Field);

                        memoryStream.Seek(0, SeekOrigin.Begin);
                        this.DataFile.AddFile(InstanceData.DataFileName, memoryStream);
                    }

                    this.Field = null;
                }
            }
        }

        /// <summary>
        /// Only fills Field from the entry with BinaryFormatter, and does nothing if Field is
        /// already loaded.
        /// </summary>
        public void MigrateInstanceData()
        {
            this.LoadDataForMigration();
        }

        #endregion ImplementationMethods

        /// <summary>
        /// The types an instance data file holds.
        /// </summary>
        private static readonly Type[] InstanceDataFieldTypes =
        {
            typeof(InstanceDataField), typeof(ExternalLinkInfo), typeof(List<bool>), typeof(List<string>), typeof(HashSet<string>),
            typeof(List<ExternalLinkedParameterInfo>), typeof(ExternalLinkedParameterInfo), typeof(List<ExternalLinkedParameter>), typeof(ExternalLinkedParameter),
            typeof(List<ExternalLinkedRoleInfo>), typeof(ExternalLinkedRoleInfo), typeof(List<ExternalLinkedRole>), typeof(ExternalLinkedRole),
            typeof(Core.Enums.CanonicalType), EqualityComparer<string>.Default.GetType()
        };
    }
}
