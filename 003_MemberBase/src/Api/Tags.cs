/*
 * Holds the tag list and the selected tag in one singleton, so every resolver shares them.
 */
using System.Collections.Generic;
using XLabs.Ioc;
using Member.Base.Api.Models.Serialize.Tag;
using System;
using App.Platform.Ioc.SimpleAdvancedInjector;

namespace Member.Base.Api
{
	[Provides( typeof( Tags ), Singleton = true )]
	public class Tags
	{
		public Tags()
		{
		}
		public List<Index> All     { get; set; }
		public Index       Current { get; set; }
	}
}
