using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Core;


namespace JaldeMex.ProcessExpert.Topology
{
	/// <summary>
	/// Stores parameter data used by an topology instance.
	/// </summary>
	public class ParameterRecord : IExternalizable
	{
		/// <summary>
		/// The full path of the parameter in the instance.
		/// </summary>
		public string FullPath { get; set; }

		/// <summary>
		/// The value of the parameter.
		/// </summary>
		public string Value { get; set; }

		/// <summary>
		/// Writes this externalizable to its specified <see cref="IWriter" />.
		/// </summary>
		/// <param name="writer">The writer to write to.</param>
		public void Write(IWriter writer)
		{
			writer.WriteAttribute("FullPath", FullPath);

			writer.WriteAttribute("Value", Value);
		}

		/// <summary>
		/// Reads this externalizable from its specified <see cref="IReader" />.
		/// </summary>
		/// <param name="reader">The reader to read from.</param>
		public void Read(IReader reader)
		{
			FullPath = reader.ReadAttribute<string>("FullPath");

			Value = reader.ReadAttribute<string>("Value");

			// For the "$Name" parameter the stored value is a key resolved through the reader's
			// settings; a blank lookup keeps the raw value.
			if (FullPath == "$Name")
			{
				if (!string.IsNullOrEmpty(Value))
				{
					// The reader is assumed to also implement ISetting; any other reader makes
					// this cast throw.
					var name = ((ISetting)reader).GetValue<string>(Value);

					if (!string.IsNullOrWhiteSpace(name))
					{
						Value = name;
					}
				}
			}
		}
	}
}
