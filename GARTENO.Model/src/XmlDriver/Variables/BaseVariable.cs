/*
 * Holds the state shared by every driver variable: its current and original channel ranges,
 * formula type and publish flags. Invalidation and the allowed publish modes are computed by
 * BaseVariableExtensions.
 */
using GARTENO.Model.Channels;

using GARTENO.Model.Interfaces.Channels;
using GARTENO.Model.Interfaces.XmlDriver;
using GARTENO.Model.XmlDriver.DriverCreator.Helpers;
using GARTENO.Model.XmlDriver.Variables.Formula;


// ReSharper disable InvertIf


namespace GARTENO.Model.XmlDriver.Variables
{
	public abstract class BaseVariable : IBaseVariable
    {
		public abstract bool IsPublished { get; }

		public bool ShouldBePublished { get; set; }

		public bool IsManuallyAdded { get; set; }

		public bool HasBeenInvalidated => BaseVariableExtensions.HasBeenInvalidated(this);

		public IChannelRange ChannelsRange { get; set; }

		/// <summary>
		/// Keeps the range the variable was created with, so it can still be matched after
		/// ChannelsRange has been cleared.
		/// </summary>
		public IChannelRange OriginalChannelsRange { get; set; }

		public FormulaType Formula { get; set; }
		
		public VarModes AllowedPublishModes => BaseVariableExtensions.AllowedPublishModes(this);

		public VarModes PublishMode { get; set; }
    }
}
