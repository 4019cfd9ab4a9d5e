using System;
using System.Collections.Generic;
namespace cylerel.Components.Mediator
{
    //*******************************************************************************
    /// <summary>
    /// The Mediator class manages any notification messages that need to pass between any shell and any plug-in component.
    /// </summary>
    /// <remarks>
    /// The mediator is a conduit for all notifications between a receiver and all other listeners. A receiver
    /// may request not to receive notifications of certain types from specified senders. Setting these are also important
    /// so that components created by plug-ins can know how and when to talk to each other. If there is confusion over
    /// the receiver/sender relationships because they may be cross-linked, then both components should check both
    /// ignore lists prior to reception.
    /// </remarks>
    public class Mediator
    {
        #region Notifications
        //*******************************************************************************
        /// <summary>
        /// Register an event type with the system. The Mediator needs to know about all event types that it will receive.
        /// </summary>
        /// <param name="eventType">The string name of the event type. Make sure it is named properly.</param>
        /// <param name="dataType">The type of the data that will be sent with this event.</param>
        /// <returns>True if the registration succeeds, false otherwise</returns>
        public bool RegisterEventType(string eventType, Type dataType)
        {
            //Is this already present?
            if(m_eventTypes.ContainsKey(eventType) == true)
                return false;

            //Add it
            m_eventTypes.Add(eventType, dataType);
            // Event names are unique keys. A second registration of a name returns false and keeps
            // the first data type. A null name throws from the dictionary.
            return true;
        }

        //*******************************************************************************
        /// <summary>
        /// Add a client to the mediator's group
        /// </summary>
        /// <param name="client">The client object to be added to the mediator's group.</param>
        /// <returns>True if the client is added, false otherwise.</returns>
        public bool AddClient(IMediatorClient client)
        {
            //Is this client already registered?
            MediatorClient pExisting = FindClient(client);
            // The comparison is by reference, because == on an interface type compares references.
            // The same object can be added only once.
            if(pExisting != null)
                return false;

            //Create a new client and add it
            MediatorClient pMC = new MediatorClient(client, true);
            // A new client starts out listening, with empty sender and event ignore lists.
            m_clients.Add(pMC);
            return true;
        }

        //*******************************************************************************
        /// <summary>
        /// Remove a client from the mediator's group
        /// </summary>
        /// <param name="client">The client object to be removed from the mediator's group.</param>
        /// <returns>True if the client is removed, false otherwise.</returns>
        public bool RemoveClient(IMediatorClient client)
        {
            //Is this client even present?
            MediatorClient pClient = FindClient(client);
            if(pClient == null)
                return false;

            //Remove the client
            m_clients.Remove(pClient);
            // The client's ignore lists go with it. Adding the same object again starts with empty
            // lists.
            return true;
        }

        //*******************************************************************************
        /// <summary>
        /// Add or remvoe a sender from another client to ignore for notifications
        /// </summary>
        /// <param name="client">The client to register the ignored sender</param>
        /// <param name="sender">The client whose notifications will be ignored.</param>
        /// <param name="bIgnore">True to ignore, false to remove ignore</param>
        /// <returns>True if the operation succeeds, false otherwise</returns>
        /// <remarks>
        /// If the client doesn't exist, the operation fails.
        /// </remarks>
        public bool IgnoreSender(IMediatorClient client, IMediatorClient sender, bool bIgnore)
        {
            //Get the client
            MediatorClient pClient = FindClient(client);
            // The sender is not checked against the client list, so any reference can be stored,
            // including one that is never registered.
            if(pClient == null)
                return false;

            //Process it
            if(bIgnore == true)
            {
                //Check for it being present already
                if(pClient.SendersIgnored.Contains(sender) == false)
                    pClient.SendersIgnored.Add(sender);
            }
            else
            {
                //Check to see if it happens to be present
                if(pClient.SendersIgnored.Contains(sender) == true)
                    pClient.SendersIgnored.Remove(sender);
            }

            // The call returns true even when nothing changed, such as ignoring twice or
            // un-ignoring an absent sender. The list holds each sender at most once.
            return true;
        }

        //*******************************************************************************
        /// <summary>
        /// Add or remove a notification event type from appearing on receipt for the specified client.
        /// </summary>
        /// <param name="client">The client to which the ignored notifications list applies.</param>
        /// <param name="eventType">The event type to set the ignore level for.</param>
        /// <param name="bIgnore">True to ignore, false to remove ignore.</param>
        /// <returns>True if the operation succeeds, false otherwise</returns>
        /// <remarks>
        /// If the client doesn't exist, the operation fails.
        /// </remarks>
        public bool IgnoreEventType(IMediatorClient client, string eventType, bool bIgnore)
        {
            //Get the client
            MediatorClient pClient = FindClient(client);
            // The event name is not checked against registered types, so a type can be ignored
            // before it is registered.
            if(pClient == null)
                return false;

            //See if we're adding or removing
            if(bIgnore == true)
            {
                //Check to see if it's present already
                if(pClient.EventsIgnored.Contains(eventType) == false)
                    pClient.EventsIgnored.Add(eventType);
            }
            else
            {
                //Check to see if it's present
                if(pClient.EventsIgnored.Contains(eventType) == true)
                    pClient.EventsIgnored.Remove(eventType);
            }

            // As with senders, the call returns true whether or not the list changed.
            return true;
        }

        //*******************************************************************************
        /// <summary>
        /// Have the specified client stop listening to all events.
        /// </summary>
        /// <param name="client">The client object to stop listening.</param>
        /// <returns>True if the operation succeeds, false otherwise</returns>
        /// <remarks>
        /// If the client doesn't exist, the operation fails.
        /// </remarks>
        public bool StopListening(IMediatorClient client) {MediatorClient pClient = FindClient(client); if(pClient != null) {pClient.Listening = false; return true;}else{return false;}}
        
