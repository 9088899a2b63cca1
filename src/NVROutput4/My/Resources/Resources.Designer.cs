using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
namespace NVROutput4.My.Resources
{
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode, StandardModule, HideModuleName]
	internal sealed class Resources
	{
		private static ResourceManager resourceMan;
		private static CultureInfo resourceCulture;
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(NVROutput4.My.Resources.Resources.resourceMan, null))
				{
					ResourceManager resourceManager = new ResourceManager("NVROutput4.Resources", typeof(NVROutput4.My.Resources.Resources).Assembly);
					NVROutput4.My.Resources.Resources.resourceMan = resourceManager;
				}
				return NVROutput4.My.Resources.Resources.resourceMan;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return NVROutput4.My.Resources.Resources.resourceCulture;
			}
			set
			{
				NVROutput4.My.Resources.Resources.resourceCulture = value;
			}
		}
	}
}
