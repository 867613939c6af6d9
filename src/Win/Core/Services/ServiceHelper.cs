using System;
using System.ServiceModel;
using System.Xml;

namespace Zalviria.Win.Core.Services
{
    /// <summary>
    /// Calls a service over basic HTTP with streamed transfer. The channel is closed after the call,
    /// or aborted when the call fails, and the failure is rethrown.
    /// </summary>
    public static class ServiceHelper<T> where T : IService
    {
        /// <param name="timeout">Minutes for each of the open, send, receive and close timeouts.</param>
        public static void Call(Action<T> action, string uri, int timeout)
        {
            TimeSpan span = TimeSpan.FromMinutes(timeout);

            var binding = new BasicHttpBinding()
                          {
                              TransferMode = TransferMode.Streamed,
                              MaxReceivedMessageSize = long.MaxValue,
                              MaxBufferSize = int.MaxValue,
                              ReaderQuotas = XmlDictionaryReaderQuotas.Max,
                              OpenTimeout = span, SendTimeout = span,
                              ReceiveTimeout = span, CloseTimeout = span
                          };

            var factory = new ChannelFactory<T>(binding, new EndpointAddress(uri));
            T channel = factory.CreateChannel();

            try
            {
                action(channel);

                ((ICommunicationObject)channel).Close();
                factory.Close();
            }
            catch
            {
                ((ICommunicationObject)channel).Abort();
                factory.Abort();
                throw;
            }
        }
    }
}
