using CommunityToolkit.Mvvm.Messaging.Messages;

namespace bLockShared.Messages
{
    /// <summary>
    /// Sent when an invitation file was imported, so the organisation lists reload.
    /// </summary>
    public class InviteFileImportedMessage : ValueChangedMessage<string>
    {
        public InviteFileImportedMessage(string value) : base(value)
        {
        }
    }

    /// <summary>
    /// Sent when the app comes back to the foreground, so the lock connection is rebuilt.
    /// </summary>
    public class ReturnFromBckgroundMessage : ValueChangedMessage<string>
    {
        public ReturnFromBckgroundMessage(string value) : base(value)
        {
        }
    }
}
