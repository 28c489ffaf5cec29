/*
 * Handler signature for serial pin-change events carrying SerialPinChangedEventArgsM.
 */
namespace ZBUSServer
{
    public delegate void SerialPinChangedEventHandlerM(object sender, SerialPinChangedEventArgsM e);
}
