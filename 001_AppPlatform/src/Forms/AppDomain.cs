/*
 * Holds the application's assemblies, plus a base assembly and an app assembly; only subclasses
 * can set them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Xamarin.Forms;

namespace App.Platform.Forms
{
	public class AppDomain
	{
		public AppDomain() {}

		public IEnumerable<Assembly> AppAssemblies { get; protected set;}
		public Assembly BaseAssembly { get; protected set;}
		public Assembly AppAssembly { get; protected set;}

	}
}
