using System;
using System.Reflection;

namespace cylerel.Components.UnitTesting
{
	public class UnitTestManager
	{
		/// <summary>
		/// Creates and tests every type that implements IUnitTest. Each such type needs a public
		/// parameterless constructor. An exception from one test stops the rest. Returns whether
		/// every test passed.
		/// </summary>
		public static bool Run(Assembly assembly)
		{
			bool passed = true;

			if (assembly == null)
			{
				return passed;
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
					passed = test.Test() && passed;
				}
			}

			return passed;
		}

		public static bool Run(string assemblyName)
		{
			// Assembly.LoadFile requires an absolute path.
			Assembly assembly = Assembly.LoadFile(assemblyName);
			return Run(assembly);
		}
	}
}
