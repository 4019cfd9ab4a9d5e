/*
 * Declares the events it receives and sends, by name and payload type, and accepts notifications.
 */
using System;
using System.Collections.Generic;

namespace cylerel.Components.Mediator {
	public interface IMediatorClient {
		Dictionary<string, Type> EventsReceived();
		Dictionary<string, Type> EventsSent();
		bool Notification(string eventType, Object data, IMediatorClient sender);
	}
}
