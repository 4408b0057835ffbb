/*
 * Holds the inputs for creating a frame: identity strings, content type, root object id, an
 * optional session, display flags and a factory for the frame content. The constructors store
 * these values and then derive Signature from them. Signature therefore reflects only the values
 * passed at construction, and later changes through the setters of System, Domain, InternalName,
 * ContentType or RootObjectId leave it unchanged. Content is built by the supplied factory on
 * first read and then cached, and AdditionalArgs exposes a per-instance dictionary for extra
 * arguments.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using HashLib;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public class FrameCreationParameters
    {
        /// <summary>
        /// Constructor of the class taking session
        /// </summary>
        public FrameCreationParameters(string system,
            string domain,
            string internalName,
            Type contentType,
            object rootId,
            Func<FrameContent> contentProvider,
            ViewFrameSession session)
        {
            // Frames are closable unless a caller sets IsClosable to false after construction.
            IsClosable = true;
            System = system;
            Session = session;
            Domain = domain;
            InternalName = internalName;
            ContentType = contentType;
            RootObjectId = rootId;
            this.contentProvider = contentProvider;

            // Runs last because it reads the properties assigned above.
            GenerateSignature();
        }
        /// <summary>
        /// Constructor of the class
        /// </summary>
        public FrameCreationParameters(string system,
            string domain,
            string internalName,
            Type contentType,
            object rootId,
            Func<FrameContent> contentProvider): this(system, domain, internalName, contentType, rootId, contentProvider, null)
        {

        }

        /// <summary>
        /// Frame session
        /// </summary>
        public ViewFrameSession Session { get; private set; }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Reviewed. Ok to suppress")]
        public IList<string> SiblingFrames { get; set; }

        public bool Hidden { get; set; }

        public bool IsClosable { get; set; }

        public string IconResourceKey { get; set; }

        public string System { get; set; }

        public string Domain { get; set; }

        public FrameContent Content
        {
            get
            {
                // The factory runs on the first read. If it returns null, nothing is cached and
                // the next read calls it again.
                return content ??
                       (content = contentProvider());
            }
        }

        public Type ContentType { get; set; }

        public string InternalName { get; set; }

        public string ViewTitle { get; set; }

        public bool? CanDragItemOut { get; set; }

        public object RootObjectId { get; set; }

        public Guid Signature { get; private set; }

        public bool IsMultiViewFrame { get; set; }

        private readonly Func<FrameContent> contentProvider;

        private readonly Dictionary<object, object> extras = new Dictionary<object, object>();
        private FrameContent content;

        public Dictionary<object, object> AdditionalArgs
        {
            get
            {
                return extras;
            }
        }

        /// <summary>
        /// Joins System, Domain, InternalName, the content type's GUID and RootObjectId with
        /// underscores, for example OPS_MAIN_START_&lt;GUID&gt;_7 for parts Ops, Main, Start and
        /// root id 7. It then hashes that text and turns the 16 bytes of the 128-bit hash into the
        /// Guid. Null parts add nothing between the separators, and a null ContentType throws here,
        /// which fails the constructor.
        /// </summary>
        private void GenerateSignature()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(System);
            builder.Append("_");
            builder.Append(Domain);
            builder.Append("_");
            builder.Append(InternalName);
            builder.Append("_");
            builder.Append(ContentType.GUID);
            builder.Append("_");
            builder.Append(RootObjectId);

            // force to Upper to make sure the signature is case insensitif.
            string signature = builder.ToString().ToUpper(CultureInfo.InvariantCulture);

            // Create a 4 rounds, 128 bit Snefru crypto provider instance.  
            IHash hashSnefru = HashFactory.Crypto.CreateSnefru(HashRounds.Rounds4, HashSize.HashSize128);

            // compute the hash
            byte[] bytesSiganture = hashSnefru.ComputeString(signature).GetBytes();

            // convert to Guid
            Signature = new Guid(bytesSiganture);
        }
    }
}
