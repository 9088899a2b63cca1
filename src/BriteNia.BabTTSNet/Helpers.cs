/*
 * Provides static helpers that map enum values to their DescriptionAttribute text and back by
 * reflection. It also keeps process-wide settings in static fields, which Bundle and AcaTTSPath
 * set.
 */
using System;
using System.ComponentModel;

namespace BriteNia.BabTTSNet
{
	public class Helpers
	{
		/// <summary>
		/// These fields are static and have no locking, so every BabTTS in the process sees the
		/// latest Bundle call, and concurrent calls can interleave.
		/// </summary>
		internal static bool m_isbundled;
		internal static string m_licstring = "";
		private static string m_dll = "";
		public Helpers()
		{
		}
		public static string GetEnumDescription(Enum en)
		{
			object[] customAttributes;
			// GetMember looks up the name that ToString produces. A combined flags value such as
			// (BabTtsDictProperties)3 becomes "BABTTS_DICT_READ, BABTTS_DICT_ENABLED", matches no
			// member, and falls through to that text.
			System.Reflection.MemberInfo[] member = en.GetType().GetMember(en.ToString());
			if (member != null && member.Length > 0)
			{
				customAttributes = member[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
				if (customAttributes != null && customAttributes.Length > 0)
				{
					return ((DescriptionAttribute)customAttributes[0]).Description;
				}
			}
			return en.ToString();
		}
		public static object GetEnumValue(Type type, string description)
		{
			// Fields without a DescriptionAttribute are skipped, and the first match in field
			// order wins if two members share a description.
			System.Reflection.FieldInfo[] fields = type.GetFields();
			for (int i = 0; i < fields.Length; i++)
			{
				System.Reflection.FieldInfo fieldInfo = fields[i];
				object[] customAttributes = fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), true);
				if (customAttributes != null && customAttributes.Length > 0)
				{
					for (int j = 0; j < customAttributes.Length; j++)
					{
						if (((DescriptionAttribute)customAttributes[j]).Description.Equals(description))
						{
							// Enum members are static fields, so they are read with a null target
							// and come back boxed. For example, (typeof(BabTtsFormat), "PCM16")
							// yields BABTTS_FORMAT_PCM, which the caller must cast.
							return fieldInfo.GetValue(null);
						}
					}
				}
			}
			// When nothing matches the result is null, so casting it to an enum without a check
			// throws.
			return null;
		}
		public static void Bundle(string licstring)
		{
			m_isbundled = true;
			m_licstring = licstring;
		}
		public static string AcaTTSPath
		{
			get
			{
				return m_dll;
			}
			set
			{
				m_dll = value;
			}
		}
	}
}
