using System;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design
{
    /// <summary>
    /// Represents the design of a control.
    /// </summary>
    public class GraphicDesign
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphicDesign" /> class.
        /// </summary>
        public GraphicDesign()
        {
            // Attributes always exists, so the indexer and GetValue never need a null check.
            this.Attributes = new Dictionary<string, object>();
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public Type Type { get; set; }

        /// <summary>
        /// Gets the type designed.
        /// </summary>
        /// <value>The type designed.</value>
        public Type TypeDesigned { get; set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets the graphic resource key.
        /// </summary>
        /// <value>The graphic resource key.</value>
        public string GraphicResourceKey { get; set; }

        /// <summary>
        /// Gets the attributes.
        /// </summary>
        /// <value>The attributes.</value>
        public Dictionary<string, object> Attributes { get; private set; }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The <see cref="GraphicDesign" />.</returns>
        public GraphicDesign Clone()
        {
            // The clone copies only the four scalar properties. Attributes start empty in the
            // clone and are not copied.
            return new GraphicDesign
            {
                Type = this.Type,
                TypeDesigned = this.TypeDesigned,
                Name = this.Name,
                GraphicResourceKey = this.GraphicResourceKey
            };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphicDesign" /> class.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="typeDesigned">The type designed.</param>
        /// <param name="resourceKey">The resource key.</param>
        public GraphicDesign(Type type, Type typeDesigned, string resourceKey)
            : this()
        {
            // This constructor leaves Name null.
            this.Type = type;
            this.TypeDesigned = typeDesigned;
            this.GraphicResourceKey = resourceKey;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <typeparam name="T">The type of object to return.</typeparam>
        /// <param name="name">The attribute name.</param>
        /// <returns>The value of the attribute.</returns>
        public T GetValue<T>(string name)
        {
            object val;
            // A missing key returns default(T) instead of throwing.
            if (!this.Attributes.TryGetValue(name, out val))
            {
                return default(T);
            }

            // A value of the wrong type also gives default(T). For example, an int stored under a
            // key and read as string returns null, so a missing value cannot be told from a
            // mistyped one.
            return val is T ? (T)val : default(T);
        }

        /// <summary>
        /// Gets or sets the extra attribute.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The extra attribute.</returns>
        public object this[string key]
        {
            get { return this.GetValue<object>(key); }
            set
            {
                // The setter adds or replaces, so writing the same key twice keeps only the last
                // value.
                if (this.Attributes.ContainsKey(key))
                {
                    this.Attributes[key] = value;
                }
                else
                {
                    this.Attributes.Add(key, value);
                }
            }
        }
    }
}
