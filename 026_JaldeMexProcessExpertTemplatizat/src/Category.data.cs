// A plain (not deferred) category, as Template.CreateCategory makes it.
namespace JaldeMex.ProcessExpert.Templatization
{
    public partial class Category
    {
        internal Category(string identifier)
            : this(identifier, false)
        {
        }
    }
}
