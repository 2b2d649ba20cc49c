/*
 * Message announcing an updated program version; it carries its own copy of the given version, or
 * leaves ProgramVersion null when none is given.
 */
using IXRITOR.Messages;
using GARTENO.Model.Version;

public class ProgramVersionUpdatedMessage : IMessageModel
{
    public string SystemName { get { return "GARTENO.Model.Messages.Version.ProgramVersionUpdated"; } }

    public AppVersion ProgramVersion { get; private set; }

    public ProgramVersionUpdatedMessage( AppVersion programVersion )
    {
        if ( programVersion != null )
            ProgramVersion = programVersion.GetCopy();
    }
}
