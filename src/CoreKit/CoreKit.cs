using System;
using System.Collections.Generic;

namespace TELTATRO.CoreKit
{
	/// <summary>
	/// A list of strings.
	/// </summary>
	public class StringList : List<string>
	{
		public string ToString(char separator)
		{
			return string.Join(separator.ToString(), this);
		}
	}

	public static class StringHelpers
	{
		/// <summary>
		/// The text with its first letter in upper case.
		/// </summary>
		public static string Capitalize(string s)
		{
			return string.IsNullOrEmpty(s) ? s : char.ToUpper(s[0]) + s.Substring(1);
		}
	}

	/// <summary>
	/// The type of a command's target.
	/// </summary>
	public interface IUrl
	{
	}

	/// <summary>
	/// Resource strings by id, one table per type. No translated table ships, so the English text
	/// passed in is the answer.
	/// </summary>
	public abstract class StringManager
	{
		public static string Get(Type table, int id, string s)
		{
			return s;
		}

		public static string Get(StringList langs, Type table, int id, string s)
		{
			return Get(table, id, s);
		}

		public static string GetSL(Type table, int id, string s)
		{
			return Get(table, id, s);
		}
	}
}
