/*
 * Reads three singleton Instance properties so their getters run now; the password keeper's getter
 * builds the keeper on first read, which subscribes it to new-password messages.
 */
using GARTENO.Model.Passwords;

namespace GARTENO.Model.Configuration
{
    public static class ConfigurationCreator
    {
        /// <summary>
        /// Initializes all configuration singletons.
        /// </summary>
        public static void CreateConfiguration()
        {
            var analyzerConfiguration = Configuration.Instance;
            var deviceConfiguration = GartenoDevice.GartenoDevice.Instance;
            var passwordKeeper = PasswordKeeper.Instance;
        }
    }
}
