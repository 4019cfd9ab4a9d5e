/*
 * Creates an object through its public parameterless constructor by emitting a small dynamic
 * method that calls that constructor, then returns the new instance.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace cylerel.Components.ObjectGenerator
{
    class DynamicInitializer
    {
        public static V NewInstance<V>() where V : class
        {
            return ObjectGenerator(typeof(V)) as V;
        }

        static object ObjectGenerator(Type type)
        {
            // GetConstructor returns null when the type has no public parameterless constructor,
            // and ci.DeclaringType below then throws NullReferenceException.
            ConstructorInfo ci = type.GetConstructor(Type.EmptyTypes);

            DynamicMethod dm = new DynamicMethod(string.Empty,
              type, new Type[0], ci.DeclaringType);

            ILGenerator il = dm.GetILGenerator();

            il.DeclareLocal(ci.DeclaringType);
            il.Emit(OpCodes.Newobj, ci);
            il.Emit(OpCodes.Stloc_0);
            il.Emit(OpCodes.Ldloc_0);
            il.Emit(OpCodes.Ret);

            // A new dynamic method is built and compiled on every call, invoked once, and not
            // kept.
            Func<object> func = (Func<object>)dm.CreateDelegate(typeof(Func<object>));
            return func();
        }

        public static object NewInstance(Type type)
        {
            return ObjectGenerator(type);
        }
    }
}
