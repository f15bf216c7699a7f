/*
 * Declares a sealed, behaviorless attribute with two flags, usable on types and most member kinds.
 */
using System.Diagnostics.CodeAnalysis;
namespace RefitInternalGenerated
{
		[ExcludeFromCodeCoverage]
	[global::System.AttributeUsage (global::System.AttributeTargets.Class | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Delegate | global::System.AttributeTargets.Enum | global::System.AttributeTargets.Event | global::System.AttributeTargets.Field | global::System.AttributeTargets.Interface | global::System.AttributeTargets.Method | global::System.AttributeTargets.Property | global::System.AttributeTargets.Struct)]
	sealed class PreserveAttribute : global::System.Attribute {
		//
		// Fields
		//
		public bool AllMembers;
		/// <summary>
		/// Like AllMembers, this public field is set as a named argument, e.g.
		/// [Preserve(Conditional = true)], and stays false when omitted.
		/// </summary>
		public bool Conditional;
	}
}
