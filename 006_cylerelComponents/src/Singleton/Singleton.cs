/*
 * Creates its single instance lazily on first access and locks only then. The second null check
 * inside the lock stops two racing threads from each creating one.
 */
using System;

namespace cylerel.Components.Singleton
{
	public sealed class Singleton
	{
		static volatile Singleton s_instance = null;
		static object s_syncRoot = new Object();
		
		Singleton() {}

		public static Singleton Instance
		{
			get
			{
				if (s_instance == null)
				{
					lock (s_syncRoot) {
						if (s_instance == null) {
							s_instance = new Singleton();
						}
					}
				}
				return s_instance;
			}
		}
	}
}
