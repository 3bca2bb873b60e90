/*
 * Attaches caller details to every outgoing WCF request. The static ClientContext properties hold
 * the values for the whole process. CustomBehavior, added to a client endpoint, registers a
 * ClientContextInspector that reads those properties at send time and writes each one as a message
 * header in one shared namespace. Values must therefore be set before calls are made, and changing
 * RouteId affects every later request from any proxy that uses this behavior.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace SyraRix.Reports.RouteManagement.MsgHeader
{
    /// <summary>
    /// Who calls the routing service and for which route; sent with every request as message
    /// headers.
    /// </summary>
    public static class ClientContext
    {
        /// <summary>
        /// Every header below is created in this namespace, so the receiving side must look them up
        /// with the same string.
        /// </summary>
        public const string HeaderNamespace = "http://tempuri.org/RMTClientContext";

        public static string HostName { get; set; }
        public static string PCName { get; set; }
        public static string PCUserLogin { get; set; }
        public static string SQLUserLogin { get; set; }
        public static long RouteId { get; set; }
    }

    /// <summary>
    /// Endpoint behavior that adds the ClientContext headers to each outgoing request.
    /// </summary>
    public class CustomBehavior : IEndpointBehavior
    {
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            // Only the client runtime gets the inspector. The dispatch, binding and validation
            // hooks do nothing, so on a service endpoint this behavior has no effect.
            clientRuntime.ClientMessageInspectors.Add(new ClientContextInspector());
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }

    public class ClientContextInspector : IClientMessageInspector
    {
        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            request.Headers.Add(MessageHeader.CreateHeader("HostName", ClientContext.HeaderNamespace, ClientContext.HostName));
            request.Headers.Add(MessageHeader.CreateHeader("PCName", ClientContext.HeaderNamespace, ClientContext.PCName));
            request.Headers.Add(MessageHeader.CreateHeader("PCUserLogin", ClientContext.HeaderNamespace, ClientContext.PCUserLogin));
            request.Headers.Add(MessageHeader.CreateHeader("SQLUserLogin", ClientContext.HeaderNamespace, ClientContext.SQLUserLogin));
            request.Headers.Add(MessageHeader.CreateHeader("RouteId", ClientContext.HeaderNamespace, ClientContext.RouteId));
            // No correlation state is needed, because AfterReceiveReply ignores the reply.
            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }
    }
}
