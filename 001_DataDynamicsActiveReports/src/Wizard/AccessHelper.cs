/*
 * Reads properties, writes properties and invokes methods by name on late-bound objects through
 * reflection, matching public instance members without regard to case. Each accessor turns any
 * failure into an AccessWrapper.AccessWrapperException whose message comes from the nested
 * Resources formatter and names the member and the target's full type name. The original exception
 * is kept as the inner exception when there is one. ClearSelection builds on these accessors to
 * walk an object's Controls collection by index and switch off InSelection on each selected
 * control.
 */
using System;
using System.Reflection;
using System.Globalization;

namespace DataDynamics.ActiveReports.Wizard
{
	class AccessHelper
	{
		/// <summary>
		/// Looks up a public instance property whose name matches propName in any letter case and
		/// returns its value; no index arguments are passed, and conversions use the invariant
		/// culture.
		/// </summary>
		public static object GetProperty(object obj, string propName)
		{
			try
			{
				return obj.GetType().InvokeMember(
					propName,
					BindingFlags.IgnoreCase | BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public,
					Type.DefaultBinder, obj, null, CultureInfo.InvariantCulture);
			}
			catch (Exception ex)
			{
				// Any failure, such as a missing property, a throwing getter or a null target,
				// becomes an AccessWrapperException with the basic-property message, and the cause
				// is kept as the inner exception.
				throw new AccessWrapper.AccessWrapperException(
					Resources.GetString(Resources.ResourceId.UnavailableBasicProperty, propName, obj.GetType().FullName), ex);
			}
			catch
			{
				// A bare catch also takes throws that do not derive from Exception; those carry
				// the same message but no inner exception.
				throw new AccessWrapper.AccessWrapperException(
					Resources.GetString(Resources.ResourceId.UnavailableBasicProperty, propName, obj.GetType().FullName));
			}
		}
		/// <summary>
		/// Wraps val in a one-element argument array so the binder assigns it to the property;
		/// unlike the getters, no culture is passed here.
		/// </summary>
		public static void SetProperty(object obj, string propName, object val)
		{
			try
			{
				obj.GetType().InvokeMember(
					propName, BindingFlags.SetProperty | BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public,
					Type.DefaultBinder, obj, new object[] { val });
			}
			catch (Exception ex)
			{
				throw new AccessWrapper.AccessWrapperException(
					Resources.GetString(Resources.ResourceId.UnavailableBasicProperty, propName, obj.GetType().FullName), ex);
			}
			catch
			{
				throw new AccessWrapper.AccessWrapperException(
					Resources.GetString(Resources.ResourceId.UnavailableBasicProperty, propName, obj.GetType().FullName));
			}
		}

		/// <summary>
		/// Invokes a public instance method chosen by name, ignoring case, and by the default
		/// binder's match against the supplied parameters; the method's return value is passed
		/// back.
		/// </summary>
		public static object CallMethod(object obj, string methodName, object[] parameters)
		{
			try
			{
				return obj.GetType().InvokeMember(
							methodName,
                            BindingFlags.IgnoreCase | BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Public,
						Type.DefaultBinder, obj,
						parameters, CultureInfo.InvariantCulture);
			}
			catch (Exception ex)
			{
				throw new AccessWrapper.AccessWrapperException(
					Resources.GetString(Resources.ResourceId.InaccessibleParameterizedMethod, methodName, obj.GetType().FullName), ex);
			}
			catch
			{
				throw new AccessWrapper.AccessWrapperException(
					Resources.GetString(Resources.ResourceId.InaccessibleParameterizedMethod, methodName, obj.GetType().FullName));
			}
		}
		/// <summary>
		/// Passing null as the argument list makes the binder look for an overload that takes no
		/// parameters; any return value is discarded.
		/// </summary>
		public static void CallMethod(object obj, string methodName)
		{
			try
			{
				obj.GetType().InvokeMember(
                            methodName,
							BindingFlags.IgnoreCase | BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Public,
						Type.DefaultBinder, obj,
						null, CultureInfo.InvariantCulture);
			}
			catch (Exception ex)
			{
				throw new AccessWrapper.AccessWrapperException(
					Resources.GetString(Resources.ResourceId.InaccessibleBasicMethod, methodName, obj.GetType().FullName), ex);
			}
			catch
			{
				throw new AccessWrapper.AccessWrapperException(
					Resources.GetString(Resources.ResourceId.InaccessibleBasicMethod, methodName, obj.GetType().FullName));
			}
		}

