/*
 * Common part of XML driver variables: publishing flags, the current and original channel ranges,
 * a formula kind, and a publish mode alongside the allowed modes. IsPublished, HasBeenInvalidated
 * and AllowedPublishModes have getters only, unlike ShouldBePublished and PublishMode.
 */
using GARTENO.Model.Interfaces.Channels;
using GARTENO.Model.XmlDriver.Variables;

namespace GARTENO.Model.Interfaces.XmlDriver {
    public interface IBaseVariable {
        bool ShouldBePublished { get; set; }
        bool IsPublished { get; }
        bool IsManuallyAdded { get; set; }
        bool HasBeenInvalidated { get; }
        IChannelRange ChannelsRange { get; set; }
        IChannelRange OriginalChannelsRange { get; set; }
        FormulaType Formula { get; set; }
        VarModes PublishMode { get; set; }
        VarModes AllowedPublishModes { get; }
    }
}
