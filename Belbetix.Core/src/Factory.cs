/*
 * Keeps a process-wide map from a requested type to a factory function and the one instance it
 * made. Register stores the function without calling it; Resolve calls it on the first request for
 * that type and returns the cached object afterwards. A type must be registered before it is
 * resolved, or Resolve throws FactoryException.
 */
using System;
using System.Collections.Generic;
using Belbetix.Core.Extensions;

namespace Belbetix.Core
{
	[Serializable()]
	public class FactoryException : System.Exception
	{
		public FactoryException() : base() { }
		public FactoryException(string message) : base(message) { }
		public FactoryException(string message, System.Exception inner) : base(message,inner) { }
	}

	/// <summary>
	/// Use Dependency Injection or Retrieve major services (and global services) 
	/// </summary>
	public class Factory
	{

		#region Inner Class
		private class SingletonInstance
		{
			public object Component { get; set; }
			public Func<object> Activator { get; set; }
		}
		#endregion

		#region SingletonInstanced
		private static readonly Dictionary<Type, SingletonInstance> SingletonInstanced = new Dictionary<Type, SingletonInstance>();
		#endregion

		public static T Resolve<T>()
		{
			var objectType = typeof(T);

			// 
			// Exception: Type not been registered...
			if (SingletonInstanced.ContainsKey(objectType) == false)
				throw new FactoryException("Type '{0}' has not been registered.".FormatWith(objectType));

			try
			{
				// 
				// Exception: Type has been registered, but has activation issue in platform specific implemnetation.
				var si = SingletonInstanced[objectType];

				// If the activator returns null, the component stays null and the activator runs
				// again on the next Resolve.
				if (si.Component == null)
					si.Component = si.Activator();

				return (T)si.Component;
			}
			catch (Exception ex) 
			{
				// Activator exceptions and a failed cast to T are wrapped here; the unregistered
				// case is thrown before this try and is not wrapped.
				throw new Exception("Type '{0}' failed to activate.".FormatWith(objectType), ex);
			}
		}

		public static void Register<T>(Func<object> func)
		{
            Register<T>(func, false);
		}

        public static void Register<T>(Func<object> func, bool refreshInstance)
        {
            var objectType = typeof(T);
            if (SingletonInstanced.ContainsKey(objectType))
            {
                // Without refresh, the first registration wins and later ones are ignored.
                if (refreshInstance == false)
                    return;

                SingletonInstanced.Remove(objectType);
            }

            SingletonInstanced.Add(objectType, new SingletonInstance { Component = null, Activator = func });
        }
	}
}
