using System;
using System.Reflection;

namespace McScanner.Tools
{
    /// <summary>
    /// Runs the registration of the classes marked NeedRegister.
    /// </summary>
    public class Initializator
    {
        private Initializator()
        {
        }

        /// <summary>
        /// Calls the public static parameterless Register() of every type in the assembly that is
        /// marked NeedRegister; a marked type without such a method is skipped.
        /// </summary>
        public static void InitializeAssembly(Assembly assembly)
        {
            foreach (Type type in assembly.GetTypes())
            {
                if (!type.IsDefined(typeof(NeedRegisterAttribute), false))
                    continue;
                MethodInfo register = type.GetMethod("Register", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
                if (register != null)
                    register.Invoke(null, null);
            }
        }
    }
}
