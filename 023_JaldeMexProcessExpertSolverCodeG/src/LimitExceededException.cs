// Stand-in for System.IdentityModel.LimitExceededException, which Mono's System.IdentityModel
// lacks: the template compilation throws it when the template library is full, and the template
// saves catch it. Declared in source, it takes the place of the framework's type here.
namespace System.IdentityModel
{
    public class LimitExceededException : SystemException
    {
        public LimitExceededException(string message)
            : base(message)
        {
        }
    }
}
