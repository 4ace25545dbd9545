namespace GALNEREL.BelviDor.Communication
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    ///     Represents the data part of a Produce-response-packet.
    /// </summary>
    public class ProduceCommandResponseData
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ProduceCommandResponseData"/> class.
        /// </summary>
        /// <param name="chipId">The lock's chip id.</param>
        public ProduceCommandResponseData(IReadOnlyList<byte> chipId)
        {
            // The chip id list is stored as given; FromResponseData passes its own copy.
            ChipId = chipId;
        }

        /// <summary>
        ///     Gets the lock's chip id.
        /// </summary>
        public IReadOnlyList<byte> ChipId { get; }

        /// <summary>
        ///     Parses the response-packet's data to a ProduceCommandResponseData.
        /// </summary>
        /// <param name="responseData">The response-packet's data.</param>
        public static ProduceCommandResponseData FromResponseData(IReadOnlyList<byte> responseData)
        {
            // Unlike the state replies, this one has no leading state byte, so the chip id starts
            // at offset 0.
            if (responseData == null || responseData.Count < Defines.DataSizes.ChipIdSize)
            {
                return null;
            }

            // Only the first ChipIdSize bytes are kept; anything after them is dropped.
            return new ProduceCommandResponseData(Enumerable.ToList(Enumerable.Take(responseData, Defines.DataSizes.ChipIdSize)));
        }
    }
}
