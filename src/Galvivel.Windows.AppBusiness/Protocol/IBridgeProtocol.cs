/*
 * Declares the untyped entry point: Execute takes a parsed bridge message and its context and
 * returns a result typed only as object.
 */
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.BaseModel;

namespace Galvivel.Windows.AppBusiness.Protocol
{
    public interface IBridgeProtocol
    {
        object Execute(BridgeProtocol input, BridgeProtocolContext context);
    }
}
