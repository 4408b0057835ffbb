// SerializationProvider: opens the files that exports are written to and imports read from (the
// parts of one XML file, as SimpleFormatter keeps them).
namespace JaldeMex.ProcessExpert.Data.Externalization
{
    public class SerializationProvider
    {
        public IFormatter OpenWrite(string path, OptionCollection options)
        {
            return SimpleFormatter.OpenWrite(path, options);
        }

        public IFormatter OpenRead(string path, OptionCollection options)
        {
            return SimpleFormatter.OpenRead(path, options);
        }
    }
}
