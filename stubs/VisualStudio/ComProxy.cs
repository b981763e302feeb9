// Part of the Visual Studio stand-in (see VisualStudio.cs). Visual Studio's automation
// interfaces have hundreds of members each; a transparent proxy made for one of them forwards
// each call by name to a plain class that has only the members the wizards call. An uncalled
// member fails with NotImplementedException.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace VisualStudioStandIn
{
	public sealed class ComProxy : RealProxy, IRemotingTypeInfo
	{
		readonly Type type;
		readonly object target;

		ComProxy(Type type, object target)
			: base(type)
		{
			this.type = type;
			this.target = target;
		}

		/// <summary>
		/// The target seen as the interface T.
		/// </summary>
		public static T For<T>(object target)
		{
			return (T)new ComProxy(typeof(T), target).GetTransparentProxy();
		}

		/// <summary>
		/// The object behind a proxy made by For.
		/// </summary>
		public static object TargetOf(object proxy)
		{
			return ((ComProxy)RemotingServices.GetRealProxy(proxy)).target;
		}

		public override IMessage Invoke(IMessage message)
		{
			var call = (IMethodCallMessage)message;
			object[] args = call.Args;
			MethodInfo method = target.GetType().GetMethods()
				.FirstOrDefault(m => m.Name == call.MethodName && m.GetParameters().Length == args.Length);
			if (method == null)
				return new ReturnMessage(new NotImplementedException(type.Name + "." + call.MethodName + " is not stood in for."), call);
			try
			{
				object result = method.Invoke(target, args);
				return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
			}
			catch (TargetInvocationException ex)
			{
				return new ReturnMessage(ex.InnerException, call);
			}
		}

		public string TypeName
		{
			get { return type.FullName; }
			set { }
		}

		/// <summary>
		/// A proxy casts only to its interface and the interfaces that one derives from.
		/// </summary>
		public bool CanCastTo(Type fromType, object o)
		{
			return fromType.IsAssignableFrom(type);
		}
	}
}
