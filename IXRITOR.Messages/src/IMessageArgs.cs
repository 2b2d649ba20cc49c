/*
 * Carries a published message to the filters and observer handlers that receive it.
 */
namespace IXRITOR.Messages
{
    public interface IMessageArgs
    {
        /// <summary>
        /// BaseMessageFilter matches its mask against this model's SystemName.
        /// </summary>
        IMessageModel Message { get; }
    }

}
