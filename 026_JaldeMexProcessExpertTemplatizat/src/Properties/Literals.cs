/*
 * Fixed English texts for the template root password dialog, each returned by a read-only static
 * property; none varies by culture, so changing a text means changing its literal here.
 */
namespace JaldeMex.ProcessExpert.Templatization.Properties
{
    /// <summary>
    /// Texts of the templatization views (the template root password dialog).
    /// </summary>
    public static class Literals
    {
        public static string T_SetTemplateRootPassword_Message
        {
            get { return "The template root is password protected. Enter the root password to continue."; }
        }

        /// <summary>
        /// The colon is part of the returned text.
        /// </summary>
        public static string T_SetTemplateRootPassword_PasswordLabel
        {
            get { return "Password:"; }
        }

        public static string T_SetTemplateRootPassword_OKButtonLabel
        {
            get { return "OK"; }
        }
    }
}
