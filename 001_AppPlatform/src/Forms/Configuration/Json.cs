/*
 * Builds one merged configuration object, either from embedded JSON resources whose names start
 * with a mask or from a list of objects it is given. Construction always runs in the same order:
 * load, merge into Data, then resolve references. The resolution step reads paths from the merged
 * Data, so it has to come after merging. String values that start with "$" or "'$" become either a
 * substitution of the value at a dot path or, when they contain " * ", a number computed from the
 * device display size. An "$include" property merges a referenced object into the object that
 * contains it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using XLabs.Ioc;
using App.Platform.Utils;
using App.Platform.Forms.FSS.Stylesheets;

namespace App.Platform.Forms.Configuration
{
	public class Json
	{
		/// <summary>
		/// Assemblies and resource names are read in the order given, and that order decides which
		/// source wins when keys collide.
		/// </summary>
		public Json(string resourceMask, IEnumerable<Assembly> assemblies)
		{
			LoadResources(resourceMask, assemblies);
			MergeJsonObjects();
			ResolveJsonReferences();
		}

		public Json(List<JObject> jsons)
		{
			this.jsons = jsons;
			MergeJsonObjects();
			ResolveJsonReferences();
		}

		public JObject Data { get; protected set; }

		protected List<JObject> jsons = new List<JObject>();

		/// <summary>
		/// Turns Data back into JSON text and deserializes that text into T.
		/// </summary>
		public T As<T>()
		{
			return JsonConvert.DeserializeObject<T>(Data.ToString());
		}			

		protected void LoadResources(string resourceMask, IEnumerable<Assembly> assemblies)
		{
			foreach (Assembly assembly in assemblies)
			{
				// This is a plain prefix match: the mask "App.Config" selects both
				// "App.Config.json" and "App.Config.Styles.json".
				IEnumerable<string> configs = assembly.GetManifestResourceNames().Where(name => name.StartsWith(resourceMask));
				foreach (string config in configs)
				{
					Stream stream = assembly.GetManifestResourceStream(config);
					using(StreamReader streamReader = new StreamReader(stream))
				 	{
						// Each resource must hold a single JSON object, and any parse error is
						// passed on to the caller.
						jsons.Add(JObject.Parse(streamReader.ReadToEnd()));
					}
				}
			}
		}

		protected void MergeJsonObjects()
		{
			// Rebuilds Data from scratch each time. Scalars from later sources override earlier
			// ones, while objects are merged: {"a":1,"b":{"x":1}} followed by {"b":{"y":2}} gives
			// {"a":1,"b":{"x":1,"y":2}}.
			Data = new JObject();
			foreach (JObject json in jsons)
			{
				Merge(json, Data);
			}
		}

		protected void ResolveJsonReferences()
		{
			List<ResolutionInstruction> resolutionInstructions = new List<ResolutionInstruction>();
			CollectResolutionInstructions(Data, resolutionInstructions);

			// Compute-Resolutions can have interdependencies with other Resolutions, so evaluate them first
			foreach (ResolutionInstruction instruction in resolutionInstructions.Where(i => i.Operation == ResolutionInstruction.ResolutionOperation.Compute))
			{
				// What we do is compute-and-replace (like a substitution)
				instruction.Target [instruction.Name] = instruction.Value;
			}
				
			// This second pass applies only substitutions and includes, because neither branch
			// matches Compute.
			foreach (ResolutionInstruction instruction in resolutionInstructions)
			{
				if (instruction.Operation == ResolutionInstruction.ResolutionOperation.Substitute)
				{
					instruction.Target [instruction.Name] = instruction.Value;
				}

				if (instruction.Operation == ResolutionInstruction.ResolutionOperation.Include)
				{
					// Starts from the included object, lays the target's own properties over it,
					// then copies the result back into the target, so the target's own keys win.
					// For example, including {"a":1,"b":2} into {"b":5} gives {"a":1,"b":5}.
					JObject json = new JObject();
					Merge((JObject)instruction.Value, json);
					Merge(instruction.Target, json);
					Merge(json, instruction.Target);
				}
			}
		}

		/// <summary>
		/// Walks the tree recursively and records instructions in document order. Values held in
		/// arrays are never inspected.
		/// </summary>
		protected void CollectResolutionInstructions(JObject root, List<ResolutionInstruction> instructions)
		{
			foreach (JProperty property in root.Properties())
			{
				if (property.Value is JObject)
				{
					CollectResolutionInstructions((JObject)property.Value, instructions);
					continue;
				}

				if (property.Value != null)
				{
					// The quoted form "'$...'" marks computed results that must stay strings.
					if(property.Value.ToString().StartsWith("$") || property.Value.ToString().StartsWith("'$"))
					{
						ResolutionInstruction instruction = null;
						// A multiplication written with spaces, such as "$device-width * 0.5", is
						// what turns a value into a computation.
						if(property.Value.ToString().Contains(" * "))
						{
							instruction = new ComputationInstruction();
						}
						else
						{
							instruction = new ResolutionInstruction();
							instruction.Value = GetTokenByPath(property.Value.ToString().Substring(1));
							instruction.Operation = ResolutionInstruction.ResolutionOperation.Substitute;
						}

						instruction.Target = root;
						instruction.Name = property.Name;
						instruction.InstructionValue = property.Value;
						instructions.Add(instruction);
					}
				}


				// Any value with this key is read as a dot path to an object. No Name is recorded,
				// because an include merges into Target rather than replacing a single key.
				if (property.Name == "$include")
				{
					instructions.Add(new ResolutionInstruction() 
					{ 
						Target = root, 
						InstructionValue = property.Value,
						Value = GetTokenByPath(property.Value.ToString()), 
						Operation = ResolutionInstruction.ResolutionOperation.Include 
					});
				}
			}
		}			

		/// <summary>
		/// Copies each property as a deep clone so that Data shares no tokens with its sources.
		/// Where the target already holds an object at that key, the method recurses into it
		/// instead of replacing it.
		/// </summary>
		protected void Merge(JObject value, JObject target)
		{
			foreach (JProperty property in value.Properties())
			{
				if (target[property.Name] is JObject)
				{
					Merge((JObject)property.Value, (JObject)target[property.Name]);
					continue;
				}

				target[property.Name] = property.Value.DeepClone();
			}
		}

		/// <summary>
		/// Starts from the root of Data and indexes by each dot-separated key, so "colors.primary"
		/// reads Data["colors"]["primary"]. If the last key is missing, the result is null.
		/// </summary>
		protected JToken GetTokenByPath(string path)
		{
			JToken token = Data;
			foreach (string element in path.Split('.'))
			{
				token = token[element];
			}
			return token;
		}			

		/// <summary>
		/// Records where to write (Target and Name), the raw text found (InstructionValue) and the
		/// value to write.
		/// </summary>
		protected class ResolutionInstruction
		{
			public ResolutionInstruction()
			{
			}

			public JObject Target { get; set; }
			public string Name { get; set; }
			public virtual JToken Value { get; set; }
			public JToken InstructionValue { get; set; }
			public virtual ResolutionOperation Operation { get; set; }

			public enum ResolutionOperation
			{
				Substitute,
				Include,
				Compute,
			}
		}			

		/// <summary>
		/// The operation is fixed to Compute and both setters throw. Value is recomputed from
		/// InstructionValue every time it is read.
		/// </summary>
		protected class ComputationInstruction : ResolutionInstruction
		{
			protected const string DEVICE_WIDTH_MULTIPLIER = "device-width*";
			protected const string DEVICE_HEIGHT_MULTIPLIER = "device-height*";

			public ComputationInstruction()
			{
			}

			public override ResolutionOperation Operation
			{
				get 
				{
					return ResolutionOperation.Compute;
				}
				set 
				{
					throw new NotSupportedException();
				}
			}

			public override JToken Value 
			{
				get 
				{
					// "'$device-width * 0.5, 8'" becomes "$device-width*0.5,8'" after the first
					// character and all spaces are removed. The quoted form is then trimmed again
					// to "device-width*0.5,8".
					bool isString = InstructionValue.ToString().StartsWith("'");
					string expression = InstructionValue.ToString().Substring(1).Replace(" ", string.Empty);
					if (isString)
					{
						expression = expression.Substring(1,expression.Length - 2);
					}
					List<double> result = new List<double>();
					foreach(string value in expression.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries))
					{
						// Each comma-separated part is either a width multiplier, a height
						// multiplier or a plain number, and all of them are parsed in the
						// invariant culture.
						if (value.StartsWith(DEVICE_WIDTH_MULTIPLIER))
						{
							// Converts the pixel width into scaled units and then applies the
							// factor: width 750 at scale 2 with factor 0.5 gives 187.5.
							double widthValue = Resolver.Resolve<IDevice>().DisplayWidth / (Resolver.Resolve<IDevice>().DisplayScale) * double.Parse(value.Substring(DEVICE_WIDTH_MULTIPLIER.Length), CultureInfo.InvariantCulture);
							result.Add(widthValue);
						}
						else if (value.StartsWith(DEVICE_HEIGHT_MULTIPLIER))
						{
							double heightValue = Resolver.Resolve<IDevice>().DisplayHeight / (Resolver.Resolve<IDevice>().DisplayScale) * double.Parse(value.Substring(DEVICE_HEIGHT_MULTIPLIER.Length), CultureInfo.InvariantCulture);
							result.Add(heightValue);
						}
						else
						{
							result.Add(double.Parse(value, CultureInfo.InvariantCulture));
						}
					}
					// Rounds to the nearest 0.5, so 187.3 becomes 187.5. Math.Round sends
					// midpoints to the even value, so 0.25 becomes 0.
					result = result.Select(v => Math.Round(v * 2) *.5).ToList();

					// A single unquoted value becomes a number. Several values, or any quoted
					// value, become a string such as "187.5,8". An empty expression throws.
					if (result.Count == 1 && !isString)
					{
						return new JValue(result[0]);
					}
					if (result.Count > 1 || isString)
					{   
						return new JValue(string.Join(",", result.Select(d => d.ToString(CultureInfo.InvariantCulture))));       
					}
					throw new InvalidOperationException();                 
				}
				set	
				{
					throw new NotSupportedException();        
				}
			}
		}			
	}
}