		// <summary>
		// Returns the value of the specified indexed property.
		// </summary>
		public static object GetProperty(object obj, string propName, object[] args)
		{
			try
			{
				// The args array supplies the index values, so { 3 } with propName "Item" reads
				// Item(3); a failure uses the parameterized-property message.
				return obj.GetType().InvokeMember(
					propName,
					BindingFlags.IgnoreCase | BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public,
					Type.DefaultBinder, obj, args, CultureInfo.InvariantCulture);
			}
			catch (Exception ex)
			{
				throw new AccessWrapper.AccessWrapperException(
					Resources.GetString(Resources.ResourceId.UnavailableParameterizedProperty, propName, obj.GetType().FullName), ex);
			}
			catch
			{
				throw new AccessWrapper.AccessWrapperException(
					Resources.GetString(Resources.ResourceId.UnavailableParameterizedProperty, propName, obj.GetType().FullName));
			}
		}

		/// <summary>
		/// Reads Controls, then Count, then each control through Item(i) for i from 0 to Count - 1,
		/// clearing InSelection on every control where it is true; any failing lookup stops the
		/// walk with an AccessWrapperException.
		/// </summary>
		public static void ClearSelection(Object accessObject)
		{
			object controls = GetProperty(accessObject, "Controls");
			object count = GetProperty(controls, "Count");
			// Count comes back as object, so it is unboxed to int; a non-int value throws
			// InvalidCastException here.
			for (int i = 0; i < (int)count; ++i)
			{
				object ctrl = GetProperty(controls, "Item", new object[] { i });
				object wasInSelection = GetProperty(ctrl, "InSelection");
				// The property is written only for controls that are selected, so unselected
				// controls receive no set call.
				if ((bool)wasInSelection)
				{
					SetProperty(ctrl, "InSelection", false);
				}
			}
		}



        /// <summary>
        /// Returns true for both null and a zero-length string; whitespace counts as content.
        /// </summary>
        public static bool StringIsNullOrEmpty(string text)
        {
            return (null == text || text.Length == 0);
        }
        private class Resources
        {
            #region Local Methods
            private Resources() { }
            #endregion
            #region Local Methods
            // <summary>
            // Default UI culture.
            // </summary>
            internal static string GetString(ResourceId resourceId, params object[] args)
            {
                // Formats with the current UI culture, which affects how culture-sensitive
                // arguments are rendered.
                return Resources.GetString(CultureInfo.CurrentUICulture, resourceId, args);
            }
            // <summary>
            // Given an ResourceId, return the format string specified by that ResourceId.
            // </summary>
            private static string GetString(CultureInfo culture, ResourceId resourceId, params object[] args)
            {
                string format;

                switch (resourceId)
                {
                    case ResourceId.UnavailableBasicProperty:
                        format = "The property {0} is not available in {1}.";
                        break;
                    case ResourceId.UnavailableParameterizedProperty:
                        format = "The parameterized property {0} of {1} could not be accessed.";
                        break;
                    case ResourceId.InaccessibleBasicMethod:
                        format = "The method {0} is not available in {1}.";
                        break;
                    case ResourceId.InaccessibleParameterizedMethod:
                        format = "The parameterized method {0} of {1} could not be accessed.";
                        break;
                    // An id with no case gets an empty format, so the resulting message is an
                    // empty string.
                    default:
                        format = "";
                        break;
                }

                return String.Format(culture, format, args);
            }
            #endregion
            #region Local Enums
            // <summary>
            // Enumeration of all the strings used in this assembly.
            // </summary>
            internal enum ResourceId : int
            {
                /// <summary>
                /// Members take ordinal values from 0 in declaration order, so reordering them
                /// changes their numeric values.
                /// </summary>
                UnavailableBasicProperty, // 0
                UnavailableParameterizedProperty,
                InaccessibleBasicMethod,
                InaccessibleParameterizedMethod,
            }
            #endregion
        }
	}

}