        //*******************************************************************************
        /// <summary>
        /// Have the specified client start listening to all events.
        /// </summary>
        /// <param name="client">The client object to start listening.</param>
        /// <returns>True if the operation succeeds, false otherwise</returns>
        /// <remarks>
        /// Be aware that this does not take into account any specifically ignored sender objects or events.
        /// These are still monitored. If the client doesn't exist, the operation fails.
        /// </remarks>
        public bool StartListening(IMediatorClient client) {MediatorClient pClient = FindClient(client); if(pClient != null) {pClient.Listening = true; return true;}else{return false;}}

        //*******************************************************************************
        /// <summary>
        /// This function will attempt to send a notification event to all listening parties.
        /// </summary>
        /// <param name="eventType">The event type to send.</param>
        /// <param name="data">The data to send.</param>
        /// <param name="sender">The client that is sending these notifications.</param>
        /// <returns>True if the Notification sending succeeds, false otherwise.</returns>
        public bool Notification(string eventType, object data, IMediatorClient sender)
        {
            //Step 1: Does this event type exist?
            Type type = null; m_eventTypes.TryGetValue(eventType, out type);
            // Unregistered event names fail before any client is called, and a null name throws
            // here. Clients are called in the order added. A client that adds or removes clients
            // from inside its Notification handler changes m_clients, while the loop below runs
            // over a copy of the list taken before sending.
            if(type == null)
                return false;

            //Check the types
            Type dataType = data.GetType();
            // The data type must match exactly, so data of a type derived from the registered type
            // is rejected. Null data throws at GetType.
            if(dataType != type)
                return false;

            //Iterate over all clients
            foreach(MediatorClient pClient in m_clients.ToArray())
            {
                //Is this the sender? If so, continue.
                if(pClient.Client == sender)
                    continue;

                //Is the client set to not listen to anything? If so, continue.
                if(pClient.Listening == false)
                    continue;

                //Are we ignoring this sender? If so, continue.
                if(pClient.SendersIgnored.Contains(sender) == true)
                    continue;

                //Are we ignoring this type? If so, continue
                if(pClient.EventsIgnored.Contains(eventType) == true)
                    continue;

                //Send notification
                pClient.Client.Notification(eventType, data, sender);
            }

            // The result is true once the checks pass, even if no client received the event, for
            // example when all are ignoring or the sender is the only client.
            return true;
        }
        #endregion

        #region Private
        //*******************************************************************************
        /// <summary>
        /// Locates a client in the client list
        /// </summary>
        /// <param name="client">The client object to find.</param>
        /// <returns>The found MediatorClient object, or null if none was found.</returns>
        private MediatorClient FindClient(IMediatorClient client)
        {
            // This is a linear search by reference, so each add, remove or ignore call grows with
            // the number of clients.
            foreach(MediatorClient pClient in m_clients)
            {
                //Check to see if it matches
                if(pClient.Client == client)
                    return pClient;
            }
            // Null means the object was never added, or has been removed.
            return null;
        }
        #endregion

        #region Members
        /// <summary>
        /// This is the per-client record the mediator keeps. It pairs the client with its listening
        /// flag and ignore filters, and every one of these is checked for each notification.
        /// </summary>
        public class MediatorClient
        {
            #region Members
            //*******************************************************************************
            /// <summary>
            /// Constructor
            /// </summary>
            public MediatorClient(IMediatorClient client, bool listening) {Client = client; Listening = listening;}
            #endregion

            #region Properties
            //***********************************************************************************
            /// <summary>
            /// Client interface
            /// </summary>
            private IMediatorClient m_client;
            /// <summary>
            /// This is the identity that FindClient compares by reference. Replacing it re-keys the
            /// entry under another object.
            /// </summary>
            public IMediatorClient Client {get{return m_client;} set{m_client = value;}}

            //***********************************************************************************
            /// <summary>
            /// List of senders to ignore
            /// </summary>
            private List<IMediatorClient> m_sendersIgnored = new List<IMediatorClient>();
           /// <summary>
           /// Notification checks this list with Contains on every send, so the cost is linear in
           /// its length per client.
           /// </summary>
           public List<IMediatorClient> SendersIgnored {get{return m_sendersIgnored;} set{m_sendersIgnored = value;}}

            //***********************************************************************************
            /// <summary>
            /// List of event types to ignore
            /// </summary>
            private List<string> m_eventsIgnored = new List<string>();
            /// <summary>
            /// Event names are matched with the default string equality, which is ordinal and
            /// case-sensitive, so "Start" and "start" are different types.
            /// </summary>
            public List<string> EventsIgnored {get{return m_eventsIgnored;} set{m_eventsIgnored = value;}}

            //***********************************************************************************
            /// <summary>
            /// Whether the client is listening or not
            /// </summary>
            private bool m_listening = true;
            /// <summary>
            /// Set whether the client is listening or not. This is a quick way to start and stop listening. Use the StartListening and
            /// StopListening methods of the parent class to set this publicly.
            /// </summary>
            public bool Listening {get{return m_listening;} set{m_listening = value;}}
            #endregion
        }
        #endregion

        #region Members
        //*******************************************************************************
        /// <summary>
        /// The dictionary of allowed event types
        /// </summary>
        private Dictionary<string, Type> m_eventTypes = new Dictionary<string,Type>();

        //*******************************************************************************
        /// <summary>
        /// The list of clients being managed by this mediator
        /// </summary>
        private List<MediatorClient> m_clients = new List<MediatorClient>();
        #endregion
    }
}
