namespace JaldeMex.ProcessExpert.Dashboard
{
    using System.Collections.Generic;
    using System.Windows.Controls;
    using FoundationUtils.Configuration;

    /// <summary>
    /// The advanced configuration's wizard: the sections of the server's configuration file it
    /// offers to edit, listed by their path.
    /// </summary>
    public class Configurator : UserControl
    {
        private IList<string> sections = new List<string>();

        public ConfigurationFile Configuration { get; set; }

        public IList<string> Sections
        {
            get
            {
                return sections;
            }

            set
            {
                sections = value ?? new List<string>();
                Content = new ListBox { ItemsSource = sections };
            }
        }
    }
}
