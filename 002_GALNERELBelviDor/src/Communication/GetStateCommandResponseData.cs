namespace GALNEREL.BelviDor.Communication
{
    using System.Collections.Generic;
    using System.Linq;

        /// <summary>
    ///     Represents the data part of a GetState-response-packet.
        /// </summary>
    public class GetStateCommandResponseData
        {
        /// <summary>
        ///     Initializes a new instance of the <see cref="GetStateCommandResponseData"/> class.
        /// </summary>
        /// <param name="chipId">The lock's chip id.</param>
        /// <param name="isOpen">if set to <c>true</c> [is open].</param>
        /// <param name="canOpen">if set to <c>true</c> [is able to be opened].</param>
        /// <param name="wasOpen">if set to <c>true</c> [was open in the past].</param>
        /// <param name="installKeyIsSet">if set to <c>true</c> [install key is set].</param>
        /// <param name="hardwareKeyIsSet">if set to <c>true</c> [hardware key is set].</param>
        /// <param name="onlineKeyIsSet">if set to <c>true</c> [online key is set].</param>
        /// <param name="offlineKeyIsSet">if set to <c>true</c> [offline key is set].</param>
        public GetStateCommandResponseData(
                    IReadOnlyList<byte> chipId,
                    bool isOpen,
                    bool canOpen,
                    bool wasOpen,
                    bool installKeyIsSet,
                    bool hardwareKeyIsSet,
                    bool onlineKeyIsSet,
                bool offlineKeyIsSet)
        {
                    ChipId = chipId;
                    IsOpen = isOpen;
                    CanOpen = canOpen;
                    WasOpen = wasOpen;
                    InstallKeyIsSet = installKeyIsSet;
                    HardwareKeyIsSet = hardwareKeyIsSet;
                    OnlineKeyIsSet = onlineKeyIsSet;
                    OfflineKeyIsSet = offlineKeyIsSet;
                }

                /// <summary>
                ///     Gets the lock's chip id.
                /// </summary>
                public IReadOnlyList<byte> ChipId { get; }

                /// <summary>
                ///     Gets a value indicating whether this lock is open.
                /// </summary>
                public bool IsOpen { get; }

                /// <summary>
                ///     Gets a value indicating whether this lock can be opened.
                /// </summary>
                public bool CanOpen { get; }

                /// <summary>
                ///     Gets a value indicating whether this lock was open before.
                /// </summary>
                public bool WasOpen { get; }

                /// <summary>
                ///     Gets a value indicating whether the install key is set.
                /// </summary>
                public bool InstallKeyIsSet { get; }

                /// <summary>
                ///     Gets a value indicating whether the hardware key is set.
                /// </summary>
                public bool HardwareKeyIsSet { get; }

                /// <summary>
                ///     Gets a value indicating whether the online key is set.
                /// </summary>
                public bool OnlineKeyIsSet { get; }

                /// <summary>
                ///     Gets a value indicating whether the offline key is set.
                /// </summary>
                public bool OfflineKeyIsSet { get; }

                /// <summary>
                ///     Parses the response-packet's data to a GetStateCommandResponseData.
                /// </summary>
                /// <param name="responseData">The data to parse.</param>
                public static GetStateCommandResponseData FromResponseData(IReadOnlyList<byte> responseData)
                {
            // Needs the state byte plus a full chip id; trailing bytes beyond that are ignored
            // here, unlike the extended state reply.
            if (responseData == null || responseData.Count < Defines.DataSizes.ChipIdSize + 1)
            {
                return null;
            }

            // The state byte uses the same bit layout as the extended state reply, with bit 3
            // unread.
            byte state = responseData[0];

            return new GetStateCommandResponseData(
                Enumerable.ToList(Enumerable.Take(Enumerable.Skip(responseData, 1), Defines.DataSizes.ChipIdSize)),
                (state & 0b00000001) != 0,
                (state & 0b00000010) != 0,
                (state & 0b00000100) != 0,
                (state & 0b00010000) != 0,
                (state & 0b00100000) != 0,
                (state & 0b01000000) != 0,
                (state & 0b10000000) != 0);
                }
        }
    }
