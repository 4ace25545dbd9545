using DraneTra.ClientLibrary.API.v1;

namespace bLockShared.Models
{
    /// <summary>
    /// The signed-in user, as the server describes them.
    /// </summary>
    public class UserData
    {
        public UserData(MeDto me)
        {
            Me = me;
        }

        public MeDto Me { get; }

        /// <summary>The licence check: an unlicensed user opens no lock from the app.</summary>
        public bool IsUnlicensed => !Me.IsLicensed;
    }
}
