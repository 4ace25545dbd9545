namespace GALNEREL.BelviDor.Communication
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    ///     Lock command response packet that represents a command response packet received from the lock.
    /// </summary>
    public class LockCommandResponse : ILockCommandResponse
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="LockCommandResponse" /> class.
        /// </summary>
        /// <param name="successful">
        ///     Whether the command was successful.
        /// </param>
        /// <param name="receivedData">
        ///     The received response data.
        /// </param>
        /// <param name="error">
        ///     Error code that defines what has gone wrong when processing the packet.
        /// </param>
        /// <param name="exception">
        ///     Thrown exception.
        /// </param>
        public LockCommandResponse(bool successful, IReadOnlyList<byte> receivedData, LockCommandError error = LockCommandError.None, Exception exception = null)
        {
            // Successful and Error are set on their own, so a caller should check both rather than
            // infer one from the other.
            Successful = successful;
            Error = error;
            // Exception stays null unless the caller passes one; Error defaults to
            // LockCommandError.None.
            Exception = exception;
            // The list is stored as given, not copied, and may be null; parsers downstream return
            // null when handed null data.
            ReceivedData = receivedData;
        }

        /// <summary>
        ///     Gets or sets a value indicating whether this <see cref="LockCommandResponse" /> is successful.
        /// </summary>
        /// <value>
        ///     <c>true</c> if successful; otherwise, <c>false</c>.
        /// </value>
        public bool Successful { get; set; }

        /// <summary>
        ///     Gets or sets the error which has occurred when processing the packet.
        /// </summary>
        /// <value>
        ///     The error.
        /// </value>
        public LockCommandError Error { get; set; }

        /// <summary>
        ///     Gets or sets the exception.
        /// </summary>
        /// <value>
        ///     The exception.
        /// </value>
        public Exception Exception { get; set; }

        /// <summary>
        ///     Gets or sets the received data.
        /// </summary>
        /// <value>
        ///     The received data.
        /// </value>
        public IReadOnlyList<byte> ReceivedData { get; set; }
    }
}
