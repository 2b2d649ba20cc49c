/*
 * Checks the localization keys against their English texts, both by full name through
 * Culture.Instance and through the key objects. It also walks every key in the Keys namespace by
 * reflection to find any without a text. All expected strings are English, so the tests rely on
 * the English texts being the ones loaded.
 */
using System.Linq;
using System.Reflection;
using GARTENO.Localization;
using GARTENO.Localization.Keys;
using ResourceLoader.Interfaces;
using Xunit;

namespace GARTENO.Tests.Base
{
    public class LocalizationTests
    {
        [Fact]
        public void KeyGivesItsEnglishTextByNameAndThroughTheKey()
        {
            var key = Application.UserMessages.Device.Error.ConnectingToDevice;

            Assert.Equal("Application.UserMessages.Device.Error.ConnectingToDevice", key.FullKey);
            Assert.Equal("Error connecting to the device", Culture.Instance["Application.UserMessages.Device.Error.ConnectingToDevice"]);
            Assert.Equal("Error connecting to the device", key.Localize());
            // This text has no placeholder, so the parameter is dropped and LocalizeWithParam
            // gives the same string as Localize.
            Assert.Equal("Error connecting to the device", key.LocalizeWithParam("COM1"));
        }

        [Fact]
        public void LocalizeWithParamFillsThePlaceholder()
        {
            IResourceKey key = Application.UserMessages.Device.DiscoveryFoundOn;

            Assert.Equal("Device found on COM3", key.LocalizeWithParam("COM3"));
        }

        [Fact]
        public void SameInnerKeyInDifferentGroupsGivesDifferentTexts()
        {
            var plain = Application.UserMessages.Device.ConnectingToDevice;
            var error = Application.UserMessages.Device.Error.ConnectingToDevice;

            // Equal InnerKey but different FullKey and texts: the text follows the whole dotted
            // path, not the last name alone.
            Assert.Equal(plain.InnerKey, error.InnerKey);
            Assert.NotEqual(plain.FullKey, error.FullKey);
            Assert.Equal("Connecting to the device", plain.Localize());
            Assert.NotEqual(plain.Localize(), error.Localize());
        }

        [Fact]
        public void UnknownKeyGivesTheMissingMarker()
        {
            Assert.Equal("No localization available for: Application.UserMessages.NoSuchKey",
                         Culture.Instance["Application.UserMessages.NoSuchKey"]);
        }

        [Fact]
        public void AllKeysListsTheKeysOfItsOwnGroup()
        {
            var keys = Application.UserMessages.Device.Error.AllKeys.ToList();

            // 9 is the size of the Device.Error group alone; adding or removing a key there
            // changes this count.
            Assert.Equal(9, keys.Count);
            Assert.Contains(Application.UserMessages.Device.Error.ConnectingToDevice, keys);
            Assert.DoesNotContain(Application.UserMessages.Device.ConnectingToDevice, keys);
            // Search by inner name returns the very key object, not an equal copy.
            Assert.Same(Application.UserMessages.Device.Error.NoAvailableDevices,
                        Application.UserMessages.Device.Error.AllKeys.Search("NoAvailableDevices"));
        }

        [Fact]
        public void EveryCatalogueKeyHasAText()
        {
            // The missing-text prefix comes from looking up an unknown key and cutting the key
            // name out, so the prefix is not written into the test.
            var marker = Culture.Instance["NoSuchKey"].Replace("NoSuchKey", string.Empty);
            // Collects every public static BaseKey field of the types in the Keys namespace and
            // skips BaseKey.Empty. Nested group classes report the same namespace, so their keys
            // are included.
            var keys = typeof(BaseKey).Assembly.GetTypes()
                .Where(t => t.Namespace == "GARTENO.Localization.Keys")
                .SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static))
                .Select(f => f.GetValue(null)).OfType<BaseKey>().Where(k => k != BaseKey.Empty).ToList();
            var missing = keys.Where(k => k.Localize() == null || k.Localize().StartsWith(marker)).Select(k => k.FullKey).ToList();

            // Without this floor, a reflection search that found nothing would leave missing empty
            // and the test would pass.
            Assert.True(keys.Count > 300);

            Assert.Empty(missing);
        }
    }
}
