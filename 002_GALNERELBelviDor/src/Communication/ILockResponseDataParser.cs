/*
 * Turns the raw ReceivedData bytes of a response into typed result objects, with one method each
 * for the replies to get state, produce, request nonce, verify nonce and get module info.
 */
using System.Collections.Generic;


namespace GALNEREL.BelviDor.Communication
{
  public interface ILockResponseDataParser
  {
    GetStateCommandResponseData ParseGetStateCommandResponse(IReadOnlyList<byte> responseData);
    ProduceCommandResponseData ParseProduceCommandResponse(IReadOnlyList<byte> responseData);
    RequestNonceCommandResponseData ParseRequestNonceCommandResponse(IReadOnlyList<byte> responseData);
    VerifyNonceCommandResponseData ParseVerifyNonceCommandResponse(IReadOnlyList<byte> responseData);
    GetModuleInfoCommandResponseData ParseGetModuleInfoCommandResponse(IReadOnlyList<byte> responseData);
  }
}
