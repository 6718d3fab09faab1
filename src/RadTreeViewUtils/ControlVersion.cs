using System;
using System.Text.RegularExpressions;

namespace Telerik.RadTreeviewUtils
{
	/// <summary>
	/// Allows for easy version construction either in plain version numbers,
	/// urls or text variables.
	/// </summary>
	/// <remarks>
	/// Version strings can combine assembly attributes and binary version numbers for better control:
	/// <example>Product $m.$n.$b $r</example>
	/// $m - major version number
	/// $n - minor version number
	/// $b - build number
	/// $r - build revision
	/// The rest of the characters in the string will remain unchanged.
	/// </remarks>
	public class ControlVersion : IFormattable
	{
		System.Version assemblyVersion;
		
		string assemblyName;

		/// <summary>
		/// Matches $m, $n, $b or $r in any case; MatchEval lowercases the match, so "$M" works like
		/// "$m".
		/// </summary>
		Regex _regex = new Regex(@"(\$[mnbr])", RegexOptions.IgnoreCase);
		
		public ControlVersion()
		{
			// FullName has the form "Name, Version=a.b.c.d, Culture=..., PublicKeyToken=...".
			string thisAssemblyFullName = System.Reflection.Assembly.GetExecutingAssembly().FullName;
			
			assemblyVersion	= new System.Version(Regex.Match(thisAssemblyFullName, @"(?<=Version=)(\d+\.\d+\.\d+\.\d+)").Value);
			// The first run of word characters and dots before a comma, "My.Lib" in that example.
			assemblyName	= Regex.Match(thisAssemblyFullName, @"([\.\w]+)(?=,)").Value;
		}

		#region Properties

		/// <summary>
		/// The assembly's identification name
		/// </summary>
		public string AssemblyName
		{
			get { return assemblyName; }
		}

		/// <summary>
		/// Returns the major and minor numbers of the version in the format: "major.minor".
		/// </summary>
		public string MajorMinor
		{
			get { return ToString("$m.$n"); }
		}

		/// <summary>
		/// Returns the major, minor and build numbers of the version in the format "major.minor.build".
		/// </summary>
		public string MajorMinorBuild
		{
			get { return ToString("$m.$n.$b"); }
		}

		/// <summary>
		/// Returns the major and minor numbers of the version in the format "major_minor". 
		/// Useful for creating control help and documentation urls.
		/// </summary>
		public string MajorMinorAsUrl
		{
			get { return ToString("$m_$n"); }
		}

		/// <summary>
		/// Returns the major, minor and build numbers of the version in the format:
		/// "major_minor_build".
		/// Useful for creating control help and documentation urls.
		/// </summary>
		public string MajorMinorBuildAsUrl
		{
			get { return ToString("$m_$n_$b"); }
		}

		#endregion

		#region ToString

		/// <summary>
		/// Returns the string representation of the version, in the format "major.minor.build.revision".
		/// </summary>
		public override string ToString()
		{
			return ToString("$m.$n.$b.$r", null as System.IFormatProvider);
		}

		/// <summary>
		/// Returns the string representation of the version in the specified format.
		/// </summary>
		/// <param name="format">Format string containing literal characters and macros</param>
		/// <returns>Formatted version string.</returns>
		/// <remarks>
		/// $m - major version number
		/// $n - minor version number
		/// $b - build number
		/// $r - build revision
		/// The rest of the characters in the string will remain unchanged.
		/// </remarks>
		public string ToString(string format)
		{
			return ToString(format, null as System.IFormatProvider);
		}

		/// <summary>
		/// Returns the string representation of the version in the specified format.
		/// </summary>
		/// <param name="format">Format string containing literal characters and macros</param>
		/// <param name="formatProvider">Any class that implements IFomatProvider interface</param>
		/// <returns>Formatted version string.</returns>
		/// <remarks>
		/// $m - major version number
		/// $n - minor version number
		/// $b - build number
		/// $r - build revision
		/// The rest of the characters in the string will remain unchanged.
		/// </remarks>
		public string ToString(string format, IFormatProvider formatProvider)
		{
			return _regex.Replace(format, new MatchEvaluator(MatchEval));
		}

		private string MatchEval(Match m)
		{
			// Lowercasing lets the case-insensitive regex matches share one set of cases.
			switch(m.Value.ToLower())
			{
				case "$m":
					return assemblyVersion.Major.ToString();

				case "$n":
					return assemblyVersion.Minor.ToString();
                
				case "$b":
					return assemblyVersion.Build.ToString();

				case "$r":
					return assemblyVersion.Revision.ToString();
				
				default:
					return m.Value;
			}
		}

		#endregion
	}
}
