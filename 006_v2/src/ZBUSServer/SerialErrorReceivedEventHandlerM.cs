/*
 * Handler signature for serial error events carrying SerialErrorReceivedEventArgsM.
 */
namespace ZBUSServer
{
    public delegate void SerialErrorReceivedEventHandlerM(object sender, SerialErrorReceivedEventArgsM e);
}
