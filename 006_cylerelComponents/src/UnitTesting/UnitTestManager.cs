using System;
using System.Reflection;

namespace cylerel.Components.UnitTesting
{
	public class UnitTestManager
	{
		/// <summary>
		/// Creates and tests every type that implements IUnitTest. Each such type needs a public
		/// parameterless constructor. An exception from one test stops the rest.
		/// </summary>
		public static void Run(Assembly assembly)
		{
			if (assembly == null)
			{
				return;
			}

			Type[] types = assembly.GetTypes();

			foreach (Type type in types)
			{
				// skip if class doesn't implement IUnitTest
				Type iface = type.GetInterface("IUnitTest");
				if (iface != null)
				{
					// create obj
					IUnitTest test = Activator.CreateInstance(type) as IUnitTest;
					test.Test();
				}
			}
		}

		public static void Run(string assemblyName)
		{
			// Assembly.LoadFile requires an absolute path.
			Assembly assembly = Assembly.LoadFile(assemblyName);
			Run(assembly);
		}
	}
}
