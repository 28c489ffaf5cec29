/*
 * Handler signature for serial data-received events carrying SerialDataReceivedEventArgsM.
 */
namespace ZBUSServer
{
    public delegate void SerialDataReceivedEventHandlerM(object sender, SerialDataReceivedEventArgsM e);
}
