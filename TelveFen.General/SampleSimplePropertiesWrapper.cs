/*
 * Example of a typed configuration wrapper over SimpleProperties, exposed as a single instance
 * created on first access. TryLoadConfig must run before WorkingFile is used, since it creates the
 * underlying store. It seeds the defaults and then overlays values from a config file resolved
 * against the current directory.
 */
namespace TelveFen.General
{
    /// <summary>
    /// Sample for writing a config wrapper around the SimpleProps.  Much better than poking around at raw keys.
    /// </summary>
    internal class SampleSimplePropertiesWrapper
    {
        private static SampleSimplePropertiesWrapper _configInstance;

        private SimpleProperties simpleProperties;

        public string WorkingFile
        {
            get
            {
                return simpleProperties["WorkingFile"];
            }
            set
            {
                simpleProperties["WorkingFile"] = value;
                // Each assignment writes the whole property set to disk immediately.
                Save();
            }
        }

        public static SampleSimplePropertiesWrapper Current
        {
            get
            {
                // Creating the instance does not load anything; its store stays null until
                // TryLoadConfig runs.
                if (_configInstance == null)
                {
                    _configInstance = new SampleSimplePropertiesWrapper();
                }
                return _configInstance;
            }
        }

        public void TryLoadConfig()
        {
            simpleProperties = new SimpleProperties();
            SetDefaults(simpleProperties);
            simpleProperties.AddFromFile("notecards.config");
        }
        private static void SetDefaults(SimpleProperties props)
        {
            // SaveToFile writes this null default as an empty value after the colon, and it reads
            // back as an empty string rather than null.
            props["WorkingFile"] = null;
        }

        public void Save()
        {
            simpleProperties.SaveToFile("notecards.config");
        }
    }
}
